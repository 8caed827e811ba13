using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>The symmetric cipher of the product's codes and sessions (8-byte blocks, so an 8-byte IV).</summary>
public static class CryptoHelper
{
    /// <summary>The cipher for a stage of a code; <paramref name="padded"/> says whether the text is PKCS7-padded.</summary>
    public static SymmetricAlgorithm CreateSymmetricAlgorithm(Phase phase, bool padded)
    {
        var algorithm = TripleDES.Create();
        algorithm.Mode = CipherMode.CBC;
        algorithm.Padding = padded ? PaddingMode.PKCS7 : PaddingMode.None;
        return algorithm;
    }

    /// <summary>Decrypts base64 <paramref name="text"/> with <paramref name="key"/> and <paramref name="iv"/> into text of <paramref name="encoding"/> (UTF-8 by default). A key the cipher does not take is refused (<see cref="CryptographicException"/>).</summary>
    public static string DecryptBase64ToString(string text, SymmetricAlgorithm algorithm, byte[] key, byte[] iv, Encoding encoding)
    {
        using (algorithm)
        {
            algorithm.Key = key;
            algorithm.IV = iv;
            using var decryptor = algorithm.CreateDecryptor();
            var data = Convert.FromBase64String(text);
            return (encoding ?? Encoding.UTF8).GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
        }
    }

    /// <summary>Encrypts <paramref name="text"/> (UTF-8) with <paramref name="key"/> and <paramref name="iv"/> into base64; the reverse of <see cref="DecryptBase64ToString"/>.</summary>
    public static string EncryptStringToBase64(string text, SymmetricAlgorithm algorithm, byte[] key, byte[] iv)
    {
        using (algorithm)
        {
            algorithm.Key = key;
            algorithm.IV = iv;
            using var encryptor = algorithm.CreateEncryptor();
            var data = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
        }
    }
}

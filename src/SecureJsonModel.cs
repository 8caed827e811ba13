using System.Text;
using System.Text.Json;

/// <summary>Base of the JSON models a client sends (client, region, limits, display, platform, session).</summary>
public abstract class SecureJsonModel
{
    /// <summary>Reads a model from the text <see cref="ToEncryptedText"/> writes. A wrong or missing key, or bad text, is refused:
    /// with <paramref name="strict"/> it throws, else the result is <see langword="null"/>.</summary>
    protected static T DecryptFromText<T>(string text, string key, bool strict) where T : SecureJsonModel
    {
        try
        {
            return JsonSerializer.Deserialize<T>(CryptoHelper.DecryptBase64ToString(text, CryptoHelper.CreateSymmetricAlgorithm(Phase.Final, true), Encoding.UTF8.GetBytes(key), BrandConstants.DataBytes.ToArray(), null));
        }
        catch when (!strict)
        {
            return null;
        }
    }

    /// <summary>The model as JSON, encrypted with <paramref name="key"/> (which the cipher must take) and written as base64.</summary>
    protected string ToEncryptedText(string key)
        => CryptoHelper.EncryptStringToBase64(JsonSerializer.Serialize(this, GetType()), CryptoHelper.CreateSymmetricAlgorithm(Phase.Final, true), Encoding.UTF8.GetBytes(key), BrandConstants.DataBytes.ToArray());
}

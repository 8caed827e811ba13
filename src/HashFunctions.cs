using System.IO.Hashing;

/// <summary>Hashes of text by the algorithm a <see cref="StatusCode2"/> names.</summary>
public static class HashFunctions
{
    /// <summary>The named algorithms <see cref="ComputeHashFromString"/> can't compute: none.</summary>
    public static readonly StatusCode2[] UnsupportedAlgorithms = [];

    /// <summary>The hash of <paramref name="input"/> in <paramref name="encoding"/> (UTF-8 when none), with <paramref name="seed"/>.</summary>
    public static byte[] ComputeHashFromString(string input, StatusCode2 algorithm, MaybeValue<TextEncoding> encoding, int seed)
    {
        System.Text.Encoding textEncoding = encoding.TryGetValue(out TextEncoding chosen) && chosen.Encoding != null ? chosen.Encoding : TextEncoding.Utf8Encoding;
        byte[] bytes = textEncoding.GetBytes(input);
        return algorithm switch
        {
            StatusCode2.XxHash128 => XxHash128.Hash(bytes, seed),
            _ => throw new NotSupportedException(algorithm.ToString()),
        };
    }
}

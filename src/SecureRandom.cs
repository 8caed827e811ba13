using System.Security.Cryptography;

/// <summary>
/// Generates secure pseudo-random numbers.
/// </summary>
/// <example>
///     <code>
/// static void Main()
/// {
///     var rng = new SecureRandom();
///     var nextByte = rng.Next();
///     var nextDouble = rng.NextDouble();
///     var nextBoundedInt = rng.Next( 1000 );
///}
/// </code>
/// </example>
/// <remarks> Due to the use of <see cref="int.MaxValue" />, maximum results are exclusive, while minimum results are inclusive. </remarks>
public sealed partial class SecureRandom : RandomBase
{
    public static System.Security.Cryptography.RandomNumberGenerator ThreadRandom => _secureRng.Value;
    public static int NextRawInt() => Generate<int>();
    public static ulong NextRawUInt64() => Generate<ulong>();

    /// <summary>
    /// A value of <typeparamref name="T"/> with every byte drawn from the per-thread secure generator.
    /// </summary>
    private static T Generate<T>() where T : unmanaged
    {
        T value = default;
        ThreadRandom.GetBytes(System.Runtime.InteropServices.MemoryMarshal.AsBytes(new Span<T>(ref value)));
        return value;
    }

    /// <summary>
    /// Draws from the secure source directly rather than the base bit buffer.
    /// </summary>
    public override int Next()
    {
        int result;
        do {
            // Masking the sign bit keeps the value non-negative, and redrawing on int.MaxValue
            // keeps it out of the range, so results lie in [0, int.MaxValue).
            result = NextRawInt() & int.MaxValue;
        } while ( result == int.MaxValue );

        return result;
    }

    public override ulong NextUInt64() => NextRawUInt64();
    /// <summary>
    /// Fills the whole span from the per-thread secure generator.
    /// </summary>
    public override void NextBytes(Span<byte> buffer) => ThreadRandom.GetBytes(buffer);

    /// <remarks> When performance is a factor, use a class implementing <see cref="IRandomSource" />. </remarks>
    private static readonly ThreadLocal<System.Security.Cryptography.RandomNumberGenerator>
        _secureRng = new(System.Security.Cryptography.RandomNumberGenerator.Create);
}

/// <summary>
/// Pseudo-random number generator based on the Xorshift128Plus algorithm.
/// </summary>
/// <example>
///     <code>
/// static void Main()
/// {
///     var rng = new XorShiftRandom(1);
///     var nextByte = rng.Next();
///     var nextDouble = rng.NextDouble();
///     var nextBoundedInt = rng.Next( 1000 );
///}
/// </code>
/// </example>
/// <remarks> Due to the use of <see cref="int.MaxValue" />, maximum results are exclusive, while minimum results are inclusive. </remarks>
public sealed class XorShiftRandom : RandomState
{
    private ulong _shiftpl, _shiftmn;

    public XorShiftRandom( int seed ) : base( seed ) => SeedRandom( seed );

    private void SeedRandom( int seed )
    {
        // A seed of -1 converts to 2^64-1 and wraps through unchecked ulong addition.
        _shiftpl = 521288629 + (ulong)seed;
        _shiftmn = 4101842887655102017 - ( (ulong)seed * 3 );
    }

    public override ulong NextUInt64()
    {
        // Both state words are read before either is written, because the new second word depends
        // on the old first.
        ulong x = _shiftpl, y = _shiftmn;
        _shiftpl = y;
        x ^= x << 23; // A
        x ^= x >> 17; // B
        x ^= y ^ (y >> 26); // C
        _shiftmn = x;
        // The output sum wraps modulo 2^64.
        return x + y;
    }
}

/// <summary>
/// Stores the seed and clears the inherited bit buffer on construction; equality needs matching
/// Seed, BitCount and BitBuffer, and the hash mixes them with multiplier 31, using only BitBuffer's
/// low 32 bits.
/// </summary>
public abstract class RandomState : RandomBase, IRandomSource
{
    public int Seed { get; private set; }

    protected RandomState( int seed ) { RstOpr( seed ); }

    private void RstOpr( int seed ) {
        Seed = seed;
        BitBuffer = 0;
        BitCount = 0;
    }

    public override bool Equals( object o )
    {
        return o is RandomState bv
                    && Seed == bv.Seed && BitCount == bv.BitCount && BitBuffer == bv.BitBuffer;
    }

    public override int GetHashCode() => ( ( unchecked( 1777771 * 31 ) + Seed ) * 31 + BitCount ) * 31 + (int)BitBuffer;
}

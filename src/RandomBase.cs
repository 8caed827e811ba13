using System.Runtime.CompilerServices;

/// <summary> RandomBase is responsible for implementing much of the methods for derived classes. </summary>
public abstract class RandomBase : IRandomSource
{
    protected ulong BitBuffer;
    protected int BitCount;

    public abstract ulong NextUInt64();

    public virtual int Next()
    {
        ulong result;
        do {
            // Uses the low 32 buffered bits with the top bit cleared; the all-ones value is
            // redrawn so the result stays below int.MaxValue.
            result = GeneratedBitsMask( 32 ) & 0x7FFFFFFF;
        } while ( result == 0x7FFFFFFF );

        return (int)result;
    }

    public virtual double NextDouble()
    {
        double dval;
        do {
            // The top 53 bits scaled by 2^-53 give a double in [0, 1), e.g. all ones gives 1 -
            // 2^-53.
            dval = ( NextUInt64() >> 11 ) * ( 1.0 / ( 1UL << 53 ) );
        }
        while ( dval == 1d );

        return dval;
    }

    public virtual int Next( int maxValue )
    {
        var provider = default( ExceptionProvider );
        // A negative maxValue throws; zero always returns 0.
        return (int)( NextDouble() * ThrowHelper.ThrowIfBelowMinimum<int>( maxValue, 0, ref provider, null ) );
    }

    public virtual int Next( int minValue, int maxValue )
    {
        if ( minValue == maxValue ) {
            return minValue;
        }

        var provider = default( ExceptionProvider );
        ThrowHelper.ThrowIfAboveMaximum<int>( minValue, maxValue, ref provider, null );
        // The difference is taken in double so wide ranges such as int.MinValue to int.MaxValue do
        // not overflow.
        return (int)( minValue + (long)( NextDouble() * ( (double)maxValue - (double)minValue ) ) );
    }

    /// <summary> Generates to <paramref name="buffer" />, the desired number of bytes. Internally utilizes 64bit ulong and writes 7 bytes per iteration to <paramref name="buffer" />. Handles uneven amounts as well.</summary>
    /// <param name="buffer"> </param>
    public virtual void NextBytes( Span<byte> buffer )
    {
        // Each pass writes seven bytes and runs only while at least seven remain; e.g. length 10
        // takes one full pass, then three tail bytes from a fresh value.
        var len = buffer.Length - 6;
        var i = 0;
        while ( i < len ) {
            var @base = NextUInt64();
            buffer[ i++ ] = (byte)@base;
            buffer[ i++ ] = (byte)( @base >> 8 );
            buffer[ i++ ] = (byte)( @base >> 16 );
            buffer[ i++ ] = (byte)( @base >> 24 );
            buffer[ i++ ] = (byte)( @base >> 32 );
            buffer[ i++ ] = (byte)( @base >> 40 );
            buffer[ i++ ] = (byte)( @base >> 48 );
        }

        if ( i >= buffer.Length ) {
            return;
        }

        var @final = NextUInt64();
        var j = 0;
        // The tail holds at most six bytes, so the shift stays within the value's 64 bits.
        do {
            buffer[ i++ ] = (byte)( @final >> ( 8 * j++ ) );
        } while ( i < buffer.Length );
    }

    /// <summary> Takes the desired number of bits from <see cref="BitBuffer" />, refilling it when <see cref="BitCount" /> runs short, and shifts them out. </summary>
    /// <param name="bitsChecked">  </param>
    [MethodImpl( MethodImplOptions.AggressiveInlining )]
    private ulong GeneratedBitsMask( int bitsChecked )
    {
        // Leftover bits are discarded when fewer than requested remain, not combined with the
        // refill.
        if ( BitCount < bitsChecked ) {
            BitBuffer = NextUInt64();
            BitCount = 64;
        }

        var bacload = 64 - bitsChecked;
        // Shifting left then right keeps only the low bitsChecked bits.
        var @base = ( BitBuffer << bacload ) >> bacload;
        BitCount -= bitsChecked;
        BitBuffer >>= bitsChecked;

        return @base;
    }
}

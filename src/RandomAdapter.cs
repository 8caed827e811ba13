/// <summary> RandomAdapter wraps an <see cref="IRandomSource" /> within a <see cref="Random" /> instance. </summary>
public class RandomAdapter<T> : Random, IRandomSource where T : IRandomSource
{
    /// <summary>
    /// The wrapped source; each Random override below forwards its call straight to it.
    /// </summary>
    private readonly T _adapter;

    public RandomAdapter( T w ) => _adapter = w;

    public override int Next() => _adapter.Next();

    public override int Next( int m ) => _adapter.Next( m );

    public override int Next( int m, int x ) => _adapter.Next( m, x );

    public override void NextBytes( Span<byte> e ) => _adapter.NextBytes( e );

    public override double NextDouble() => _adapter.NextDouble();

    /// <summary>
    /// Sample is overridden as well, so base Random members that draw through it also use the
    /// wrapped source.
    /// </summary>
    protected override double Sample() => _adapter.NextDouble();

#region Overrides of Object

    public override bool Equals( object? o )
    {
        var obj = o as RandomAdapter<T>;
        // Equality compares the wrapped sources by reference through object casts, so two adapters
        // over one instance are equal.
        return obj is not null && (object)_adapter! == (object)obj._adapter!;
    }

    public override int GetHashCode() => _adapter.GetHashCode();

    public override string? ToString() => _adapter.ToString();

#endregion
}

public abstract class ViewBase : InitializableBase
{
    protected ViewBase() : base(null!, true)
    {
    }
}

public abstract partial class UnimplementedCollection<T0> : ViewBase, IIndexedCursor<T0> where T0 : class
{
}

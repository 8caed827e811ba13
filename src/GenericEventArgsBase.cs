public partial class GenericEventArgsBase<TKind, TValue> : EventArgsBase<TValue>, IDefaultable<TKind> where TKind : struct, Enum
{
    /// <summary>
    /// Stores the kind through the private write-only Kind property; value and payload go to the
    /// base.
    /// </summary>
    public GenericEventArgsBase(TKind kind, TValue value, object? payload = null) : base(value, payload) => Kind = kind;

    private TKind kind;

    private TKind Kind { set => kind = value; }
}

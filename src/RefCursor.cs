public ref struct RefCursor {
    private readonly ref int _value;
    private readonly bool _flag;
}

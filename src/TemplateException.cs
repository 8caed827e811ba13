/// <summary>
/// Exception tagged with a FailureKind. Template formatting raises EmptyName, UnknownName or
/// NullValue when the fallback is null.
/// </summary>
public class TemplateException : EnumValueHolder<TemplateException.FailureKind> {
    public TemplateException(TemplateException.FailureKind kind, string message = "") : base(kind, null, message, null) {
    }
    public enum FailureKind : int {
        Unknown = 0,
        EmptyName = 1,
        NullValue = 2,
        UnknownName = 3,
    }
}

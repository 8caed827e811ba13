/*
 * Exception that carries a lookup result code and an optional name. Its message joins the code
 * text, the delimited name and any detail through StringHelpers.
 */
#pragma warning disable CA1710, CA2225, CS8981, IDE0130, IDE0290, IDE1006, CA1510, CA1849
public sealed class LookupException : ValueExceptionBase<string, ResultCode> {
    public LookupException(ResultCode code, string name = null, string detail = null, System.Exception inner = null) : base(MaybeValue<string>.FromValue(name), code, StringHelpers.JoinWithSeparator(StringHelpers.JoinWithSeparator(code.ToString(), StringHelpers.WrapWithDelimiters(name, new System.Nullable<FileSignature>((FileSignature)3932222), true), ": ", false), detail, " ", false), inner) {
    }
}

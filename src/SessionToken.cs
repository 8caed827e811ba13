/// <summary>
/// The answer of the error-report service: the token under which it filed the report.
/// </summary>
public class SessionToken : ModelBase, IDefaultProvider<SessionToken>
{
    public static SessionToken Default { get; } = new SessionToken();

    public string Token { get; set; }

    public override bool IsSupported => !string.IsNullOrEmpty(Token);
}

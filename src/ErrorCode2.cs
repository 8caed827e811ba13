/// <summary>The page a support link opens (LinkLauncher.OpenLink); the code names none of its values.</summary>
public enum ErrorCode2
{
}

/// <summary>How the app root reports the licence state it resolved: on the console, in a dialog, or not at all.</summary>
[System.Flags]
public enum ReportFlags
{
    None = 0,
    Console = 1,
    Dialog = 2,
}

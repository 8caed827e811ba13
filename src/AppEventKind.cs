// Kinds of app events published with a changed value.
public enum AppEventKind
{
    MainWindowBoundsChanged,
    Signaled,
}

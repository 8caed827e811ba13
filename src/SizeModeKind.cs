// How a window's saved size is used.
public enum SizeModeKind
{
    RestoreAtStartUp = 1,
}

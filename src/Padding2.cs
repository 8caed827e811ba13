/// <summary>How an image is put on a new canvas (not the WinForms Padding).</summary>
[System.Flags]
public enum Padding2
{
    Default = 0,
    Align = 1,
    ResolutionFromSource = 2,
    CreateOnlySpecifiedFormat = 4,
    Copy = 8,
    Fit = 16,
}

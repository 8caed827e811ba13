using System;

// How the command line host reads its arguments (CompatibilityMode: a leading / stands for --).
[Flags]
public enum ToggleState
{
    None = 0,
    Off = 1,
    On = 2,
    CompatibilityMode = 4,
}

using System;

[Flags]
public enum StateFlags
{
    Pinned = 1,
}

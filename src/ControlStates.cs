/// <summary>What a <see cref="ControlSuspendScope"/> suspends and how it resumes.</summary>
[Flags]
public enum ControlStates
{
    None = 0,
    Layout = 1,
    Redraw = 2,
    Update = 4,
    PerformLayout = 8,
    Repaint = 16,
    IncludeSelf = 32,
    HandleCreation = 64,
    SuspendLayoutAndRedraw = Layout | Redraw | PerformLayout | Repaint | IncludeSelf,
    Updating = Update,
    Default = SuspendLayoutAndRedraw,
    All = Layout | Redraw | Update | PerformLayout | Repaint | IncludeSelf | HandleCreation,
}

/// <summary>What a <see cref="ControlSuspendScope"/> found when it began.</summary>
[Flags]
public enum ControlStateFlags
{
    None = 0,
    HandleCreated = 1,
    CreatesHandle = 2,
    AlreadyScoped = 4,
}

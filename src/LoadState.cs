/// <summary>The life-cycle and suspension state of a control (<see cref="IControlState.UiControlState"/>).</summary>
[Flags]
public enum LoadState
{
    None = 0,
    Active = 1,
    Load = 2,
    Loaded = 4,
    IsLoaded = Loaded,
    RedrawSuspended = 8,
    LayoutSuspended = 16,
    UpdateSuspended = 32,
    HandleCreationPending = 64,
}

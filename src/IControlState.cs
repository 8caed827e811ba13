global using IControlStateHost = IControlState;
global using UiStateControl = IControlState;

/// <summary>A control that keeps a <see cref="LoadState"/> the scopes and helpers can change in place.</summary>
public interface IControlState
{
    ref LoadState UiControlState { get; }
}

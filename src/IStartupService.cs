/// <summary>
/// A form or service that the host registers for the start and that tells how it is shown.
/// </summary>
public interface IStartupService
{
    DisplayModeKind ShowMode { get; }
}

/// <summary>
/// How a start-up form is shown; <see cref="Deferred"/>: the form signals the host itself, not on load.
/// </summary>
[System.Flags]
public enum DisplayModeKind
{
    None = 0,
    Deferred = 1,
    Aero,
}

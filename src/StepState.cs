/// <summary>
/// Nearest shares 0 with Pending, so a default value reads as either name.
/// </summary>
public enum StepState : int {
    Pending = 0,
    Running = 1,
    Finished = 2,
    Nearest = 0,
}

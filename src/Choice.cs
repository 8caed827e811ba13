/// <summary>
/// Yes aliases Second (1) and No aliases Third (2).
/// </summary>
public enum Choice : int {
    First = 0,
    Second = 1,
    Third = 2,
    Yes = Second,
    No = Third,
}

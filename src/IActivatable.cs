/// <summary>
/// Adds default Activate and Deactivate methods that set Flagged to true or false.
/// </summary>
public interface IActivatable : IRefreshable, IRefreshStatus, IToggleable, IFlag
{
    void Activate() => Flagged = true;
    void Deactivate() => Flagged = false;
}

/// <summary>
/// A command that can tell its listeners that whether it can execute has changed (<see cref="CommandBase2"/>).
/// </summary>
public interface IChangeRaiser
{
    void RaiseCanExecuteChanged(HexDigit? priority = null, CancellationToken cancellationToken = default);
}

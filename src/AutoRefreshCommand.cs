/*
 * Companion command that cancels a host async command. It is enabled while the host reports
 * IsLocked and calls the host's IsSatisfied when run. It re-raises CanExecuteChanged whenever the
 * host reports a change with a null or empty property name.
 */
using System.ComponentModel;

public sealed class AutoRefreshCommand : CommandBase2
{
    public AutoRefreshCommand(IAsyncCommandHost command)
    {
        this._command = command;

        void onPropertyChanged(object? s, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case null or "":
                    RaiseCanExecuteChanged();
                    break;

                default:break;
            }
        }

        ((INotifyPropertyChanged)_command).PropertyChanged += onPropertyChanged;
    }

    private readonly IAsyncCommandHost _command;

    public override bool CanExecute(object? p)
        => ((IFlagState)_command).IsLocked;

    public override void Execute(object? parameter)
    {
        ((IToggleCheck)_command).IsSatisfied();
    }
}

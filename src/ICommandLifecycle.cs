// Markers of the commands and subjects (src/AsyncRelayCommand.cs, src/AsyncCommand_TArg.cs, src/SubjectBase.cs, ...).
public interface ICommandLifecycle
{
}

public interface IRaiseNotifier
{
}

// Markers of the commands and subjects (src/AsyncRelayCommand.cs, src/AsyncCommand_TArg.cs, src/SubjectBase.cs, ...).
public interface ICommandLifecycle
{
}

/// <summary>Can be displayed.</summary>
public interface IDisplayable
{
}

/// <summary>Bounded by values of <typeparamref name="T"/>.</summary>
public interface IBounded<T>
{
}

/// <summary>A rectangle with a position and a size.</summary>
public interface IRectangleBase<T>
{
}

/// <summary>Has an offset.</summary>
public interface IOffsettable<T>
{
}

public interface IRaiseNotifier
{
}

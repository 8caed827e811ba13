/// <summary>Takes part in a command's life cycle.</summary>
public interface ICommandLifecycle
{
}

/// <summary>Can be edited.</summary>
public interface IEditable
{
}

/// <summary>Can undo its edits.</summary>
public interface IUndoable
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

/// <summary>Can be bound to a <typeparamref name="T"/>.</summary>
public interface IBindable<T>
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

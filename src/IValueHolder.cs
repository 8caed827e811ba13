// Markers of a control or object that holds, shows or edits one value of type T. Nothing calls members through
// them; the types that list them hold the value under their own names (Value, SelectedValue, SelectedColor, ...).

public interface IValueHolder<T>
{
}

public interface IBindable<T>
{
}

public interface IBounded<T>
{
}

public interface IValueSource<T>
{
}

public interface IValueEditor<T>
{
}

// Markers of a control or object that shows or edits one value of type T. Nothing calls members through them;
// the types that list them hold the value under their own names (Value, SelectedValue, Values, States, ...).
// IValueHolder, IBindable and IBounded are in src/IBaseLabel.cs and src/ICommandLifecycle.cs.

public interface IValueSource<T>
{
}

public interface IValueEditor<T>
{
}

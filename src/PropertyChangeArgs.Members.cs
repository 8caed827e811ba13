// The rest of the property entry interfaces (src/PropertyChangeArgs.cs): the member its default member reads.
public partial interface IPropertyEntry<T>
{
    string? PropertyName { get; }
}

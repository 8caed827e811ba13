public class NamedItem : ObservableViewModel, IBaseLabel
{
    private string? _title;

    public virtual string? Title => _title;
}

public class ConstrainedItemHost<T> : NamedItem where T : class, IItemConstraint
{
}

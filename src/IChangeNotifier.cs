// Markers of NotifyingModel (src/NotifyingModel.cs); no member of them is called.
public interface IChangeNotifier
{
}

public interface IPropertyChangedNotifier
{
}

public interface IPropertyChangingNotifier
{
}

public interface IPropertyChangingRaiser
{
}

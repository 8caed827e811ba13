// Markers of the observable models (src/ObservableModel2.cs, src/ObservableViewModel.cs, src/ReactiveBase.cs,
// src/FileHelper.cs, src/ChangeTrackingBase.cs, src/DataEntity.cs, src/HostServices.cs); no member of them is called.
public interface IViewModel
{
}

public interface INotifyObject
{
}

public interface IValidatable
{
}

public interface IChangeWatcher
{
}

public interface IClosable
{
}

public interface IReactiveSource
{
}

public interface IObservableModelBase
{
}

public interface ISuspendable
{
}


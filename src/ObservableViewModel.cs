/*
 * Combines ReactiveBase with several view-model interfaces into one abstract base that declares no
 * members of its own.
 */
using System.ComponentModel;

public abstract class ObservableViewModel : ReactiveBase, IViewModel, INotifyObject, IObservableModel, INotifyPropertyChanged, IValidatable, IChangeWatcher, INotifyPropertyChanging, IClosable
{
}

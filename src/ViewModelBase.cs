public abstract class ViewModelBase : ObservableViewModel
{
}

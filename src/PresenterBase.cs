public abstract class PresenterBase : ObservableViewModel
{
}

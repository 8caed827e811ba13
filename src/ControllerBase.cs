public abstract class ControllerBase : ObservableViewModel
{
}

public abstract class LayoutBase : ComponentBase4
{
}

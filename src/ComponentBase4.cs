public abstract class ComponentBase4 : InitializableBase
{
    protected ComponentBase4() : base(null, true)
    {
    }
}

public abstract class ExtendedComponentBase : ComponentBase4
{
}

/// <summary>A model told when it becomes active and inactive.</summary>
public interface IActivationAware
{
    void OnActivated();

    void OnDeactivated();
}

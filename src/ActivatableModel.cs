using System.Text.Json.Serialization;

public abstract class ActivatableModel : ReactiveBase, IActivationAware
{
    private bool _isActive;

    [JsonIgnore] public virtual bool IsActive
    {
        get { return _isActive; }
        set
        {
            if (this is IExternalNotifier externalSelfValue
                    ? EventBus.SetProperty(this, ref _isActive, value, null, null, ChangeFlags.None,
                        Decoder2.Decode(" (47040-47048)"),
                        MaybeValue<HostServices>.FromValue(((IChangeContextOwner)externalSelfValue).Context))
                    : SetField(ref _isActive, value, null, ChangeFlags.None,
                        Decoder2.Decode(" (47049-47057)")))
            {
                if (value)
                    OnActivated();
                else
                    OnDeactivated();
            }
        }
    }

    protected virtual void OnActivated()
    {
        if (this is IRegistrable qItem)
            qItem.OnConstructed();
    }

    void IActivationAware.OnActivated()
    {
        OnActivated();
    }

    protected virtual void OnDeactivated()
    {
        if (this is IRegistrable qItem)
            qItem.OnRegister();
    }

    void IActivationAware.OnDeactivated()
    {
        OnDeactivated();
    }
}

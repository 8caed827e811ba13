using System.ComponentModel;

// The rest of NotifyingModel (src/NotifyingModel.cs): the event that RaisePropertyChanging raises.
public abstract partial class NotifyingModel
{
    public event PropertyChangingEventHandler? PropertyChanging;
}

/// <summary>
/// Event arguments carrying a typed Value plus an optional payload object.
/// </summary>
public class EventArgsBase<T>(T value, object? payload = null) : ObjectHolderBase(payload), IValueHolder<T>, IDisplayable
{
    public virtual T Value => value;

    public static T GetValue(EventArgsBase<T> args) => args.Value;
}

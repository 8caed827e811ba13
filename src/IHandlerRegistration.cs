/// <summary>
/// Marks a handler that registers itself with the host's services as a receiver of <typeparamref name="T0"/>.
/// </summary>
public interface IHandlerRegistration<in T0> : IReceiver<T0>
{
}

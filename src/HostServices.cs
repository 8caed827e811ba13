/*
 * Abstract message host with a shared Default instance; DelegateHandler calls a two-argument
 * delegate, casting both objects with Unsafe.As without any type check.
 */
using System.Runtime.CompilerServices;

public abstract partial class HostServices : IEditable, IUndoable
{
    public static HostServices Default
    {
        get => defaultInstance ??= new MessageRegistry();
        set
        {
            // Default can be set only once and only before any read, since the getter stores a
            // MessageRegistry on first access; null throws ArgumentNullException.
            if (defaultInstance is not null) throw new InvalidOperationException();
            defaultInstance = value ?? throw new ArgumentNullException();
        }
    }

    protected HostServices() { }

    protected abstract partial class HandlerBase
    {
        protected HandlerBase() { }

        public sealed class DelegateHandler<T0, T1>(HandlerAction<T0, T1> handler) : HostServices.HandlerBase where T0 : class where T1 : class
        {
            public override void Invoke(object target, object argument) => handler(Unsafe.As<T0>(target), Unsafe.As<T1>(argument));
        }
    }
}

/*
 * Declares small contracts that each add one member on top of other interfaces.
 */
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

public interface IValidator2 : IInputPolicy, ICommandLifecycle {
    bool Validate<T0>(T0 value);
}

public interface IToggleable {
    bool IsEnabled3 { get; }
}

public interface IInitializable2 : IDeserializationHooks, IEditable, IUndoable, IJsonOnDeserialized, IJsonOnDeserializing, ISettingsMarker {
    /// <summary>
    /// Implementers must supply Initialize as a static method. It is called through a type
    /// parameter constrained to this interface, not through an instance.
    /// </summary>
    static abstract void Initialize();
}

public interface IPointerHolder : IIndexable<nint> {
    unsafe void* Ptr { get; }
}

/// <summary>
/// Because of the in modifier, a handler of a base type can be used where a handler of a derived
/// type is expected.
/// </summary>
public interface IHandler<in T0> {
    void Handle(T0 item);
}

public interface IAsyncLoader<T0> : ILicenseHost where T0 : class {
    Task<T0> LoadAsync(CancellationToken cancellationToken);
}

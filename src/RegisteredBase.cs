public abstract partial class RegisteredBase<T0> : InitializableBase, IHandlerRegistration<T0>, IHandler<T0>
	where T0 : class {
	protected RegisteredBase (HostServices? registry = default, bool construct = true)
		: base (registry, construct) { }

	/// <summary>
	/// Runs from the base constructor when construct is true. Unless there is no registry or
	/// EventBus already reports this instance as registered for T0, it passes this instance to
	/// EventBus.Dispatch with a default Unit.
	/// </summary>
	protected sealed override void OnConstructed () {
		if (Registry == null || EventBus.IsRegistered<T0> (Registry, this)) return;

		HostServices? registry = Registry;
		if (registry == null) return;
		EventBus.Dispatch<T0, Unit> (registry, this, default);
	}

	void IHandler<T0>.Handle (T0 item) => Handle (item);

	void IReceiver<T0>.Handle (T0 item) => Handle (item);

	protected virtual void Handle (T0 item) { }
}

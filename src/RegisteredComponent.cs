/// <summary>
/// Adds nothing to RegisteredBase, and both arguments pass straight through.
/// </summary>
public abstract class RegisteredComponent<T0> : RegisteredBase<T0> where T0 : class {
	protected RegisteredComponent (HostServices? registry = default, bool construct = true)
		: base (registry, construct) { }
}

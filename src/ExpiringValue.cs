using System;

/// <summary>
///     Provides lazy creation of a value with time-based cache expiration.
///     <para>
///     This struct creates an instance of <typeparamref name="T" /> using the provided factory
///     function, and creates it anew once its <see cref="Lifetime"/> has expired.
///     </para>
/// </summary>
/// <typeparam name="T">The type of the lazily created value.</typeparam>
public struct ExpiringValue<T> : IFactory2<T, ExpiringValue<T>>, IValueHolder<T>, IAddressable, IRefreshable, IRefreshStatus {
	private readonly Func<T> _factory;

	/// <summary>
	/// How long a created value stays valid.
	/// </summary>
	public readonly TimeSpan Lifetime;

	private long _initTicks;
	private T _value;

	/// <summary>
	/// Constructs a new instance of <see cref="ExpiringValue{T}" />.
	/// </summary>
	/// <param name="factory">The underlying object creation factory to use.</param>
	/// <param name="validFor">How long a created value stays valid; one hour when omitted.</param>
	/// <param name="initialize">
	/// If <see langword="false" />, then <typeparamref name="T" /> will not be created until
	/// <see cref="Value" /> is accessed.
	/// <para>
	/// If <see langword="true" />, then <typeparamref name="T" /> will be created at once by the constructor.
	/// </para></param>
	public ExpiringValue(
		Func<T> factory,
		TimeSpan? validFor = null,
		bool initialize = false) {
		_value = default;
		_initTicks = 0;
		_factory = factory;
		Lifetime = validFor ?? new TimeSpan(0, 0, 3600);
		if (initialize) {
			this._value = factory();
		}
	}

	/// <summary>
	/// The current value of the instance, with its cache refreshed if necessary.
	/// If the cache has expired, the factory is then called to create a new
	/// value.
	/// </summary>
	public T Value {
		get {
			if (CoreHelpers.TryAcquireLease(Lifetime, ref _initTicks)) {
				_value = _factory();
			}

			return _value;
		}
	}

	/// <summary>
	/// Invalidates the cached value, then returns <see cref="Value"/>.
	/// </summary>
	public T Reload() {
		Invalidate();
		return Value;
	}

	/// <summary>
	/// Marks the cached value as expired.
	/// </summary>
	public void Invalidate() {
		_initTicks = 0;
	}


	void IRefreshable.Refresh() {
		Reload();
	}

	bool IRefreshStatus.CanRefresh => true;

	bool IRefreshStatus.IsRefreshable => true;

	/// <inheritdoc cref="Value" />
	public static T ValueOf(ExpiringValue<T> l) => l.Value;

	static T IFactory2<T, ExpiringValue<T>>.Create(ExpiringValue<T> source) => source.Value;
}

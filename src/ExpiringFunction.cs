using System;

/// <summary>
///     Facilitates simple time-based invalidation and recaching of a cache-able value.
/// </summary>
/// <typeparam name="TArg">The type of the argument passed to the provider.</typeparam>
/// <typeparam name="TValue">The type of the value to cache.</typeparam>
public struct ExpiringFunction<TArg, TValue> : IAddressable {
	private readonly Func<TArg, TValue> _provider;

	/// <summary>
	/// How long a cached value stays valid.
	/// </summary>
	public readonly TimeSpan Lifetime;

	private long _initTicks;
	private TValue _value;

	/// <summary>
	/// Constructs a new instance of <see cref="ExpiringFunction{TArg, TValue}" />.
	/// </summary>
	/// <param name="cacheProvider">The underlying caching provider method to use.</param>
	/// <param name="validFor">How long a cached value stays valid; one hour when omitted.</param>
	public ExpiringFunction(
		Func<TArg, TValue> cacheProvider,
		TimeSpan? validFor = null) {
		_value = default;
		_initTicks = 0;
		_provider = cacheProvider;
		Lifetime = validFor ?? new TimeSpan(0, 0, 3600);
	}

	/// <summary>
	/// The underlying cached value, refreshed by the provider when its
	/// <see cref="Lifetime"/> has expired.
	/// </summary>
	public TValue Get(TArg argument) {
		if (CoreHelpers.TryAcquireLease(Lifetime, ref _initTicks)) {
			_value = _provider(argument);
		}

		return _value;
	}
}

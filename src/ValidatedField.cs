/*
 * Field validation state that evaluates through ShowCore and records each result in Outcome.
 * Results can also be cached in an AppSettings2 binding, keyed by the status message. A busy flag
 * blocks re-entrant evaluation and is also exposed through the IFlag, IToggleable2 and
 * IFocusTarget views. ValidatedValueField adds a read-only typed value on top.
 */
using System.Text.Json.Serialization;

public abstract partial class ValidatedField : IToggleable, IFlag, IRefreshable, IRefreshStatus, IToggleable2, IBaseToggle, IProvider<object>, IFlagState, IFocusTarget
{
	/// <summary>
	/// Optional result store; when it is null, Evaluate neither reads nor writes any cache.
	/// </summary>
	private AppSettings2 __Binding;

	protected ValidatedField(AppSettings2 binding = null, object source = null, Notice status = default, BindingOptions options = default)
	{
		__Binding = binding;
		Source = source;
		Status = status;
		Options = options;
	}

	/// <summary>
	/// 状态
	/// </summary>
	public Notice Status { get; protected set; }

	public object Source { get; protected set; }

	public BindingOptions Options { get; protected set; }

	private bool __IsValidationing;
	public bool IsBusy => __IsValidationing;

	bool IFlag.Flagged
	{
		get => __IsValidationing;
		set
		{
			// Setting the flag to true starts an evaluation with default arguments, which also
			// clears Source, Status and Options. Setting it to false while busy resets Outcome,
			// and any other assignment does nothing.
			if (value && !__IsValidationing)
			{
				Outcome = Evaluate(null, default, default);
			}
			else if (!value && __IsValidationing)
			{
				ResetOutcome();
			}
		}
	}

	/// <summary>
	/// 验证标记
	/// </summary>
	public virtual bool IsRequired => (Options & BindingOptions.Required) != 0;

	/// <summary>
	/// 可以验证
	/// </summary>
	public virtual bool IsValidatable => true;

	public DialogOutcome Outcome { get; private set; }

	/// <summary>
	/// Re-runs evaluation with the Source, Status and Options currently stored.
	/// </summary>
	public DialogOutcome Validate() => Outcome = Evaluate(Source, Status, Options);

	public DialogOutcome Evaluate(object source = null, Notice status = default, BindingOptions options = default)
	{
		// Re-entry guard: a call made while ShowCore is running changes no state and returns the
		// level of the status passed in.
		if (__IsValidationing)
		{
			return Notice.GetLevel(status);
		}
		Source = source;
		Status = status;
		Options = options;

		string __key;
		DialogOutcome? __cached;
		bool __useCached, __hasKey, __save;
		DialogOutcome __result;
		// The status message serves as the cache key. A message without text means no lookup and
		// nothing is stored.
		__key = Status.Message;
		__cached = default;
		__useCached = false;
		__hasKey = StringHelpers.HasText(__key);
		if (__hasKey)
		{
			__useCached = !(__Binding?.TryGetEntry(__key, out __cached) ?? true);
		}
		if (__useCached && !EnumHelpers.HasFlags(options, BindingOptions.SkipCache) && __cached.HasValue)
		{
			__IsValidationing = false;
			return Outcome = __cached.Value;
		}
		// SkipCache turns saving off. ShowCore receives this flag by reference and may change it
		// before it reaches SetEntry.
		__save = __hasKey && !EnumHelpers.HasFlags(options, BindingOptions.SkipCache);
		__IsValidationing = true;
		__result = ShowCore(source, status, options, ref __save);
		__IsValidationing = false;
		if (__hasKey)
		{
			// The result goes to the binding whenever there is a key, with __save passed along.
			__Binding?.SetEntry(__key, __result, __save);
		}
		return Outcome = __result;
	}

	public void ResetOutcome()
	{
		Outcome = GetDefaultResult();
	}

	public virtual void Reset()
	{
		ResetOutcome();
	}

	bool IToggleable2.IsEnabled
	{
		get => __IsValidationing;
		// Assignments are ignored, and the value always mirrors the busy flag.
		set { }
	}

	bool IFocusTarget.IsFocused => __IsValidationing;

	void IRefreshable.Refresh()
	{ }

	bool IRefreshStatus.IsRefreshable => false;

	bool IRefreshStatus.CanRefresh => false;
}

public abstract class ValidatedValueField<T> : ValidatedField, IReadOnlyHolder<T>
{
	protected ValidatedValueField(T value, AppSettings2 binding = null, object source = null, Notice status = default, BindingOptions options = default)
		: base(binding, source, status, options)
	{
		// Value5 also backs the explicit IReadOnlyHolder<T>.Value.
		Value5 = value;
	}

	/// <summary>
	/// 值
	/// </summary>
	[JsonPropertyName("")]
	public T Value5 { get; init; }

	T IReadOnlyHolder<T>.Value => Value5;
}

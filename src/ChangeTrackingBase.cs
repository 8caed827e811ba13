/*
 * Decides whether a property assignment is accepted and whether change events follow it.
 * SetStruct, SetEnum and SetReference first return false for an unchanged value unless Force is
 * set. They then call ApplyChange, which uses TryApply to validate through ShouldApplyChange,
 * write the field and work out whether to notify. Only when notification is due does ApplyChange
 * call RaiseChangeEvents.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Xml.Serialization;

public abstract partial class ChangeTrackingBase : NotifyingObject, ISuspendable
{
	/// <summary>
	/// IsSuspended is true whenever this count is above zero; it is read with Volatile.Read so a
	/// value written on another thread is seen.
	/// </summary>
	private int suspendCount;

	protected ChangeTrackingBase()
	{
	}

	/// <summary>
	/// SkipValidation returns true without running the validator. A missing validator counts as an
	/// ok result. A failing result still returns true when AllowInvalid is set, so the rejected
	/// value is stored anyway.
	/// </summary>
	protected virtual bool ShouldApplyChange<T>(T newValue, T oldValue, ValidateFunc<T, string>? validator = null,
		ChangeFlags flags = default, string? propertyName = null)
	{
		if ((flags & ChangeFlags.SkipValidation) == 0)
		{
			if (!Result2<string>.IsOkValue(validator != null ? validator.Invoke(newValue) : Result2<string>.FromFlag(true)))
			{
				return (flags & ChangeFlags.AllowInvalid) != 0;
			}
		}
		return true;
	}

	protected virtual bool ShouldNotify<T>(T newValue, T oldValue, ChangeFlags flags = default, string? propertyName = null) => true;

	/// <summary>
	/// Example: field 5, value 5, default flags gives false with no ApplyChange call and no events;
	/// Force sends the same value through validation and notification.
	/// </summary>
	protected internal bool SetStruct<T>(ref T field, T value, ValidateFunc<T, string>? validator = null,
		ChangeFlags flags = default, string? propertyName = null) where T : struct, IEquatable<T> =>
		((flags & ChangeFlags.Force) != 0 || !field.Equals(value)) && ApplyChange(ref field, value, validator, flags, propertyName, out _);

	protected internal bool SetEnum<T>(ref T field, in T value, ValidateFunc<T, string>? validator = null,
		ChangeFlags flags = default, string? propertyName = null, uint reserved = 0u) where T : struct, Enum =>
		((flags & ChangeFlags.Force) != 0 || !EnumUtil.AreEqual(field, value)) && ApplyChange(ref field, value, validator, flags, propertyName, out _);

	protected internal bool SetReference<T>(ref T field, T value, ValidateFunc<T, string>? validator = null,
		ChangeFlags flags = default, string? propertyName = null, int reserved = 0) where T : class
	{
		// Two nulls count as the same, one null counts as a change, and two non-null values are
		// the same by reference or by the field's IEquatable<T>.Equals.
		if ((flags & ChangeFlags.Force) == 0)
		{
			bool same;
			if (field is not null)
			{
				if (value is not null)
				{
					same = ReferenceEquals(field, value) || field is IEquatable<T> equatable && equatable.Equals(value);
				}
				else
				{
					same = false;
				}
			}
			else
			{
				same = value is null;
			}
			if (same)
			{
				return false;
			}
		}
		return ApplyChange(ref field, value, validator, flags, propertyName, out _);
	}

	/// <summary>
	/// Returns whether the field was written; notified reports whether RaiseChangeEvents ran, which
	/// happens only after the field already holds the new value.
	/// </summary>
	internal bool ApplyChange<T>(ref T field, T value, ValidateFunc<T, string>? validator, ChangeFlags flags,
		string? propertyName, out bool notified)
	{
		bool applied = TryApply(ref field, value, validator, flags, propertyName, out notified, out var oldValue);
		if (notified)
		{
			RaiseChangeEvents(value, oldValue, flags, propertyName);
		}
		return applied;
	}

	private bool TryApply<T>(ref T field, T value, ValidateFunc<T, string>? validator, ChangeFlags flags,
		string? propertyName, out bool notify, out T oldValue)
	{
		notify = false;
		// The old value is captured before the write so validation and events receive both values.
		oldValue = field;
		if (!ShouldApplyChange(value, oldValue, validator, flags, propertyName))
		{
			return false;
		}
		field = value;
		// Notifies only when ShouldNotify agrees, Silent is clear, and either IgnoreSuspension is
		// set or nothing is suspended.
		notify = ShouldNotify(value, oldValue, flags, propertyName)
			&& (flags & ChangeFlags.Silent) == 0
			&& ((flags & ChangeFlags.IgnoreSuspension) != 0 || !IsSuspended);
		return true;
	}

	[XmlIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	[Browsable(false)]
	public bool IsSuspended => Volatile.Read(ref suspendCount) > 0;
}

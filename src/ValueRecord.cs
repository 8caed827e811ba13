/*
 * Hand-written record-style classes. ValueRecordBase carries a CallStatus identity and
 * ValueRecord<T> adds a value, while NamedRecordBase carries a name and NamedRecord<T> adds a
 * value. Each level supplies RecordType, so equality needs the same declared record type as well
 * as equal members, and hash codes are chained from base to derived. The base ToString builds its
 * text from Localizer.bkj pieces and a closing brace around PrintMembers, and derived PrintMembers
 * call the base first and add a separator. Copy constructors chain the same way.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Serialization;

public abstract class ValueRecordBase {
	/// <summary>
	/// Equality and hashing compare this type instead of GetType(), so a subclass that does not
	/// override it counts as the same type as its parent.
	/// </summary>
	protected virtual Type RecordType => typeof(ValueRecordBase);

	[JsonPropertyName("")] public CallStatus Identity { get; init; }
	public static CallStatus GetIdentity(ValueRecordBase record) => record.Identity;
	public override string ToString() {
		var builder = new StringBuilder();
		builder.Append(Localizer.bkj(""));
		builder.Append(Localizer.bkj(""));
		// PrintMembers returns true when it wrote members; a space then goes before the closing
		// brace.
		if (PrintMembers(builder)) {
			builder.Append(' ');
		}
		builder.Append('}');
		return builder.ToString();
	}
	protected virtual bool PrintMembers(StringBuilder builder) {
		// Throws InsufficientExecutionStackException instead of overflowing the stack when
		// printing deeply nested records.
		RuntimeHelpers.EnsureSufficientExecutionStack();
		builder.Append(Localizer.bkj(""));
		builder.Append(Identity.ToString());
		return true;
	}
	public static bool NotEquals(ValueRecordBase left, ValueRecordBase right) => !ValueEquals(left, right);
	/// <summary>
	/// The reference check covers two nulls. Otherwise left's Equals decides, so a null left with a
	/// non-null right gives false.
	/// </summary>
	public static bool ValueEquals(ValueRecordBase left, ValueRecordBase right) => (left as object) == right || left is not null && left.Equals(right);
	/// <inheritdoc/>
	public override int GetHashCode() {
		var hash = EqualityComparer<Type>.Default.GetHashCode(RecordType);
		// Combines hashes by multiplying by -1521134295 and adding the next member's hash;
		// overflow wraps because C# is unchecked by default.
		hash = (hash * -1521134295) + EqualityComparer<CallStatus>.Default.GetHashCode(Identity);
		return hash;
	}
	/// <inheritdoc/>
	public override bool Equals(object? obj) => Equals(obj as ValueRecordBase);
	/// <inheritdoc/>
	public virtual bool Equals(ValueRecordBase? other) => (this as object) == other || other is not null && RecordType == other.RecordType && EqualityComparer<CallStatus>.Default.Equals(Identity, other.Identity);
	#region 克隆
	public abstract ValueRecordBase Clone();
	/// <summary>
	/// Copy constructor for derived Clone implementations; it copies Identity.
	/// </summary>
	protected ValueRecordBase(ValueRecordBase original) {
		Identity = original.Identity;
	}
	#endregion
	#region 构造
	protected ValueRecordBase() { }
	#endregion
}
public class ValueRecord<T> : ValueRecordBase, IValueSource<T> {
	protected override Type RecordType => typeof(ValueRecord<T>);
	public ValueRecord(T value, CallStatus identity) {
		Value = value;
		Identity = identity;
	}
	/// <summary>
	/// 对象数据
	/// </summary>
	[JsonPropertyName("")] public T Value { get; init; }
	public static T GetValue(ValueRecord<T> record) => record.Value;
	/// <summary>
	/// Replaces the brace format with just the value's text, or an empty string when the value is
	/// null.
	/// </summary>
	public override string ToString() => (Value)?.ToString() ?? "";
	protected override bool PrintMembers(StringBuilder builder) {
		if (base.PrintMembers(builder)) {
			builder.Append(", ");
		}
		builder.Append(Localizer.bkj(""));
		builder.Append(Value);
		return true;
	}
	public static bool NotEqualTo(ValueRecord<T>? left, ValueRecord<T>? right) => !EqualTo(left, right);
	public static bool EqualTo(ValueRecord<T>? left, ValueRecord<T>? right) => (left as object) == right || left is not null && left.Equals(right);
	/// <inheritdoc/>
	public override int GetHashCode() {
		var hash = base.GetHashCode();
		// Continues the base chain: (typeHash * -1521134295 + identityHash) * -1521134295 +
		// valueHash.
		hash = (hash * -1521134295) + EqualityComparer<T>.Default.GetHashCode(Value);
		return hash;
	}
	/// <inheritdoc/>
	public override bool Equals(object? obj) => Equals(obj as ValueRecord<T>);
	/// <inheritdoc/>
	public sealed override bool Equals(ValueRecordBase? other) => Equals((object?)other);
	/// <inheritdoc/>
	public virtual bool Equals(ValueRecord<T>? other) => (this as object) == other || base.Equals(other) && EqualityComparer<T>.Default.Equals(Value, other.Value);
	#region 克隆
	/// <summary>
	/// Value is assigned, so for a reference-type T the clone and the original hold the same
	/// object.
	/// </summary>
	public override ValueRecord<T> Clone() => new(this);
	protected ValueRecord(ValueRecord<T> original) : base(original) {
		Value = original.Value;
	}
	#endregion
}
public abstract class NamedRecordBase {
	protected virtual Type RecordType => typeof(NamedRecordBase);

	protected NamedRecordBase(string name) {
		Name = name;
	}
	[JsonPropertyName("")] public string Name { get; init; }
	public override string ToString() {
		var builder = new StringBuilder();
		builder.Append(Localizer.bkj(""));
		builder.Append(Localizer.bkj(""));
		if (PrintMembers(builder)) {
			builder.Append(' ');
		}
		builder.Append('}');
		return builder.ToString();
	}
	protected virtual bool PrintMembers(StringBuilder builder) {
		RuntimeHelpers.EnsureSufficientExecutionStack();
		builder.Append(Localizer.bkj(""));
		builder.Append(Name);
		return true;
	}
	public static bool NotEquals(NamedRecordBase left, NamedRecordBase right) => !ValueEquals(left, right);
	/// <summary>
	/// Same null handling as ValueRecordBase.ValueEquals: a null left is equal only to a null
	/// right.
	/// </summary>
	public static bool ValueEquals(NamedRecordBase left, NamedRecordBase right) => (left as object) == right || left is not null && left.Equals(right);
	/// <inheritdoc/>
	public override int GetHashCode() {
		var hash = EqualityComparer<Type>.Default.GetHashCode(RecordType);
		hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(Name);
		return hash;
	}
	/// <inheritdoc/>
	public override bool Equals(object? obj) => Equals(obj as NamedRecordBase);
	/// <inheritdoc/>
	public virtual bool Equals(NamedRecordBase? other) => (this as object) == other || other is not null && RecordType == other.RecordType && EqualityComparer<string>.Default.Equals(Name, other.Name);
	#region 克隆
	protected NamedRecordBase(NamedRecordBase original) {
		Name = original.Name;
	}
	#endregion 
}
public abstract class NamedRecord<T> : NamedRecordBase {
	protected override Type RecordType => typeof(NamedRecord<T>);
	protected NamedRecord(string name, T value = default!) : base(name) {
		Value = value;
	}
	/// <summary>
	/// 对象数据
	/// </summary>
	[JsonPropertyName("")] public T Value { get; init; }
	/// <summary>
	/// Same text as the base ToString; the virtual PrintMembers call adds the value after the name.
	/// </summary>
	public override string ToString() {
		var builder = new StringBuilder();
		builder.Append(Localizer.bkj(""));
		builder.Append(Localizer.bkj(""));
		if (PrintMembers(builder)) {
			builder.Append(' ');
		}
		builder.Append('}');
		return builder.ToString();
	}
	protected override bool PrintMembers(StringBuilder builder) {
		if (base.PrintMembers(builder)) {
			builder.Append(", ");
		}
		builder.Append(Localizer.bkj(""));
		builder.Append(Value);
		return true;
	}
	public static bool NotEqualTo(NamedRecord<T> left, NamedRecord<T> right) => !EqualTo(left, right);
	public static bool EqualTo(NamedRecord<T> left, NamedRecord<T> right) => (left as object) == right || left is not null && left.Equals(right);
	/// <inheritdoc/>
	public override int GetHashCode() {
		var hash = base.GetHashCode();
		hash = (hash * -1521134295) + EqualityComparer<T>.Default.GetHashCode(Value);
		return hash;
	}
	/// <inheritdoc/>
	public override bool Equals(object? obj) => Equals(obj as NamedRecord<T>);
	/// <inheritdoc/>
	public sealed override bool Equals(NamedRecordBase? other) => Equals((object?)other);
	/// <inheritdoc/>
	public virtual bool Equals(NamedRecord<T>? other) => (this as object) == other || base.Equals((NamedRecordBase?)other) && EqualityComparer<T>.Default.Equals(Value, other!.Value);
	#region 克隆
	/// <summary>
	/// Copies Value by assignment after the base copies Name; this type declares no Clone of its
	/// own.
	/// </summary>
	protected NamedRecord(NamedRecord<T> original) : base(original) {
		Value = original.Value;
	}
	#endregion 
}

/*
 * Maps enum fields to select items. The plain factory uses only the field's name and value. The
 * keyed factory reads a FormattedTextAttribute matched by key and lets delegates override the
 * name, text and extra objects. It returns null when a required attribute is missing, so
 * EnumSource drops that field.
 */
using System;
using System.Text.Json.Serialization;

public abstract class SourceBase<T0> {
	protected SourceBase () { }
}

public class ItemFactory<T0> : SourceBase<T0> where T0 : struct, Enum {
	private static ItemFactory<T0>? defaultInstance;

	/// <summary>
	/// Built on first access and reused for every later call.
	/// </summary>
	public static ItemFactory<T0> Default => defaultInstance ??= new ItemFactory<T0> ();

	public ItemFactory () { }

	public virtual TypedSelectItem<T0>? CreateItem (EnumField<T0> field)
		=> new TypedSelectItem<T0> (field.Name, field.Value, null, null, null, null, 0, default);
}

public class KeyedItemFactory<T0> : ItemFactory<T0> where T0 : struct, Enum {
	private static KeyedItemFactory<T0>? defaultInstance;

	public static KeyedItemFactory<T0> Default4 => defaultInstance ??= new KeyedItemFactory<T0> (FormattedTextAttribute.PartKind.Name, FormattedTextAttribute.PartKind.Description, null);

	public KeyedItemFactory (FormattedTextAttribute.PartKind nameFormat = FormattedTextAttribute.PartKind.Name, FormattedTextAttribute.PartKind valueFormat = FormattedTextAttribute.PartKind.Description, string? keyName = null) {
		// These assignments replace the property initializers' defaults, which run first.
		NameFormat = nameFormat;
		ValueFormat = valueFormat;
		KeyName = keyName;
	}

	[JsonPropertyName ("")]
	public FormattedTextAttribute.PartKind NameFormat { get; set; } = FormattedTextAttribute.PartKind.Name;

	[JsonPropertyName ("")]
	public Func<EnumField<T0>, FormattedTextAttribute?, string?>? NameResolver { get; set; }

	[JsonPropertyName ("")]
	public FormattedTextAttribute.PartKind ValueFormat { get; set; } = FormattedTextAttribute.PartKind.Description;

	[JsonPropertyName ("")]
	public Func<EnumField<T0>, FormattedTextAttribute?, string?>? ValueResolver { get; set; }

	[JsonPropertyName ("")]
	public Func<EnumField<T0>, FormattedTextAttribute?, object?>? ObjectResolver { get; set; }

	[JsonPropertyName ("")]
	public Func<EnumField<T0>, FormattedTextAttribute?, object?>? ObjectFallback { get; set; }

	public string? KeyName { get; }

	[JsonPropertyName ("")]
	public bool RequireKey { get; set; } = true;

	public override TypedSelectItem<T0>? CreateItem (EnumField<T0> field) {
		// Matches attributes whose Key equals KeyName. With RequireKey off, a field with no match
		// still yields an item, named from NameResolver or the field itself.
		if (!field.TryGetAttribute<FormattedTextAttribute> (out FormattedTextAttribute? attribute, a => a.Key == KeyName) && RequireKey)
			return null;

		string? name = NameResolver?.Invoke (field, attribute);
		// The resolver comes first, then the attribute part chosen by NameFormat, then field.Name.
		// For example, a field Red with no attribute and no resolver gets the name Red.
		if (name == null) name = attribute?.GetPart (NameFormat) ?? field.Name;

		T0 value = field.Value;

		string? text = ValueResolver?.Invoke (field, attribute);
		// Unlike the name, the text has no field fallback and may stay null.
		if (text == null) text = attribute?.GetPart (ValueFormat);

		return new TypedSelectItem<T0> (
			name,
			value,
			text,
			ObjectFallback?.Invoke (field, attribute),
			ObjectResolver?.Invoke (field, attribute),
			attribute?.Hint,
			attribute?.Priority ?? 0,
			field.IsSingleFlag ? ItemFlags.SingleFlag : default);
	}
}

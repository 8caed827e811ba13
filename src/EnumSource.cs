/*
 * Turns the fields of an enum into select items: Enumerate fetches fields from EnumHelpers,
 * narrows them by an allow-list, an exclusion list and a predicate, then maps each through an
 * ItemFactory and drops the null results. Four static sources per enum type are built on first use
 * and then reused. They differ only in their factory, and none of them has an allow-list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

public abstract class SourceFilterBase<T0> {
	[JsonPropertyName ("")]
	public bool IncludeSpecial { get; init; }

	[JsonPropertyName ("")]
	public IEnumerable<T0>? Excluded { get; set; }

	protected SourceFilterBase () {
		// Special fields are on by default, and an object initializer can clear this because it
		// runs after this constructor.
		IncludeSpecial = true;
	}

	public abstract IEnumerable<TypedSelectItem<T0>> Enumerate ();
}

public class EnumSource<T0> : SourceFilterBase<T0> where T0 : struct, Enum {
	private static EnumSource<T0>? defaultSource;
	private static EnumSource<T0>? keyedSource;
	private static EnumSource<T0>? prefixedSource;
	private static EnumSource<T0>? suffixedSource;

	private readonly ItemFactory<T0> mapper;
	private readonly T0[]? allowed;

	public static EnumSource<T0> DefaultSource
		=> defaultSource ??= new EnumSource<T0> (ItemFactory<T0>.Default, Array.Empty<T0> ());

	public static EnumSource<T0> KeyedSource
		=> keyedSource ??= new EnumSource<T0> (KeyedItemFactory<T0>.Default4, Array.Empty<T0> ());

	public static EnumSource<T0> PrefixedSource
		=> prefixedSource ??= new EnumSource<T0> (new KeyedItemFactory<T0> (FormattedTextAttribute.PartKind.Prefix, FormattedTextAttribute.PartKind.Description, null), Array.Empty<T0> ());

	public static EnumSource<T0> SuffixedSource
		=> suffixedSource ??= new EnumSource<T0> (new KeyedItemFactory<T0> (FormattedTextAttribute.PartKind.Suffix, FormattedTextAttribute.PartKind.Description, null), Array.Empty<T0> ());

	public EnumSource (ItemFactory<T0> mapper, T0[]? allowed) {
		this.mapper = mapper;
		// A null array and an empty array both mean no restriction, so Enumerate skips the
		// allow-list step.
		this.allowed = allowed != null && allowed.Length != 0 ? allowed : null;
	}

	public ItemFactory<T0> Mapper => mapper;

	public T0[]? Allowed => allowed;

	[JsonPropertyName ("")]
	public PriorityLevel Flags { get; init; }

	[JsonPropertyName ("")]
	public Func<EnumField<T0>, bool>? Filter { get; init; }

	[JsonPropertyName ("")]
	public Func<EnumField<T0>, bool>? ValidityCheck { get; init; }

	public override IEnumerable<TypedSelectItem<T0>> Enumerate () {
		// Adds the Special level to Flags when IncludeSpecial is set. The returned query is
		// deferred, so fields are fetched and filtered only when the caller iterates it.
		IEnumerable<EnumField<T0>> fields = EnumHelpers.GetFields<T0> (IncludeSpecial ? Flags | PriorityLevel.Special : Flags, ValidityCheck);

		if (Allowed != null)
			fields = fields.Where (f => new ReadOnlySpan<T0> (Allowed).Contains (f.Value, null));

		if (Excluded != null)
			fields = fields.Where (f => !Excluded.Contains (f.Value));

		if (Filter != null)
			fields = fields.Where (Filter);

		return CoreHelpers.WhereNotNull<TypedSelectItem<T0>> (fields.Select (Mapper.CreateItem));
	}
}

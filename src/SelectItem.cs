/*
 * Selectable list item carrying a prefix, text, payload object, argument, sort key, rank and
 * flags. It offers shared comparers that are built on first use, plus conversions to and from
 * ErrorDetail. Visibility and checked state are read from single bits of Flags.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

public class SelectItem : Message2, IDescribable, IBaseLabel, IAlternated, ILabelled2, IExceptionTag, IDescribed2, IRanked<int>, IFootered, IDefaultable<string>, IToggleable
{
	/// <summary>
	/// Created on first access and then reused. It orders by SortKey ordinally ignoring case, then
	/// by Rank, then by Prefix with invariant culture ignoring case, each ascending.
	/// </summary>
	public static MultiKeyComparer<SelectItem> MultiSort => field ??= new MultiKeyComparer<SelectItem>(
	[
		((SelectItem left, SelectItem right) => string.Compare(left.SortKey, right.SortKey, StringComparison.OrdinalIgnoreCase), Direction.Ascending),
		((SelectItem left, SelectItem right) => left.Rank.CompareTo(right.Rank), Direction.Ascending),
		((SelectItem left, SelectItem right) => string.Compare(left.Prefix, right.Prefix, StringComparison.InvariantCultureIgnoreCase), Direction.Ascending)
	]);

	public static OrderedComparer<SelectItem> RankSort => field ??= new OrderedComparer<SelectItem>(
		(left, right) => left.Rank.CompareTo(right.Rank), Direction.Ascending);

	public SelectItem(string prefix, string text = null, object data = null, object argument = null, string sortKey = null, int rank = 0, ItemFlags flags = default)
	{
		Prefix = prefix;
		Text = text;
		Data = data;
		Argument = argument;
		SortKey = sortKey;
		Rank = rank;
		Flags = flags;
	}

	/// <summary>
	/// Prefix and Text come from the detail's Code and Text, and every other member is set as in
	/// the first constructor.
	/// </summary>
	public SelectItem(ErrorDetail detail, object data = null, object argument = null, string sortKey = null, int rank = 0, ItemFlags flags = default)
	{
		Prefix = detail.Code;
		Text = detail.Text;
		Data = data;
		Argument = argument;
		SortKey = sortKey;
		Rank = rank;
		Flags = flags;
	}

	[JsonPropertyName("")]
	public sealed override string Prefix
	{
		// Never returns null, because a null backing value reads as the empty string.
		get => prefix ?? "";
		set => prefix = value;
	}

	[JsonPropertyName("")]
	public object Data { get; init; }

	[JsonPropertyName("")]
	public int Rank { get; init; }

	[JsonPropertyName("")]
	public string SortKey { get; init; }

	[JsonPropertyName("")]
	public object Argument { get; set; }

	[JsonPropertyName("")]
	public ItemFlags Flags { get; init; }

	/// <summary>
	/// A clear Hidden bit means visible, and IToggleable.IsEnabled3 reports this same value.
	/// </summary>
	public bool IsVisible => (Flags & ItemFlags.Hidden) == 0;

	public bool IsChecked => (Flags & ItemFlags.Checked) != 0;

	bool IToggleable.IsEnabled3 => IsVisible;

	[JsonPropertyName("")]
	public ColorSpec Group { get; init; }

	public override string ToString() => Prefix;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ErrorDetail ToLegacyItem(SelectItem item) => new ErrorDetail(item.Prefix, item.Text);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static SelectItem FromLegacy(ErrorDetail detail) => new SelectItem(detail);
}

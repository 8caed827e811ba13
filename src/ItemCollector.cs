/*
 * Fills a UI list with display objects for the items of a SourceFilterBase and keeps a parallel
 * list of their values, so list indexes map to values and back. Populate sorts the items, adds
 * each non-null display object and records offset, the list index of the first entry added. The
 * lookup and removal methods translate between the two lists by that offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json.Serialization;

public partial class ItemCollector<T0> {
	private readonly SourceFilterBase<T0> source;
	/// <summary>
	/// Stays -1 until a Populate actually adds an entry.
	/// </summary>
	private int offset = -1;
	private List<T0> values;

	public static ItemCollector<T0> Create (IList list, SourceFilterBase<T0> source) {
		ItemCollector<T0> collector = new ItemCollector<T0> (source);
		collector.Populate (list, null);
		return collector;
	}

	public ItemCollector (SourceFilterBase<T0> source) {
		this.source = source;
	}

	public SourceFilterBase<T0> Source => source;

	[JsonPropertyName ("")]
	public Func<TypedSelectItem<T0>, object?>? Selector { get; set; }

	[JsonPropertyName ("")]
	public ISortable<TypedSelectItem<T0>>? Postprocessor { get; init; }

	[JsonPropertyName ("")]
	public SortFlags Mode { get; init; } = SortFlags.ByName;

	[JsonPropertyName ("")]
	public bool UseCache { get; init; } = true;

	/// <summary>Orders the items by the comparison <see cref="Mode"/> names; a mode without one leaves them as they are.</summary>
	private IEnumerable<TypedSelectItem<T0>> Sort (IEnumerable<TypedSelectItem<T0>> items) {
		Func<TypedSelectItem<T0>, TypedSelectItem<T0>, int>? comparison = ComparerFactory.GetComparer<T0> (Mode);
		return comparison == null ? items : System.Linq.Enumerable.Order (items, Comparer<TypedSelectItem<T0>>.Create ((x, y) => comparison (x, y)));
	}

	public void Populate (IList list, List<TypedSelectItem<T0>>? added = null) {
		StopwatchScope.TimedScope<string> scope = StopwatchScope.Start (Decoder2.Decode (""));
		try {
			IEnumerable<TypedSelectItem<T0>> items = Source.Enumerate ();
			// A Postprocessor's ordering wins. Sort by Mode is used when there is no Postprocessor
			// or when it returns null.
			items = Postprocessor?.SortBy (items) ?? Sort (items);

			int count = 0;
			int last = -1;
			values = new List<T0> ();

			foreach (TypedSelectItem<T0> item in items) {
				object? display = Selector == null ? item.Prefix : Selector (item);
				if (display == null) continue;

				// IList.Add returns -1 when the entry was not inserted, and such items get no
				// value slot.
				last = list.Add (display);
				if (last > -1) {
					count++;
					values.Add (item.Value3);
					added?.Add (item);
				}
			}

			// Assumes the added entries are contiguous. If the list held 3 entries and two were
			// added at 3 and 4, last is 4 and count is 2, so offset is 3.
			if (last > -1) offset = last - count + 1;
		} finally {
			scope.Complete ();
		}
	}

	public bool TryGetAt (int index, out T0 value, T0 fallback = default) {
		value = fallback;
		int position = index - offset;
		if (position < 0 || position >= values.Count) return false;
		value = values[position];
		return true;
	}

	public T0 GetAt (int index, T0 fallback = default) {
		int position = index - offset;
		if (position >= 0 && position < values.Count) return values[position];
		return fallback;
	}

	public int IndexOfItem (T0 item, int fallback = -1) {
		int position = values.IndexOf (item);
		if (position >= 0) return position + offset;
		return fallback;
	}
	public int GetIndex (T0 item, int fallback = -1) => IndexOfItem (item, fallback);
	public T0 GetValue (int index, T0 fallback = default) => GetAt (index, fallback);

	public void RemoveItems (IList list, IEnumerable<T0> items) {
		if (list == null || CoreHelpers.IsNullOrEmpty<T0> (items)) return;

		foreach (T0 item in items) {
			int index = IndexOfItem (item, -1);
			if (index >= 0) {
				// Removing at the same relative position in both lists keeps them aligned, since
				// later entries in each shift down together.
				values.RemoveAt (index - offset);
				list.RemoveAt (index);
			}
		}
	}
}

public class EnumItemCollector<T0> : ItemCollector<T0> where T0 : struct, Enum {
	public EnumItemCollector (EnumSource<T0> source) : base (source) { }
}

/*
 * Maps a SortFlags choice to a comparison delegate over TypedSelectItem values. It also caches a
 * one-time check of the running process path and converts logging levels to dialog kinds.
 */
using System;
using Microsoft.Extensions.Logging;

public static class ComparerFactory
{
	public static Func<TypedSelectItem<T>, TypedSelectItem<T>, int> GetComparer<T>(SortFlags flags, bool ascending = true, Func<TypedSelectItem<T>, TypedSelectItem<T>, int> custom = null)
	{
		// Only Pinned honours ascending, and every other built-in comparer ignores it. Custom
		// passes the caller's delegate through even when it is null, and any unlisted flag value
		// yields null.
		switch (flags)
		{
			case SortFlags.Pinned:
				return ascending ? TypedSelectItem<T>.CompareFlagged : TypedSelectItem<T>.CompareFlaggedReverse;
			case SortFlags.Value:
				return TypedSelectItem<T>.CompareValues;
			case SortFlags.Name:
				return TypedSelectItem<T>.CompareByName;
			case SortFlags.Rank:
				return TypedSelectItem<T>.CompareByRank;
			case SortFlags.SortKey:
				return TypedSelectItem<T>.CompareBySortKey;
			case SortFlags.Custom:
				return custom;
			default:
				return null;
		}
	}

	/// <summary>
	/// Null until IsProcessPathMatch first runs, then holds its result so the process path is read
	/// only once.
	/// </summary>
	private static bool? __IsProcessPathMatch;

	public static bool IsProcessPathMatch
	{
		get
		{
			if (__IsProcessPathMatch is bool cached)
			{
				return cached;
			}

			var path = Environment.ProcessPath;
			// A null ProcessPath counts as no match.
			var result = path is not null && StringHelpers.ContainsAnyIgnoreCase(path, ["", ""]);
			__IsProcessPathMatch = result;
			return result;
		}
	}

	public static DialogKind ToLogSeverity(LogLevel level)
	{
		// Warning maps to Warning and Error or Critical to Error. Every other level, such as
		// Trace, Debug, Information or None, maps to Information.
		return level switch
		{
			LogLevel.Warning => DialogKind.Warning,
			LogLevel.Error or LogLevel.Critical => DialogKind.Error,
			_ => DialogKind.Information
		};
	}
}

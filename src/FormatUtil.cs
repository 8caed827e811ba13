using System;
using System.Globalization;

/// <summary>
///     Provides null-tolerant formatting helpers.
/// </summary>
public static class FormatUtil {
	public static string FormatArgs(string format, object[] args) {
		if (format != null) {
			return string.Format(format, args);
		}

		return null;
	}

	public static string FormatWithProvider<T>(string format, IFormatProvider provider, T arg) {
		if (format != null) {
			return string.Format(provider, format, (object)arg);
		}

		return null;
	}

	public static string FormatInvariant(string format, object[] args) {
		if (format != null) {
			return string.Format(CultureInfo.InvariantCulture, format, args);
		}

		return null;
	}

	/// <summary>
	///     Formats a count, followed by the noun in plural unless the count is one or minus one.
	/// </summary>
	public static string Pluralize(int count, string noun = null, string separator = " ", string format = null, IFormatProvider provider = null) {
		if (noun == null) {
			return count.ToString(format, provider);
		}

		bool single = count == -1 || count == 1;
		return count.ToString(format, provider) + separator + noun + (single ? "" : "s");
	}

	/// <summary>
	/// Writes the components of a tuple value joined by <paramref name="separator"/>, each formatted with
	/// <paramref name="formatter"/> (or its own formatting) and followed by <paramref name="suffix"/>, with the
	/// component names in front when <paramref name="withNames"/> is set and the type has names.
	/// </summary>
	public static string FormatTuple<TSelf, T>(TSelf value, Func<T, string, IFormatProvider, string> formatter, Permissions options, string separator, string suffix,
		string format, IFormatProvider provider, bool withNames, string open, string close, char nameSeparator) where TSelf : INamedTuple<TSelf, T> {
		string[] names = withNames ? TSelf.Names : null;
		var parts = new string[value.Length];
		for (int i = 0; i < parts.Length; i++) {
			string text = FormatCache<TSelf, T>.Instance.FormatValue((T)value[i], formatter, format, suffix, provider);
			parts[i] = names != null && i < names.Length ? names[i] + (nameSeparator == default ? ' ' : nameSeparator) + text : text;
		}
		return open + string.Join(separator, parts) + close;
	}

	[Serializable]
	private sealed class FormatCache<TSelf, T> where TSelf : INamedTuple<TSelf, T> {
		public static Func<T, Func<T, string, IFormatProvider, string>, string, string, IFormatProvider, string> Formatter;

		public static readonly FormatCache<TSelf, T> Instance = new FormatCache<TSelf, T>();

		public FormatCache() {
		}

		internal string FormatValue(T value, Func<T, string, IFormatProvider, string> formatter, string format, string suffix, IFormatProvider provider) {
			string text = formatter != null ? formatter(value, format, provider) : null;
			if (text == null) {
				text = value?.ToString();
			}

			return StringHelpers.JoinNonEmpty(text, suffix, "") ?? "";
		}
	}
}

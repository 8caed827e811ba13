/*
 * Message with a severity level, an icon category, a hint, a detail and an optional formatter. Its
 * Text getter adds the formatter's output for each single flag set in Category to the stored text.
 * The three constructors accept the same fields in different parameter orders.
 */
using System;
using System.Linq;
using System.Text.Json.Serialization;

public partial class ValidationMessage : Message2
{
	public ValidationMessage() { }

	public ValidationMessage(string text, string prefix = null, DialogKind level = DialogKind.Information, DialogIcon category = DialogIcon.Information, Func<DialogIcon, string> formatter = null)
	{
		Text = text;
		Prefix = prefix;
		Level = level;
		Category = category;
		Formatter = formatter;
	}

	public ValidationMessage(string text, string prefix, DialogIcon category, DialogKind level = DialogKind.Information, Func<DialogIcon, string> formatter = null)
	{
		Text = text;
		Prefix = prefix;
		Level = level;
		Category = category;
		Formatter = formatter;
	}

	public ValidationMessage(string text, DialogKind level, DialogIcon category = DialogIcon.Information, string prefix = null, Func<DialogIcon, string> formatter = null)
	{
		Text = text;
		Prefix = prefix;
		Category = category;
		Level = level;
		Formatter = formatter;
	}

	public sealed override string Text
	{
		// The suffix is rebuilt on every read from Formatter and Category, so changing either
		// changes Text, while the setter stores only the raw text. For example, with two
		// single-bit flags in Category whose formatter texts are a and b, the pieces are joined as
		// "a; b". Zero and combined flag values are skipped, and so are pieces without text.
		get => StringHelpers.JoinWithSeparator(text ?? "", StringHelpers.AppendOrDefault(FormatDetails("; "), ")", ""), "", false);
		set => text = value;
	}

	[JsonPropertyName("")]
	public DialogIcon Category { get; set; } = DialogIcon.Information;

	[JsonPropertyName("")]
	public DialogKind Level { get; set; } = DialogKind.Information;

	[JsonPropertyName("")]
	public string Hint { get; set; }

	[JsonPropertyName("")]
	public string Detail { get; set; }

	[JsonPropertyName("")]
	public Func<DialogIcon, string> Formatter { get; set; }

	/// <summary>The formatter's text for each button of <see cref="Category"/>, joined with the separator.</summary>
	private string FormatDetails(string separator)
		=> Formatter is null ? "" : string.Join(separator, Enum.GetValues<DialogIcon>().Distinct().Where(b => System.Numerics.BitOperations.IsPow2((int)b) && Category.HasFlag(b)).Select(Formatter).Where(StringHelpers.HasText));

	public static ValidationMessage Create(string text)
	{
		// Only Text is set, so Level and Category keep their Information defaults and Formatter
		// stays null.
		return new ValidationMessage { Text = text };
	}
}

using System;

public static class RecordFactory
{
	/// <summary>
	/// Formats a <see cref="FilePath"/> from <paramref name="pattern"/> and a new <see cref="LogEntry"/>.
	/// </summary>
	public static FilePath CreateRecord(string pattern, string level, string message, DateTime time, int id, string name)
	{
		var template = new Template(StringHelpers.FirstNonEmpty(pattern, ""));
		var entry = new LogEntry(level, message, time, id, name);
		return template.FormatWith(entry, "");
	}

	/// <summary>
	/// Formats a <see cref="FilePath"/> from <paramref name="template"/> and a new <see cref="LogEntry"/>.
	/// </summary>
	public static FilePath CreateRecordFrom(Template template, string level, string message, DateTime time, int id, string name)
	{
		var source = CoreHelpers.ChooseIfEmpty(template, Template.FromString(""));
		var entry = new LogEntry(level, message, time, id, name);
		return source.FormatWith(entry, "");
	}
}

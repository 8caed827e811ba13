/*
 * Value pair of a DialogOutcome level and a message. It has two constructor orders, small factory
 * helpers, deconstruction, and value equality over both fields.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

public struct Notice
{
	public Notice(DialogOutcome level = default, string message = null)
	{
		Level = level;
		Message = message;
	}

	/// <summary>
	/// Sets the same two fields as the first constructor, but lets the message come first
	/// positionally.
	/// </summary>
	public Notice(string message, DialogOutcome level = default)
	{
		Message = message;
		Level = level;
	}

	[JsonPropertyName("")]
	public string Message { get; init; }

	[JsonPropertyName("")]
	public DialogOutcome Level { get; init; }

	public override string ToString() => $"{Level} ({Message})";

	public static DialogOutcome GetLevel(Notice notice) => notice.Level;

	/// <summary>
	/// Level keeps its default value.
	/// </summary>
	public static Notice FromMessage(string message) => new Notice(default(DialogOutcome), message);

	public static Notice FromLevel(DialogOutcome level) => new Notice(level);

	public void Deconstruct(out DialogOutcome level, out string message)
	{
		level = Level;
		message = Message;
	}

	public static bool NotEquals(Notice left, Notice right) => !AreEqual(left, right);

	public static bool AreEqual(Notice left, Notice right) => left.Equals(right);

	public override int GetHashCode()
	{
		// The hash mixes Message and Level so that it agrees with Equals, and a null Message
		// hashes through the default comparer without throwing.
		return EqualityComparer<string>.Default.GetHashCode(Message) * -1521134295 + EqualityComparer<DialogOutcome>.Default.GetHashCode(Level);
	}

	/// <summary>
	/// Only a boxed Notice can be equal, so any other object, including null, gives false.
	/// </summary>
	public override bool Equals(object obj) => obj is Notice other && Equals(other);

	public bool Equals(Notice other)
	{
		// Message compares ordinally and case-sensitively, and two null messages count as equal.
		return EqualityComparer<string>.Default.Equals(Message, other.Message) && EqualityComparer<DialogOutcome>.Default.Equals(Level, other.Level);
	}
}

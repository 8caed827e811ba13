/*
 * Command wrapping a StringList payload with an optional callback and a limit. Cursor is not
 * stored separately but reads and writes the payload's Position. Execute runs the callback, when
 * there is one, and always reports true.
 */
using System;
using System.Text.Json.Serialization;

public class StringListTask : CommandBase
{
	private readonly Action<StringList> __OnExecute;

	public StringListTask(StringList payload, Action<StringList> onExecute = null, int limit = int.MaxValue)
	{
		Payload = payload;
		__OnExecute = onExecute;
		Limit = limit;
	}

	[JsonPropertyName("")]
	public StringList Payload { get; init; }

	[JsonPropertyName("")]
	public int Limit { get; init; }

	[JsonPropertyName("")]
	public int Cursor
	{
		get => Payload.Position;
		set => Payload.Position = value;
	}

	public virtual bool Execute()
	{
		__OnExecute?.Invoke(Payload);
		return true;
	}
}

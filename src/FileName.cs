/// <summary>The name of one entry, as a part of a path.</summary>
public readonly struct FileName
{
	public FileName(StringSegment body)
	{
		Body = body;
	}

	public StringSegment Body { get; }

	/// <summary>Whether the name is a single plain segment (no separator, no drive), so that it can be put after a path.</summary>
	public bool IsAbsolute => !Body.IsEmpty && Body.ToString().IndexOfAny(['/', '\\', ':']) < 0;

	public static FileName Empty() => default;

	public static FileName FromPath(StringSegment body) => new(body);

	public static bool NamesEqual(string left, string right) => string.Equals(left, right, FilePath.DefaultStringComparison);

	public override string ToString() => Body.ToString();
}

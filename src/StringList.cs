/*
 * List of strings paired with an integer position. It implements IList<string> by passing every
 * member through to an inner List. A nested JSON converter reads and writes that pair as an object
 * with Index and List properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

public class StringList : IList<string>
{
	public StringList() { }

	public StringList(string[] value)
	{
		Items = SpanUtilities.ToList<string>(value);
	}

	public StringList(int index, string[] value)
	{
		Position = index;
		Items = SpanUtilities.ToList<string>(value);
	}

	[JsonInclude]
	[JsonPropertyName("Index")]
	public int Position { get; set; }

	/// <summary>
	/// 数据列表
	/// </summary>
	[JsonPropertyName("List")]
	public List<string> Items
	{
		// The list is created on first read, so Items and the members that use it never see null.
		// Assigning null only makes the next read create a fresh empty list.
		get => field ??= [];
		set;
	}

	/// <summary>
	/// Replaces the contents in place rather than swapping the list, so code holding the Items
	/// reference sees the change. A null or empty array just clears the list.
	/// </summary>
	public void SetItems(string[] value)
	{
		Items.Clear();

		if (value is not null and { Length: > 0 })
		{
			Items.AddRange(value);
		}
	}

	public string this[int index]
	{
		get => Items[index];
		set => Items[index] = value;
	}

	[JsonIgnore]
	public int Count => Items.Count;

	[JsonIgnore]
	public bool IsReadOnly => false;

	public void Add(string item) => Items.Add(item);

	public void Clear() => Items.Clear();

	public bool Contains(string item) => Items.Contains(item);

	public void CopyTo(string[] array, int arrayIndex) => Items.CopyTo(array, arrayIndex);

	public IEnumerator<string> GetEnumerator() => Items.GetEnumerator();

	public int IndexOf(string item) => Items.IndexOf(item);

	public void Insert(int index, string item) => Items.Insert(index, item);

	public bool Remove(string item) => Items.Remove(item);

	public void RemoveAt(int index) => Items.RemoveAt(index);

	IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();

	private class StringListConverter : JsonConverter<StringList>
	{
		public override StringList Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
		{
			var result = new StringList();
			// The reader starts on the object's StartObject, and each pass expects a property
			// name. The loop ends at EndObject or at any other token.
			while (reader.Read() && reader.TokenType is JsonTokenType.PropertyName)
			{
				if (reader.ValueTextEquals("Index"))
				{
					reader.Read();
					// A non-integer Index stops reading and returns what has been built so far.
					if (!reader.TryGetInt32(out var number)) break;
					result.Position = number;
				}
				else if (reader.ValueTextEquals("List"))
				{
					reader.Read();
					if (reader.TokenType is not JsonTokenType.StartArray) break;
					// Collects strings until the first non-string token, normally EndArray. A
					// number or JSON null inside the array ends the list, and the whole read,
					// because the next token is then not a property name.
					while (reader.Read() && reader.TokenType is JsonTokenType.String)
					{
						var item = reader.GetString();
						if (item is not null) result.Add(item);
					}
				}
				else break;
			}
			return result;
		}
		public override void Write(Utf8JsonWriter writer, StringList value, JsonSerializerOptions options)
		{
			writer.WriteStartObject();
			// Index is always written, even when it is zero, and the list goes through
			// JsonWriters.TryWrite.
			writer.WriteNumber("Index", value.Position);
			JsonWriters.TryWrite(writer, "List", value.Items);
			writer.WriteEndObject();
		}
	}
}

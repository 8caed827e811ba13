/*
 * Converts a pair to a two-element JSON array, writing the first and then the second item, each
 * serialized as its own type.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
public sealed partial class PairJsonConverter<T,TFirst,TSecond>:JsonConverter<T> where T:IItemPair<T,TFirst,TSecond>{public override void Write(Utf8JsonWriter writer,T value,JsonSerializerOptions options){writer.WriteStartArray();JsonSerializer.Serialize<TFirst>(writer,value.SerializableItem1,options);JsonSerializer.Serialize<TSecond>(writer,value.SerializableItem2,options);writer.WriteEndArray();}
/// <summary>
/// Deserialize leaves the reader on an item's last token, so each Read moves to the next token.
/// Input that is not an array, or an array such as [1,"a",2] with a third element, throws
/// JsonException. Otherwise T.Create builds the result.
/// </summary>
public override T Read(ref Utf8JsonReader reader,Type typeToConvert,JsonSerializerOptions options){if(reader.TokenType!=JsonTokenType.StartArray){throw new JsonException();}reader.Read();var item1=JsonSerializer.Deserialize<TFirst>(ref reader,options);reader.Read();var item2=JsonSerializer.Deserialize<TSecond>(ref reader,options);reader.Read();if(reader.TokenType!=JsonTokenType.EndArray){throw new JsonException();}return T.Create(item1,item2);}}

using System.Text.Json;
using System.Text.Json.Serialization;
public sealed partial class PairJsonConverter<T,TFirst,TSecond>:JsonConverter<T> where T:IItemPair<T,TFirst,TSecond>{public override void Write(Utf8JsonWriter writer,T value,JsonSerializerOptions options){writer.WriteStartArray();JsonSerializer.Serialize<TFirst>(writer,value.SerializableItem1,options);JsonSerializer.Serialize<TSecond>(writer,value.SerializableItem2,options);writer.WriteEndArray();}}

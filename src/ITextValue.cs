/*
 * Supplies default text writing for parsable values, which the JSON converter writes as a string
 * or null.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
/// <summary>
/// WriteTo returns whatever AppendIfNotEmpty reports for ToString. IsTypeOf matches only the exact
/// type T.
/// </summary>
public interface ITextValue<T>:IParsable<T>,IStringBuilderVisitor where T:ITextValue<T>{public static virtual bool IsTypeOf(Type type)=>typeof(T)==type;bool IStringBuilderVisitor.WriteTo(StringBuilder builder)=>StringHelpers.AppendIfNotEmpty(builder,ToString());}
public sealed partial class TextValueJsonConverter<T>:JsonConverter<T>where T:ITextValue<T>{public override void Write(Utf8JsonWriter writer,T value,JsonSerializerOptions options){var builder=new StringBuilder();if(value.WriteTo(builder)){writer.WriteStringValue(builder.ToString());}else{writer.WriteNullValue();}}}

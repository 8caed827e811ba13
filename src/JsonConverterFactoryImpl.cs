using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
public sealed class JsonConverterFactoryImpl:JsonConverterFactory { private static readonly Dictionary<Type,JsonConverter?>converters=new Dictionary<Type,JsonConverter?>();private static readonly Type pairInterfaceType=typeof(IItemPair<,,>),pairConverterType=typeof(PairJsonConverter<,,>);private static JsonConverter? FindConverter(Type type){if(converters.TryGetValue(type,out var converter)){return converter;}try{var pairInterface=type.GetInterfaces().FirstOrDefault(candidate=>candidate?.IsGenericType==true&&candidate.Name==pairInterfaceType.Name&&candidate.GetGenericTypeDefinition()==pairInterfaceType);if(pairInterface!=null){converter=Activator.CreateInstance(pairConverterType.MakeGenericType(pairInterface.GetGenericArguments()),BindingFlags.Public|BindingFlags.Instance,null,Array.Empty<object>(),null)as JsonConverter;}}catch{}return converters[type]=converter;}public override bool CanConvert(Type typeToConvert)=>typeToConvert.IsGenericType&&FindConverter(typeToConvert)!=null;public override JsonConverter? CreateConverter(Type typeToConvert,JsonSerializerOptions options){if(converters.TryGetValue(typeToConvert,out var converter)){return converter;}return FindConverter(typeToConvert);} }

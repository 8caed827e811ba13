/*
 * Base for JSON settings that reads serializer options from the app-wide serialization settings
 * and type metadata from AppJsonContext.Default; it turns on change tracking only while
 * TrackChanges is set.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

public abstract class JsonSettingsBase : DataEntity, IDeserializationHooks, IEditable, IUndoable, IJsonOnDeserialized, IJsonOnDeserializing
{
  /// <summary>
  /// The options are read through AppSettings4.Instance on every access, not stored here.
  /// </summary>
  public static JsonSerializerOptions SerializerOptions => AppSettings4.Instance.Serialization.SerializerOptions;

  protected override IJsonTypeInfoResolver TypeInfoResolver => AppJsonContext.Default;

  protected override JsonSerializerOptions JsonOptions => SerializerOptions;

  protected override CapabilityFlags Capabilities => AppSettings4.Instance.Serialization.TrackChanges ? CapabilityFlags.Tracking : CapabilityFlags.None;
}

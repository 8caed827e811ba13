/*
 * Settings that keep four typed value maps with ordinal keys, plus a map of name lists, and
 * serialize them to JSON. Each typed map has a public property that the serializer ignores and
 * that creates the map on first read. Beside it sits a protected nullable store that carries the
 * JSON name, so a section missing from the file stays null until code first reads it.
 * TryDeserialize writes this instance to a path and returns false instead of throwing. ApplyRules
 * deletes one file and can also empty a directory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

public abstract class CollectionSettingsBase : JsonSettingsBase, ISettingsMarker
{
  [JsonPropertyName("Names")]
  public OrdinalInstanceDictionary<List<string>> Names
  {
    // The getter recreates the dictionary whenever the field is null, so a null assigned by the
    // setter or by JSON never reaches a reader.
    get => field ??= new OrdinalInstanceDictionary<List<string>>();
    set => field = value;
  }

  [JsonIgnore]
  public OrdinalDictionary<string> StringValues
  {
    // The first read creates the store, so from then on it is serialized as an empty object rather
    // than left out or written as null.
    get => StringValuesStore ??= new OrdinalDictionary<string>();
    set => StringValuesStore = value;
  }

  [JsonPropertyName("StringValues")]
  [JsonInclude]
  protected internal OrdinalDictionary<string>? StringValuesStore { get; set; }

  [JsonIgnore]
  public OrdinalDictionary<bool> FlagValues
  {
    get => FlagValuesStore ??= new OrdinalDictionary<bool>();
    set => FlagValuesStore = value;
  }

  [JsonPropertyName("FlagValues")]
  [JsonInclude]
  protected internal OrdinalDictionary<bool>? FlagValuesStore { get; set; }

  [JsonIgnore]
  public OrdinalDictionary<int> IntValues
  {
    get => IntValuesStore ??= new OrdinalDictionary<int>();
    set => IntValuesStore = value;
  }

  [JsonPropertyName("IntValues")]
  [JsonInclude]
  protected internal OrdinalDictionary<int>? IntValuesStore { get; set; }

  [JsonIgnore]
  public OrdinalDictionary<double> DoubleValues
  {
    get => DoubleValuesStore ??= new OrdinalDictionary<double>();
    set => DoubleValuesStore = value;
  }

  [JsonPropertyName("DoubleValues")]
  [JsonInclude]
  protected internal OrdinalDictionary<double>? DoubleValuesStore { get; set; }

  //----------------------------------------------------------------

  public abstract bool HasStoredData();

  protected bool TryDeserialize(AppPath? path)
  {
    // A null path fails at once, before any serializer or file work.
    if (path == null)
      return false;
    try
    {
      // Passing the type info as the Right case selects metadata-based serialization rather than
      // options-based serialization.
      JsonHelper.SerializeToFile(this, path, Either<JsonSerializerOptions, JsonTypeInfo>.Right(TypeInfo), true, true);
    }
    catch
    {
      // Any exception becomes false, so callers see only success or failure.
      return false;
    }
    return true;
  }

  protected static bool ApplyRules(AppPath file, DirectoryEntry? directory)
  {
    // The file is deleted first, and only this result is returned; the directory cleanup below
    // does not change it.
    bool deleted = file.DeleteFile(LayoutFlags.Quiet);
    if (directory != null)
    {
      IEnumerable<DirectoryEntry> subdirectories = directory.Subdirectories;
      string keepName = AppLogger.Current.Options.Configuration.FolderName;
      // Files whose name matches the configured folder name are kept, while every subdirectory is
      // removed recursively.
      IEnumerable<AppPath> files = directory.Files.Where(entry => !FileName.NamesEqual(((PathEntryBase)entry).EntryName, keepName));
      EnumerableActions.ForEachItem(subdirectories, entry => entry.DeleteDirectory(LayoutFlags.Quiet | LayoutFlags.Recursive));
      EnumerableActions.ForEachItem(files, entry => entry.DeleteFile(LayoutFlags.Quiet));
    }
    return deleted;
  }
}

/*
 * Builds one application settings object from up to four JSON files: an app-level file plus
 * separate user, roaming and machine sections, each read from its own path or created fresh when
 * skipped or unreadable. LoadAll reads storage flags from the command line and the logger's active
 * state, deserializes each enabled section in a fixed order, attaches it to the app object, runs
 * callbacks and load hooks, then publishes the result as Instance. The static pendingFlags,
 * activeFlags and flagsHandler fields are shared across calls, so SetFlags behaves differently
 * before and after LoadAll has completed. The user section also pushes its folder values into the
 * logger.
 */
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

public partial class AppSettings5:CollectionSettingsBase,IInitializable2,IDeserializationHooks,IEditable,IUndoable,IJsonOnDeserialized,IJsonOnDeserializing,ISettingsMarker,IJsonTypedObject,IJsonOnSerializing,IJsonOnSerialized {
/// <summary>
/// Recomputed on every access: the folder mapped for the configured Location, or WorkFolder when
/// the mapping returns null, joined with the configured name plus a suffix.
/// </summary>
public static  AppPath DataPath=>AppPath.FromLocatorValue(FilePath.JoinString(((PathEntryBase)(FolderMapping.GetFolderPath(AppLogger.Current.Options.Serialization.Location,null)??AppLogger.Current.WorkFolder)).PathValue,$"{AppLogger.Current.Options.Serialization.Name}{Decoder2.Decode("")}"));
public AppSettings5(){
this.version=AppLogger.Current.AssemblyVersion;
}
/// <summary>
/// Sections passed in are not read from files, so each load hook gets false; OnDefaultLoaded is not
/// called here.
/// </summary>
protected AppSettings5(UserSettings userSettings, RoamingSettings roamingSettings, MachineSettings machineSettings){
version=AppLogger.Current.AssemblyVersion;
user=userSettings;
roaming=roamingSettings;
machine=machineSettings;
OnUserLoaded(false);
OnRoamingLoaded(false);
OnMachineLoaded(false);
}
protected virtual void OnDefaultLoaded(bool loaded){
}
public virtual UserSettings User=>user;
protected virtual void OnUserLoaded(bool loaded){
}
public virtual RoamingSettings Roaming=>roaming;
protected virtual void OnRoamingLoaded(bool loaded){
}
public virtual MachineSettings Machine=>machine;
protected virtual void OnMachineLoaded(bool loaded){
}
[JsonPropertyName("")]
public System.Version Version{get=>version;set=>version=value;}
/// <summary>
/// Stamps the running assembly version before writing, so a saved file records the version that
/// wrote it.
/// </summary>
protected override void OnSerializationStarted(){
Version=AppLogger.Current.AssemblyVersion;
base.OnSerializationStarted();
}
public static AppSettings5 Instance{get=>instance;private set=>instance=value;}
/// <summary>
/// Computed once and then cached. Bit 8 is set while the logger is active and is ORed with a
/// location parsed from a quoted command-line option; an absent or unparsable option adds 0, so an
/// active logger with no option gives 8.
/// </summary>
public static StorageLocation ActiveFlags{get=>activeFlags??=(StorageLocation)((AppLogger.Current.IsActive?8:0)|(OptionMatcher.TryGetQuotedOptionValue(PlatformInfo.CommandLine,Decoder2.Decode(""),out var optionValue,new string[]{Decoder2.Decode(""),Decoder2.Decode(""),""})?(int)EnumHelpers.ParseOrDefault<StorageLocation>(optionValue,StorageLocation.None,true,NumberStyles.None,null):0));}
public static T0 LoadAll<T0, T1, T2, T3>(bool readFlags=true,Action<T0,bool>onDefault=null,Action<T1,bool>onUser=null,Action<T2,bool>onRoaming=null,Action<T3,bool>onMachine=null)where T0:AppSettings5,IInitializable2,new()where T1:UserSettings,IInitializable2,new()where T2:RoamingSettings,IInitializable2,new()where T3:MachineSettings,IInitializable2,new(){
var scope=AppLogger.EnterLogScope(Decoder2.Decode(""),Decoder2.Decode(""),null,null,true,null,null);
try {
// With readFlags false, every location stays enabled and all four files are tried.
var locations=StorageLocation.All;
var flags=pendingFlags.GetValueOrDefault();
if(readFlags){
ReadFlags(out flags);
var active=ActiveFlags;
// Any location named in the parsed or active flags is cleared, so its file is skipped and a fresh
// instance is used; for example, a User flag leaves the user file unread.
locations=~(flags|active);
if(EnumHelpers.HasAnyFlag<StorageLocation>(flags,StorageLocation.ResettableSettings)){
ApplyFlags<T0,T1,T2,T3>(flags);
}
}
var defaultLoaded=false;
// A new T0 is created when the location is disabled or deserialization fails; defaultLoaded is
// true only after a successful read. The user, roaming and machine sections below follow the same
// pattern.
var settings=!EnumHelpers.HasFlag<StorageLocation>(locations,AppLogger.Current.Options.Serialization.Location)||!(defaultLoaded=JsonHelper.DeserializeFromFile<T0>(DataPath,out var storedSettings,Either<JsonSerializerOptions,JsonTypeInfo<T0>>.Left(JsonSettingsBase.SerializerOptions)))?Activator.CreateInstance<T0>():storedSettings;
onDefault?.Invoke(settings,defaultLoaded);
var userLoaded=false;
var current=(AppSettings5)settings;
var userSettings=!EnumHelpers.HasFlag<StorageLocation>(locations,StorageLocation.User)||!(userLoaded=JsonHelper.DeserializeFromFile<T1>(UserSettings.UserPath,out var storedUser,Either<JsonSerializerOptions,JsonTypeInfo<T1>>.Left(JsonSettingsBase.SerializerOptions)))?Activator.CreateInstance<T1>():storedUser;
current.user=userSettings;
onUser?.Invoke(userSettings,userLoaded);
// Each section is attached before its callback and hook run, so both see it through current.
current.OnUserLoaded(userLoaded);
var roamingLoaded=false;
var roamingSettings=!EnumHelpers.HasFlag<StorageLocation>(locations,StorageLocation.Roaming)||!(roamingLoaded=JsonHelper.DeserializeFromFile<T2>(RoamingSettings.RoamingPath,out var storedRoaming,Either<JsonSerializerOptions,JsonTypeInfo<T2>>.Left(JsonSettingsBase.SerializerOptions)))?Activator.CreateInstance<T2>():storedRoaming;
current.roaming=roamingSettings;
onRoaming?.Invoke(roamingSettings,roamingLoaded);
current.OnRoamingLoaded(roamingLoaded);
var machineLoaded=false;
var machineSettings=!EnumHelpers.HasFlag<StorageLocation>(locations,StorageLocation.Machine)||!(machineLoaded=JsonHelper.DeserializeFromFile<T3>(MachineSettings.MachinePath,out var storedMachine,Either<JsonSerializerOptions,JsonTypeInfo<T3>>.Left(JsonSettingsBase.SerializerOptions)))?Activator.CreateInstance<T3>():storedMachine;
current.machine=machineSettings;
onMachine?.Invoke(machineSettings,machineLoaded);
current.OnMachineLoaded(machineLoaded);
// Runs last, after every section is attached, even though the app-level file was read first.
current.OnDefaultLoaded(defaultLoaded);
// Later SetFlags calls go to ApplyFlags with the type arguments of this call.
flagsHandler=ApplyFlags<T0,T1,T2,T3>;
// Instance is published only when every step succeeds; if one throws, the previous Instance stays
// and the log scope is still disposed.
Instance=current;
return settings;
}
finally {
scope.Dispose();
}
}
/// <summary>
/// Uses non-short-circuit &amp;, so all four stored-data checks run even after one fails.
/// </summary>
public bool IsValid2()=>HasStoredData()&User.HasStoredData()&Roaming.HasStoredData()&Machine.HasStoredData();
public override bool HasStoredData()=>TryDeserialize(DataPath);
/// <summary>
/// The first call parses the command line and caches the result in pendingFlags; later calls return
/// that cached value or one stored by SetFlags. Returns true when any flag is set.
/// </summary>
public static bool ReadFlags(out StorageLocation flags){
if(pendingFlags!=null){
flags=pendingFlags.Value;
return flags!=(StorageLocation)0;
}
flags=(pendingFlags=(OptionMatcher.TryGetQuotedOptionValue(PlatformInfo.CommandLine,Decoder2.Decode(""),out var optionValue,new string[]{Decoder2.Decode(""),Decoder2.Decode(""),""})?EnumHelpers.ParseOrDefault<StorageLocation>(optionValue,StorageLocation.None,true,NumberStyles.None,null):StorageLocation.None)).Value;
return flags!=(StorageLocation)0;
}
public static void SetFlags(StorageLocation flags){
// Until LoadAll has both registered a handler and set Instance, flags are only stored for the next
// ReadFlags; after that they are applied at once.
if(flagsHandler==null||Instance==null){
pendingFlags=flags;
}
else {
flagsHandler(flags);
}
}
public static void Persist(){
// Passes no folder, unlike the Ensure methods, which pass their section's folder.
CollectionSettingsBase.ApplyRules(DataPath,null);
}
}
public partial class MachineSettings:CollectionSettingsBase,IInitializable2,IDeserializationHooks,IEditable,IUndoable,IJsonOnDeserialized,IJsonOnDeserializing,ISettingsMarker {
/// <summary>
/// The machine file name is the configured name followed by two dot-separated parts; the roaming
/// and user paths have the same shape in their own folders.
/// </summary>
public static AppPath MachinePath=>AppPath.FromLocatorValue(FilePath.JoinString(((PathEntryBase)AppLogger.Current.MachineFolder).PathValue,$"{AppLogger.Current.Options.Serialization.Name}.{Decoder2.Decode("")}.{Decoder2.Decode("")}"));
public override bool HasStoredData()=>TryDeserialize(MachinePath);
public static void EnsureMachineStore(){
CollectionSettingsBase.ApplyRules(MachinePath,AppLogger.Current.MachineFolder);
}
}
public partial class RoamingSettings:CollectionSettingsBase,IInitializable2,IDeserializationHooks,IEditable,IUndoable,IJsonOnDeserialized,IJsonOnDeserializing,ISettingsMarker {
public static AppPath RoamingPath=>AppPath.FromLocatorValue(FilePath.JoinString(((PathEntryBase)AppLogger.Current.RoamingFolder).PathValue,$"{AppLogger.Current.Options.Serialization.Name}.{Decoder2.Decode("")}.{Decoder2.Decode("")}"));
public override bool HasStoredData()=>TryDeserialize(RoamingPath);
public static void EnsureRoamingStore(){
CollectionSettingsBase.ApplyRules(RoamingPath,AppLogger.Current.RoamingFolder);
}
[JsonPropertyName("")]
public CultureDateSettings Profile{get=>profile;set=>profile=value;}
[JsonPropertyName("")]
public TutorProgress Display{get=>display;set=>display=value;}
[JsonPropertyName("")]
public CultureFormatSettings Options{get=>options;set=>options=value;}
/// <summary>
/// Nested objects are created up front so they are non-null even when the file lacks those
/// properties.
/// </summary>
public RoamingSettings(){
profile=new CultureDateSettings();
display=new TutorProgress();
options=new CultureFormatSettings();
}
}
public partial class UserSettings:CollectionSettingsBase,IInitializable2,IDeserializationHooks,IEditable,IUndoable,IJsonOnDeserialized,IJsonOnDeserializing,ISettingsMarker {
public static AppPath UserPath=>AppPath.FromLocatorValue(FilePath.JoinString(((PathEntryBase)AppLogger.Current.UserFolder).PathValue,$"{AppLogger.Current.Options.Serialization.Name}.{Decoder2.Decode("")}.{Decoder2.Decode("")}"));
public override bool HasStoredData()=>TryDeserialize(UserPath);
public static void EnsureUserStore(){
CollectionSettingsBase.ApplyRules(UserPath,AppLogger.Current.UserFolder);
}
[JsonPropertyName("")]
public int Revision{get=>revision;set=>revision=value;}
[JsonPropertyName("")]
public UnixTimestamp Theme{get=>theme;set=>theme=value;}
[JsonPropertyName("")]
public UnixTimestamp FontStyle{get=>fontStyle;set=>fontStyle=value;}
[JsonPropertyName("")]
public DirectoryEntry DocumentsFolder{get=>documentsFolder;set{
documentsFolder=value;
// Outside deserialization the logger's TempFolder always follows this value; while loading, a
// non-empty TempFolderOverride takes precedence over the stored folder.
if(!IsDeserializing||StringHelpers.IsNullOrEmptyText(AppLogger.Current.TempFolderOverride)){
AppLogger.Current.TempFolder=value;
}
}
}
[JsonPropertyName("")]
public DirectoryEntry PrimaryFolder{get=>primaryFolder;set{
primaryFolder=value;
// Same rule as DocumentsFolder, with LogDirectoryOverride guarding LogDirectory.
if(!IsDeserializing||StringHelpers.IsNullOrEmptyText(AppLogger.Current.LogDirectoryOverride)){
AppLogger.Current.LogDirectory=value;
}
}
}
[JsonPropertyName("")]
public DefaultLogLevels Filters{get=>filters;set=>filters=value;}
[JsonPropertyName("")]
public OrdinalInstanceDictionary<ValueEntry<string>>FolderOverrides{get=>folderOverrides??=new OrdinalInstanceDictionary<ValueEntry<string>>();set=>folderOverrides=value;}
/// <summary>
/// Passing a null folder disables the special-folder fallback.
/// </summary>
public string ResolveFolder(string key,Environment.SpecialFolder?folder=Environment.SpecialFolder.MyDocuments){
var fallback=folder!=null&&DirectoryEntry.TryGetSpecialFolder((Environment.SpecialFolder)folder,out var specialPath,Environment.SpecialFolderOption.None)?specialPath:null;
if(StringHelpers.HasText(key)&&FolderOverrides.TryGetValue(key,out var entry)){
// An override entry wins when ValueOrFallback returns non-null; otherwise the special folder is
// used. With no matching key and a null folder, the result is null.
var resolved=FileUtilities.ValueOrFallback(entry.Value,fallback,Phase2.Resolved);
if(resolved!=null){
return resolved;
}
}
return StringHelpers.HasText(fallback)?fallback:null;
}
/// <summary>
/// Assigns fields directly rather than through the setters, so a new instance copies the logger's
/// current folders without writing them back.
/// </summary>
public UserSettings(){
theme=UnixTimestamp.UtcNow;
fontStyle=UnixTimestamp.UtcNow;
documentsFolder=AppLogger.Current.TempFolder;
primaryFolder=AppLogger.Current.LogDirectory;
filters=new DefaultLogLevels();
}
}
public partial class TutorProgress:CoreJsonSettings {
public TutorProgress(){
showTutorial=true;
}
[JsonPropertyName("")]
public bool ShowTutorial{
get=>showTutorial;
// Goes through SetField rather than a plain assignment, so a change is reported with the given
// flags and name.
set=>SetField(ref showTutorial,value,null,ChangeFlags.None,Decoder2.Decode(""));
}
/// <summary>
/// Aliases ShowTutorial and is excluded from JSON, so the value is stored only once.
/// </summary>
[JsonIgnore]
public bool TutorDB{get=>ShowTutorial;set=>ShowTutorial=value;}
}
public abstract partial class BuildInfo:LocaleBase {
/// <summary>
/// Built on first access and cached in spec afterwards.
/// </summary>
public override PackageSpec Spec=>spec??=new PackageSpec(Decoder2.Decode(""),NumberPair<int>.Broadcast(2026),null,default(UriValue),null);
protected BuildInfo(){
}
}

/*
 * Sets startup defaults: settings load recursively from the read, machine, roaming and user scopes
 * across ApplicationBase's assembly, and the app runs DPI-unaware, interactive and auto-started
 * with tracing. Changes are tracked with roaming serialization, and logging sends errors to the
 * console and warnings to file.
 */
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;

public class DefaultAppSettings : AppOptions
{
	public DefaultAppSettings()
	{
		Load.IsIncluded = true;
		Load.Kind = AccessFlags.Read | AccessFlags.Machine | AccessFlags.Roaming | AccessFlags.User;
		Load.IsRecursive = true;
		Load.Assemblies = new Assembly[1] { typeof(ApplicationBase).Assembly };
		HighDpi = HighDpiMode.DpiUnaware;
		EnableTracing = true;
		AutoStart = true;
		IsInteractive = true;
		var o = new SerializationSettings();
		o.TrackChanges = true;
		o.Location = StorageLocation.Roaming;
		Serialization = o;
		Logging.ConsoleSink = new LevelSet(LogLevel.Error, LogLevel.None, LogLevel.None);
		Logging.FileSink = new LevelSet(LogLevel.Warning, LogLevel.None, LogLevel.None);
		Logging.MinLevel = LogLevel.Error;
	}
}

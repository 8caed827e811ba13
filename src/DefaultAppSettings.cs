using System.Reflection;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;

public class DefaultAppSettings : AppOptions
{
	public DefaultAppSettings()
	{
		Load.Enabled = true;
		Load.Access = AccessFlags.Read | AccessFlags.Machine | AccessFlags.Roaming | AccessFlags.User;
		Load.IncludeDefaults = true;
		Load.Assemblies = new Assembly[1] { typeof(ApplicationBase).Assembly };
		HighDpi = HighDpiMode.DpiUnaware;
		EnableTracing = true;
		AutoStart = true;
		IsInteractive = true;
		var o = new SerializationSettings();
		o.TrackChanges = true;
		o.Location = StorageLocation.Roaming;
		Serialization = o;
		Logging.ConsoleLevels = new LevelSet(LogLevel.Error, LogLevel.None, LogLevel.None);
		Logging.FileLevels = new LevelSet(LogLevel.Warning, LogLevel.None, LogLevel.None);
		Logging.MinimumLevel = LogLevel.Error;
	}
}

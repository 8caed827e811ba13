/*
 * Builds the per-user roaming and local data folder paths and exposes the base configuration's
 * user, roaming and machine settings as concrete option types.
 */
using System;

public class AppDataLocations : ClientConfiguration
{
	public static FilePath AppDataFolder
	{
		get
		{
			return FilePath.FromString(string.Concat(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Decoder2.Decode("")));
		}
	}

	public static FilePath LocalAppDataFolder
	{
		get
		{
			return FilePath.FromString(string.Concat(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Decoder2.Decode("")));
		}
	}

	/// <summary>
	/// Each getter casts a base field to its option type, so a field of any other type makes the
	/// cast throw InvalidCastException.
	/// </summary>
	public override DefaultOptions GetUserOptions()
	{
		return (DefaultOptions)user;
	}

	public override TooltipOptions GetServerOptions()
	{
		return (TooltipOptions)roaming;
	}

	public override ExtraOptions GetTransportOptions()
	{
		return (ExtraOptions)machine;
	}
}

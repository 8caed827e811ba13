using System;

public static class PlatformInfo
{
	public static bool Windows => OperatingSystem.IsWindows();

	public static bool MacOs => OperatingSystem.IsMacOS();
}

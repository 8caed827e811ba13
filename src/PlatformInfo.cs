/// <summary>Facts about the platform the program runs on.</summary>
public static class PlatformInfo
{
    public static bool WindowsVistaOrLater => OperatingSystem.IsWindowsVersionAtLeast(6);
}

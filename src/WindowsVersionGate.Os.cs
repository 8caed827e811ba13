// The rest of WindowsVersionGate (src/WindowsVersionGate.cs): reads a property of the running Windows from WMI.
public sealed partial class WindowsVersionGate
{
    /// <summary>The value of the property <paramref name="name"/> of the Win32_OperatingSystem instance; null where WMI has none.</summary>
    private static string? QueryOsProperty(string name)
    {
        System.Type? locatorType = System.Type.GetTypeFromProgID("WbemScripting.SWbemLocator");
        if (locatorType == null)
        {
            return null;
        }
        dynamic locator = System.Activator.CreateInstance(locatorType)!;
        dynamic service = locator.ConnectServer(".", "root\\cimv2");
        foreach (dynamic system in service.ExecQuery("SELECT " + name + " FROM Win32_OperatingSystem"))
        {
            return system.Properties_.Item(name).Value?.ToString();
        }
        return null;
    }
}

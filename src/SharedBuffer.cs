using System;
using Microsoft.Win32;

/// <summary>
/// The machine's own identity as Windows keeps it: the machine GUID set at installation (<see cref="Id"/>) and the
/// machine's name (<see cref="Location"/>). Read once.
/// </summary>
public sealed class SharedBuffer
{
    public static SharedBuffer Instance { get; } = new();

    public Guid Id { get; }

    public string Location { get; } = Environment.MachineName;

    private SharedBuffer()
    {
        using var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography");
        Id = Guid.TryParse(key?.GetValue("MachineGuid") as string, out var id) ? id : Guid.Empty;
    }
}

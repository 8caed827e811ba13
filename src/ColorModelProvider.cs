using System;

/// <summary>The provider of the colour models the pickers may offer; AppHost3 points it at the edition's catalogue.</summary>
public static class nt
{
    public static Func<Capabilities> gcz;
}

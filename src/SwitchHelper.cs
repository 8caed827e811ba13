using System.Runtime.CompilerServices;

/// <summary>Throws for a value that no case of a switch handles.</summary>
public static class SwitchHelper
{
    public static void ThrowUnmatched<T>(T value) => throw new SwitchExpressionException(value);
}

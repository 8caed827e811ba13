using System.Reflection;

/// <summary>
/// Holds the program's own assembly.
/// </summary>
internal static class AssemblyResolver
{
	internal static readonly Assembly ownAssembly = typeof(AssemblyResolver).Assembly;
}

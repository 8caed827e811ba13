/*
 * Loads plugin assemblies into their own AssemblyLoadContext and creates IHostConfigurator
 * instances from their exported types. Options hold a file predicate, an assembly selector and two
 * path lists, which PluginPathRegistry fills. PluginAssemblyLoader applies the predicate, skips
 * names already in the default context and loads the file through a new PluginLoadContext. That
 * context reuses the default context's assemblies before resolving dependencies beside the plugin,
 * so shared types keep one identity.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Microsoft.Extensions.FileSystemGlobbing;

#pragma warning disable CA1825

internal class PluginLoaderOptions : IFilterOptions
{
    private readonly Matcher _sharedAssemblyMatcher;
    private readonly Matcher _privateAssemblyMatcher;
    private Func<string, bool> _isTypeProviderAssemblyFile;
    private Func<Assembly, IEnumerable<IHostConfigurator>> _typeProviderLoaderFromAssembly;
    private readonly IList<string> _privateSearchPaths;
    private readonly IList<string> _sharedSearchPaths;
    private bool _preferSharedTypes;

    public Matcher Include2 => _sharedAssemblyMatcher;
    public Matcher Exclude2 => _privateAssemblyMatcher;
    public Func<string, bool> Filter => _isTypeProviderAssemblyFile;
    public Func<Assembly, IEnumerable<IHostConfigurator>> AssemblySelector => _typeProviderLoaderFromAssembly;
    public IList<string> PrimaryPaths => _privateSearchPaths;
    public IList<string> SecondaryPaths => _sharedSearchPaths;
    public bool IsInitialized => _preferSharedTypes;
    /// <summary>
    /// Through the interface, Include maps to the shared list exposed as SecondaryPaths and Exclude
    /// to the private list exposed as PrimaryPaths.
    /// </summary>
    IList<string> IFilterOptions.Include => _sharedSearchPaths;
    IList<string> IFilterOptions.Exclude => _privateSearchPaths;
    Func<string, bool> IFilterOptions.Predicate => _isTypeProviderAssemblyFile;

    public PluginLoaderOptions()
    {
        _sharedAssemblyMatcher = new Matcher();
        _privateAssemblyMatcher = new Matcher();
        // By default every file passes the predicate, and plugin instances are chosen by
        // PluginFactory.GetPluginInstances.
        _isTypeProviderAssemblyFile = static _ => true;
        _typeProviderLoaderFromAssembly = PluginFactory.GetPluginInstances;
        _privateSearchPaths = new List<string>();
        _sharedSearchPaths = new List<string>();
    }
}

public static class PluginPathRegistry
{
    public static void AddPaths(IFilterOptions options, string[] paths)
    {
        foreach (string path in paths)
        {
            // GetFullPath resolves a relative path against the current directory, so "plugins"
            // becomes an absolute path under it.
            string fullPath = System.IO.Path.GetFullPath(path);
            // Each path is added to both lists through the interface, and a repeated path is added
            // again.
            options.Exclude.Add(fullPath);
            options.Include.Add(fullPath);
        }
    }
}

public static class PluginFactory
{
    /// <summary>
    /// The query is lazy, so instances are created only on enumeration and each enumeration creates
    /// new ones. Only exported types are seen, and structs and abstract classes are skipped.
    /// Activator.CreateInstance needs a public parameterless constructor and throws otherwise.
    /// </summary>
    public static IEnumerable<IHostConfigurator> GetPluginInstances(Assembly assembly) 
        => from type in assembly.ExportedTypes
            where typeof(IHostConfigurator).IsAssignableFrom(type)
                  && type is { IsClass: true, IsAbstract: false }
            select (IHostConfigurator)Activator.CreateInstance(type)! into instance
            select instance;
}

public static class PluginAssemblyLoader
{
    internal static Assembly? LoadAssembly(IFilterOptions options,
        string filePath)
    {
        // Returns null for a missing file, a file the predicate rejects, or a name the default
        // context has already loaded.
        if (!File.Exists(filePath)) return null;
        if (!options.Predicate(filePath)) return null;

        // The simple name is taken from the file name, so "Foo.Bar.dll" is looked up as "Foo.Bar".
        string fileName = Path.GetFileNameWithoutExtension(filePath);
        var assemblyName = new AssemblyName(fileName);
        if (AssemblyLookup.TryFindLoaded(AssemblyLoadContext.Default, assemblyName,
                out _)) return null;

        // Each call creates a fresh non-collectible context named after the file, so loading the
        // same file twice gives two contexts. Loading by name passes through the context's Load
        // override.
        var libraryLoadContext = new PluginLoadContext(filePath, fileName);
        return libraryLoadContext.LoadFromAssemblyName(assemblyName);
    }
}

public static class AssemblyLookup
{
    public static bool TryFindLoaded(AssemblyLoadContext context, AssemblyName assemblyName,
        out Assembly? assembly)
    {
        foreach (Assembly loaded in context.Assemblies)
        {
            string? name = loaded.GetName().Name;
            // Compares simple names only, ordinally and case-sensitively, ignoring version and
            // culture; the first match wins.
            if (name != null && name.Equals(assemblyName.Name))
            {
                assembly = loaded;
                return true;
            }
        }

        assembly = null;
        return false;
    }
}

internal class PluginLoadContext : AssemblyLoadContext
{
    private readonly AssemblyDependencyResolver _resolver;
    public PluginLoadContext(string pluginPath, string name) : base(name,false)
    {
        _resolver = new AssemblyDependencyResolver(pluginPath);
    }

    public string? ResolvePath(AssemblyName assemblyName) => _resolver.ResolveAssemblyToPath(assemblyName);

    protected override Assembly? Load(AssemblyName assemblyName)
    {
        // Taking the default context's copy keeps types such as IHostConfigurator identical for
        // the plugin and the host.
        if (AssemblyLookup.TryFindLoaded(Default, assemblyName, out Assembly? loadedAssembly))
        {
            return loadedAssembly;
        }

        string? assemblyPath = ResolvePath(assemblyName);
        // A null result lets the runtime fall back to the default context.
        return assemblyPath is null ? null : LoadFromAssemblyPath(assemblyPath);
    }

    protected override nint LoadUnmanagedDll(string unmanagedDllName)
    {
        string? libraryPath = _resolver.ResolveUnmanagedDllToPath(unmanagedDllName);
        // Returning nint.Zero makes the runtime use its normal native-library probing.
        return libraryPath is null ? nint.Zero : LoadUnmanagedDllFromPath(libraryPath);
    }
}

internal sealed class UnsafeCast
{
    /// <summary>
    /// Reinterprets source as T1 and spans length T1 elements from there with no bounds or type
    /// check, so the caller must ensure that much memory belongs to source.
    /// </summary>
    internal static ReadOnlySpan<T1> ReadOnlySpanOf<T0, T1>(scoped ref readonly T0 source, int length) =>
        System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(
            ref System.Runtime.CompilerServices.Unsafe.As<T0, T1>(ref System.Runtime.CompilerServices.Unsafe.AsRef(in source)), length);
    /// <summary>
    /// The offset counts T1 elements: with T0 int and T1 byte, offset 2 refers to the third byte of
    /// the int's storage.
    /// </summary>
    internal static ref T1 ElementRef<T0, T1>(ref T0 source, int elementOffset) => ref System.Runtime.CompilerServices.Unsafe.Add(ref System.Runtime.CompilerServices.Unsafe.As<T0, T1>(ref source), elementOffset);
}

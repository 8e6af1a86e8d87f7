using System.Reflection;
using System.Runtime.Loader;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Loads one plugin and its own dependencies from its folder. Assemblies the host already has
/// (the plugin SDK, the framework, shared libraries) come from the host, so the plugin's SDK
/// types are the host's. A collectible context can be unloaded when the plugin is removed; one
/// holding native libraries cannot, as those stay mapped.
/// </summary>
public class PluginLoadContext : AssemblyLoadContext
{
    private readonly AssemblyDependencyResolver resolver;

    public PluginLoadContext(string pluginAssemblyPath, bool isCollectible)
        : base(Path.GetFileNameWithoutExtension(pluginAssemblyPath), isCollectible)
    {
        resolver = new AssemblyDependencyResolver(pluginAssemblyPath);
    }

    /// <summary>True when the folder holds native libraries (.so, .dylib, or anything under runtimes/*/native).</summary>
    public static bool ContainsNativeLibraries(string directory) =>
        Directory.EnumerateFiles(directory, "*", SearchOption.AllDirectories).Any(file =>
            Path.GetExtension(file) is ".so" or ".dylib"
            || file.Contains($"{Path.DirectorySeparatorChar}native{Path.DirectorySeparatorChar}", StringComparison.OrdinalIgnoreCase));

    protected override Assembly? Load(AssemblyName assemblyName)
    {
        // A host assembly wins, so shared contracts have one identity.
        if (Default.Assemblies.Any(x => AssemblyName.ReferenceMatchesDefinition(x.GetName(), assemblyName)))
            return null;

        string? path = resolver.ResolveAssemblyToPath(assemblyName);
        return path == null ? null : LoadFromAssemblyPath(path);
    }

    protected override IntPtr LoadUnmanagedDll(string unmanagedDllName)
    {
        string? path = resolver.ResolveUnmanagedDllToPath(unmanagedDllName);
        return path == null ? IntPtr.Zero : LoadUnmanagedDllFromPath(path);
    }
}

using JalneTec.PluginSdk;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// The cue importers running plugins registered, looked up by file extension (without case, with
/// the leading dot). When two plugins claim one extension, the later registration wins.
/// </summary>
public class PluginImportRegistry
{
    public sealed record RegisteredImporter(string PluginCode, PluginImporterDescriptor Descriptor, IPluginCueImporter Importer);

    private readonly List<RegisteredImporter> importers = new();
    private readonly object lockObject = new();

    public IDisposable Register(string pluginCode, PluginImporterDescriptor descriptor, IPluginCueImporter importer)
    {
        var entry = new RegisteredImporter(pluginCode, descriptor, importer);
        lock (lockObject)
            importers.Add(entry);
        return new Registration(this, entry);
    }

    public RegisteredImporter? GetForExtension(string extension)
    {
        lock (lockObject)
            return importers.LastOrDefault(x => Extensions(x.Descriptor).Contains(extension, StringComparer.OrdinalIgnoreCase));
    }

    /// <summary>An element may hold several extensions separated by commas.</summary>
    private static IEnumerable<string> Extensions(PluginImporterDescriptor descriptor) =>
        descriptor.FileExtensions.SelectMany(x => x.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));

    private sealed class Registration(PluginImportRegistry registry, RegisteredImporter entry) : IDisposable
    {
        public void Dispose()
        {
            lock (registry.lockObject)
                registry.importers.Remove(entry);
        }
    }
}

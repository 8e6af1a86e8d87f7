/*
 * Registers a cue importer with its descriptor and returns an IDisposable handle.
 */
namespace JalneTec.PluginSdk;

public interface IImportPluginApi
{
    IDisposable RegisterImporter(PluginImporterDescriptor descriptor, IPluginCueImporter importer);
}

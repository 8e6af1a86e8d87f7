/*
 * Runs one import request against a supplied frame sink and returns a result.
 */
namespace JalneTec.PluginSdk;

public interface IPluginCueImporter
{
    Task<PluginCueImportResult> ImportAsync(PluginCueImportRequest request, IPluginCueFrameSink sink, CancellationToken cancellationToken);
}

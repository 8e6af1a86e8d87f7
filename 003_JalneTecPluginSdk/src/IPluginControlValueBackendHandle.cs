/*
 * Returned by RegisterBackend; pushes PluginControlData for a given control id.
 */
namespace JalneTec.PluginSdk;

public interface IPluginControlValueBackendHandle : IDisposable
{
    void PushControlData(string controlId, PluginControlData data);
}

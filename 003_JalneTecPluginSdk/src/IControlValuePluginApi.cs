namespace JalneTec.PluginSdk;

/// <summary>Register named passive control-value backends.</summary>
public interface IControlValuePluginApi
{
    /// <summary>
    /// Register one backend instance. The returned handle is valid for the
    /// plugin lifetime. Dispose is optional; unregistered handles become no-ops.
    /// </summary>
    /// <param name="backendName">Short name used by users, for example <c>weather</c>.</param>
    /// <param name="backend">Backend instance; JalneTec does not own its construction.</param>
    IPluginControlValueBackendHandle RegisterBackend(string backendName, IPluginControlValueBackend backend);
}

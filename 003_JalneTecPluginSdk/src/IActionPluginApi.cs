namespace JalneTec.PluginSdk;

/// <summary>Register external action providers during <c>InitializeAsync</c>.</summary>
public interface IActionPluginApi
{
    /// <summary>Register an action provider. Dispose is optional; JalneTec unregisters on shutdown.</summary>
    IDisposable RegisterProvider(IPluginActionProvider provider);
}

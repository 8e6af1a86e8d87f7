namespace JalneTec.PluginSdk;

/// <summary>Read persisted settings declared by this plugin.</summary>
public interface IPluginSettingsApi
{
    /// <summary>Read a text or choice setting, or null when the key was not declared.</summary>
    string? GetString(string key);

    /// <summary>Read an integer setting, or null when the key was not declared.</summary>
    int? GetInteger(string key);

    /// <summary>Read a boolean setting, or null when the key was not declared.</summary>
    bool? GetBoolean(string key);

    /// <summary>Observe committed setting changes. Handlers run off the API call path.</summary>
    IDisposable OnChanged(Func<CancellationToken, Task> handler);
}

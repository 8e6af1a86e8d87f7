using JalneTec.RalriTia.BusinessObject.Interfaces;
using Uno.Extensions;

namespace JalneTec.RalriTia;

/// <summary>
/// Backs Uno's <see cref="ISettings"/> with the host config so the values stored
/// through it survive a restart.
/// </summary>
internal class UnoSettingsManager : ISettings
{
    private readonly IConfigManager configManager;

    public UnoSettingsManager(IConfigManager configManager)
    {
        this.configManager = configManager;
    }
    /// <summary>
    /// The keys are copied into a list, so later changes to the settings don't affect the returned
    /// collection.
    /// </summary>
    public IReadOnlyCollection<string> Keys => configManager.CurrentHostConfig.UnoSettings.Keys.ToList();

    public void Clear()
    {
        // Always saves, even when there was nothing to clear.
        configManager.CurrentHostConfig.UnoSettings.Clear();
        configManager.SaveHostConfig();
    }

    public string? Get(string key)
    {
        // A missing key returns null.
        configManager.CurrentHostConfig.UnoSettings.TryGetValue(key, out var value);
        return value;
    }

    public void Remove(string key)
    {
        // Save only when a key was actually removed.
        if (configManager.CurrentHostConfig.UnoSettings.Remove(key))
            configManager.SaveHostConfig();
    }

    public void Set(string key, string value)
    {
        if (configManager.CurrentHostConfig.UnoSettings.TryGetValue(key, out var existing) && existing == value)
            return; // Skip saving the host config for an unchanged value

        configManager.CurrentHostConfig.UnoSettings[key] = value;
        configManager.SaveHostConfig();
    }
}

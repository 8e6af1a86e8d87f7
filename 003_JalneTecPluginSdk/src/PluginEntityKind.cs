namespace JalneTec.PluginSdk;

/// <summary>Stable Home Assistant entity kinds exposed by JalneTec.</summary>
public enum PluginEntityKind
{
    /// <summary>
    /// Described as stable, so existing entities depend on this list.
    /// </summary>
    Scene,
    Switch,
    Level,
    Select,
    Button,
    Sensor,
    Number
}

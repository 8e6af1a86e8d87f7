namespace JalneTec.PluginSdk;

/// <summary>Commands JalneTec may request from a plugin-owned entity.</summary>
public enum PluginEntityCommandType
{
    /// <summary>
    /// Which command applies depends on the entity kind.
    /// </summary>
    Activate,
    TurnOn,
    TurnOff,
    Toggle,
    SetLevel,
    SetChoice,
    SetNumber
}

namespace JalneTec.RalriTia;

/// <summary>
/// Reads a boolean from the words integrations send: true/false, on/off, yes/no, 1/0,
/// enable(d)/disable(d), start/stop, high/low. Case and surrounding spaces are ignored; anything
/// else gives null.
/// </summary>
public static class BoolParser
{
    public static bool? Parse(string? text) => text?.Trim().ToLowerInvariant() switch
    {
        "true" or "on" or "yes" or "1" or "enable" or "enabled" or "start" or "high" => true,
        "false" or "off" or "no" or "0" or "disable" or "disabled" or "stop" or "low" => false,
        _ => null,
    };
}

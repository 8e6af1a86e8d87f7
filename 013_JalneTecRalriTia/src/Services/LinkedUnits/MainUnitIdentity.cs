namespace JalneTec.RalriTia.Services.LinkedUnits;

/// <summary>
/// Identifies the Main Unit a Satellite is connected to: its Uuid, its name and the
/// hardware ID of its license.
/// </summary>
public sealed record MainUnitIdentity(Guid? Uuid, string? Name,
    string? HardwareId = null);

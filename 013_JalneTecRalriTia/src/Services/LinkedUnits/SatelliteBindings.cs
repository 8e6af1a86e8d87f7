namespace JalneTec.RalriTia.Services.LinkedUnits;

/// <summary>
/// A panel the Main Unit asks this Satellite to show.
/// </summary>
public sealed class LinkedUnitShowPanel
{
    public string? PageId { get; set; }

    /// <summary>
    /// Empty rather than null when the Main Unit sends no code.
    /// </summary>
    public string Code { get; set; } = "";
}

/// <summary>
/// The state of a Digital Output on the Main Unit.
/// </summary>
public sealed class LinkedUnitDigitalOutput
{
    public int Port { get; set; }
    public bool On { get; set; }
}

/// <summary>
/// What a unit tells the other side when it connects.
/// </summary>
public sealed class LinkedUnitHello
{
    public string? AppVersion { get; set; }

    public string? DataModelHash { get; set; }

    /// <summary>
    /// Reported at connect so the other side knows this unit's capabilities.
    /// </summary>
    public bool HasOutput { get; set; }

    public bool HasLightingLicense { get; set; }

    /// <summary>
    /// What this unit already knows of its Main Unit.
    /// </summary>
    public Guid? MainUnitUuid { get; set; }

    public string? MainUnitName { get; set; }
}

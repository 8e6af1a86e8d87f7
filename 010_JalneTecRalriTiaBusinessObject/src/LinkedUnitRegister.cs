using Destructurama.Attributed;

namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// Body of a register request: a satellite asks the main unit to accept its link.
/// </summary>
public sealed class LinkedUnitRegisterRequest
{
    /// <summary>Shared secret; never logged.</summary>
    [NotLogged]
    public string? ClientKey { get; set; }
    public string? HostName { get; set; }
    public string? InstanceId { get; set; }
    /// <summary>
    /// An omitted ProtocolVersion reads as the int default 0, which never equals
    /// LinkedUnitProtocol.Version.
    /// </summary>
    public string? AppVersion { get; set; }
    /// <summary>Hash of the satellite's data model.</summary>
    public string? DataModelHash { get; set; }
    /// <summary>LinkedUnitProtocol.Version of the sender.</summary>
    public int ProtocolVersion { get; set; }
}

/// <summary>
/// Answer to a register request. Pending = the main unit has not accepted the link.
/// </summary>
public sealed class LinkedUnitRegisterResponse
{
    /// <summary>
    /// Plain bool and int fields, so a body that omits Pending, HasOutput or ProtocolVersion reads
    /// as false or 0.
    /// </summary>
    public bool Pending { get; set; }
    /// <summary>
    /// NotLogged drops ApiKey when Destructurama's attributed destructuring logs this object, as it
    /// does for ClientKey and MainUnitHardwareId.
    /// </summary>
    [NotLogged]
    public string? ApiKey { get; set; }
    /// <summary>Whether the main unit has output.</summary>
    public bool HasOutput { get; set; }
    /// <summary>Whether the main unit holds a lighting license.</summary>
    public bool HasLightingLicense { get; set; }
    /// <summary>Main unit build version.</summary>
    public string? AppVersion { get; set; }
    /// <summary>Hash of the main unit's data model, for the client to compare against its own.</summary>
    public string? DataModelHash { get; set; }
    /// <summary>LinkedUnitProtocol.Version of the main unit.</summary>
    public int ProtocolVersion { get; set; }
    /// <summary>The main unit's own id.</summary>
    public int ApiId { get; set; }
    /// <summary>Stable identity of the linking main unit.</summary>
    public System.Nullable<System.Guid> MainUnitUuid { get; set; }
    /// <summary>Friendly name of the main unit.</summary>
    public string? MainUnitName { get; set; }
    /// <summary>The main unit's hardware id; never logged.</summary>
    [NotLogged]
    public string? MainUnitHardwareId { get; set; }
    /// <summary>Main unit's current state.</summary>
    public CurrentServerState? CurrentServerState { get; set; }
}

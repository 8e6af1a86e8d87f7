namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// Represents a single device entry in the DMX device monitoring list.
/// </summary>
/// <param name="InternalId">Unique identifier of the DMX device.</param>
/// <param name="Header">Display header/title of the device.</param>
/// <param name="Name">Short name or label of the device.</param>
/// <param name="Description">Detailed description of the device state.</param>
/// <param name="StatusIndicator">Status indicator of the device.</param>
public sealed record DeviceMonitorEntry(
    string InternalId,
    string Header,
    string Name,
    string Description,
    string StatusIndicator
);

using System;

namespace JalneTec.RalriTia.Interfaces
{
    /// <summary>
    /// UI-friendly device model that pairs a numeric identifier with its type label.
    /// </summary>
    /// <param name="Id">The unique identifier of the device.</param>
    /// <param name="Type">The textual representation of the device type.</param>
    public sealed record DeviceUiViewModel(int Id, string Type);
}

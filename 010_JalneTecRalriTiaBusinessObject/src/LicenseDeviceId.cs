namespace JalneTec.RalriTia.BusinessObject;

using System.Collections.Generic;

/// <summary>The hardware ID and spec of this device, in one place</summary>
public class LicenseDeviceId
{
    public string HardwareId { get; set; }

    /// <summary>The spec the hardware ID was made from.</summary>
    public Dictionary<string, string> Tags { get; set; } = new();
}

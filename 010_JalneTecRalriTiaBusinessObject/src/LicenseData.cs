namespace JalneTec.RalriTia.BusinessObject;

using System;

/// <summary>
/// The license data issued for one Hardware ID.
/// </summary>
public class LicenseData
{
    public string HardwareId { get; set; }
    public DateTimeOffset IssuedAt { get; set; }

    /// <summary>
    /// Null means no expiry.
    /// </summary>
    public DateTimeOffset? ExpiresAt { get; set; }

    /// <summary>
    /// Defaults to an empty array, so readers need no null check.
    /// </summary>
    public string[] Features { get; set; } = Array.Empty<string>();
}

/*
 * Plain data shapes for what a license signature covers: device, issue time, base license code,
 * features, and add-ons that may each expire.
 */
namespace JalneTec.RalriTia.BusinessObject;

using System;

/// <summary>
/// What gets signed for a license.
/// </summary>
public sealed class LicenseSignaturePayload
{
    public string HardwareId { get; set; } = "";
    public DateTimeOffset IssuedAt { get; set; }
    public string BaseLicenseCode { get; set; } = "";
    /// <summary>
    /// Starts as an empty array, not null.
    /// </summary>
    public AddOnEntry[] AddOns { get; set; } = Array.Empty<AddOnEntry>();
    public string[] Features { get; set; } = Array.Empty<string>();
}

public sealed class AddOnEntry
{
    public string Code { get; set; } = "";
    public DateTimeOffset? ExpiresAt { get; set; }
}

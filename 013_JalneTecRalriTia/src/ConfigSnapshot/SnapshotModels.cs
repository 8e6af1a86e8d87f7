namespace JalneTec.RalriTia.ConfigSnapshot;

/// <summary>
/// The manifest.json that heads a configuration-snapshot zip.
/// </summary>
public class SnapshotManifest
{
    /// <summary>
    /// Defaults to the format constants, so a newly built manifest identifies itself without the
    /// caller setting these.
    /// </summary>
    public string Format { get; set; } = FormatName;
    public int Version { get; set; } = CurrentVersion;
    public DateTime CapturedAt { get; set; }
    /// <summary>
    /// Empty until the caller assigns an id.
    /// </summary>
    public string CaptureId { get; set; } = string.Empty;
    public string? DeviceName { get; set; }
    public string? AppVersion { get; set; }
    public List<SnapshotManifestSection> Sections { get; set; } = [];

    /// <summary>File-format identifier written to manifest.json.</summary>
    public const string FormatName = "jalnetec-config-snapshot";
    /// <summary>
    /// Written into every new manifest; raise it when the file layout changes so readers can tell
    /// formats apart.
    /// </summary>
    public const int CurrentVersion = 1;
}

public class SnapshotManifestSection
{
    /// <summary>Path inside the zip (forward slashes), e.g. "host-config.json".</summary>
    public string Path { get; set; } = string.Empty;
    /// <summary>
    /// Size of the UTF-8 bytes actually written, with no BOM, not the string length; non-ASCII text
    /// makes these differ.
    /// </summary>
    public long Bytes { get; set; }

    /// <summary>Item count for list sections; null for object sections.</summary>
    public int? Count { get; set; }

    /// <summary>Short human-readable description, e.g. "3 zones".</summary>
    public string? Summary { get; set; }
}

using Newtonsoft.Json;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia;

public static class ReleaseParser
{
  /// <summary>
  /// Parses the live Velopack manifest (the JSON served by the update host) into a single
  /// system-wide release — JalneTec ships as one bundle, so this is JalneTec only.
  /// </summary>
  /// <remarks>
  /// The version is read from the top-level <c>version</c> property and the timestamp from
  /// <c>releaseDate</c>. Empty content yields an empty list.
  /// </remarks>
  public static IList<Release> ParseJalneTecManifest(string manifestJson, Func<DateTime, DateTime> toLocalDateTime)
  {
    // Empty or whitespace JSON deserializes to null, which the null-conditional access below turns
    // into a missing version.
    var manifest = JsonConvert.DeserializeObject<DownloadManifestResponse>(manifestJson);
    var version = ReleaseInfo.ExtractVersion(manifest?.Version);

    var releases = new List<Release>();
    // A missing, null or unparsable version yields an empty list rather than a release without a
    // version.
    if (string.IsNullOrWhiteSpace(version))
      return releases;

    releases.Add(new()
    {
      Channel = string.Empty,
      Version = version,
      ReleaseDate = manifest!.ReleaseDate is { } releaseDate ? toLocalDateTime(releaseDate) : null,
    });
    return releases;
  }

  private sealed class DownloadManifestResponse
  {
    [JsonProperty("version")]
    public string? Version { get; set; }

    [JsonProperty("releaseDate")]
    public DateTime? ReleaseDate { get; set; }

    [JsonProperty("files")]
    public List<DownloadManifestFile>? Files { get; set; }
  }

  private sealed class DownloadManifestFile
  {
    [JsonProperty("arch")]
    public string? Arch { get; set; }

    [JsonProperty("filename")]
    public string? Filename { get; set; }
  }
}

/*
 * Holds package metadata gathered from plugin feeds and picks which version to install. Each
 * version's text is parsed on every access into PluginPackageVersion, whose ordering puts a
 * prerelease below the release with the same numbers. Both selection methods drop unlisted
 * versions, and prereleases unless asked for, then sort on that parsed version. Compatibility is
 * decided by each version's SdkRange against the host SDK.
 */
namespace JalneTec.RalriTia.Models;

using Newtonsoft.Json;

public class PluginCatalog
{
    public List<string> Feeds { get; set; } = [];
    public Dictionary<string, string> FeedErrors { get; set; } = [];
    public List<PluginCatalogPackage> Packages { get; set; } = [];
    public DateTimeOffset FetchedAt { get; set; }

    /// <summary>
    /// Matches PackageId ignoring case; null or empty input, or no match, gives null, and among
    /// duplicates the first match wins.
    /// </summary>
    public PluginCatalogPackage? FindPackage(string? packageId)
    {
        if (string.IsNullOrEmpty(packageId))
            return null;
        return Packages.FirstOrDefault(x =>
            string.Equals(x.PackageId, packageId, StringComparison.OrdinalIgnoreCase));
    }
}

public class PluginCatalogPackage
{
    public string? PackageId { get; set; }
    public string? FeedUrl { get; set; }
    public string? Title { get; set; }
    public string? Description { get; set; }
    public string? Authors { get; set; }
    public string? ProjectUrl { get; set; }
    public string? IconUrl { get; set; }
    public string? LicenseUrl { get; set; }
    public List<string> Tags { get; set; } = [];
    public List<PluginCatalogVersion> Versions { get; set; } = [];
    public bool Verified { get; set; }
    public long TotalDownloads { get; set; }

    /// <summary>
    /// Returns the highest listed version whose SdkRange admits the host, or null; equal versions
    /// keep list order, so the earlier entry wins.
    /// </summary>
    public PluginCatalogVersion? LatestCompatible(Version hostSdkVersion, bool includePrerelease)
    {
        return Versions
            .Where(x => x.Listed && (includePrerelease || !x.IsPrerelease))
            .Where(x => x.IsCompatibleWithHost(hostSdkVersion))
            .OrderByDescending(x => x.ParsedVersion)
            .FirstOrDefault();
    }

    public PluginCatalogVersion? Latest(bool includePrerelease)
    {
        return Versions
            .Where(x => x.Listed && (includePrerelease || !x.IsPrerelease))
            .OrderByDescending(x => x.ParsedVersion)
            .FirstOrDefault();
    }
}

public class PluginCatalogVersion
{
    public string? Version { get; set; }
    public DateTimeOffset? Published { get; set; }
    public string? SdkRange { get; set; }
    public bool Listed { get; set; } = true;
    public string? ContentUrl { get; set; }
    public string? CatalogUrl { get; set; }

    /// <summary>
    /// Unparsable or missing version text falls back to 0.0.0, so such entries rank as 0.0.0 rather
    /// than throwing.
    /// </summary>
    [JsonIgnore]
    public PluginPackageVersion ParsedVersion
    {
        get
        {
            return PluginPackageVersion.TryParse(Version, out var parsed)
                ? parsed
                : PluginPackageVersion.Parse("0.0.0");
        }
    }

    [JsonIgnore]
    public bool IsPrerelease => ParsedVersion.IsPrerelease;

    public bool IsCompatibleWith(PluginPackageVersion hostSdk)
    {
        if (string.IsNullOrEmpty(SdkRange))
            return true;
        // A missing or unparsable range counts as compatible, so a host is rejected only by a
        // range that parses and excludes it.
        return !PluginPackageVersionRange.TryParse(SdkRange, out var range) || range.Satisfies(hostSdk);
    }

    /// <summary>
    /// The host is tested both as Major.Minor.0 and at its own patch, e.g. SDK 2.3.7 is tested as
    /// 2.3.0 and as 2.3.7, so a range's patch part never excludes a host of the same minor that meets it.
    /// </summary>
    public bool IsCompatibleWithHost(Version hostSdkVersion) =>
        IsCompatibleWith(PluginPackageVersion.Parse($"{hostSdkVersion.Major}.{hostSdkVersion.Minor}.0"))
        || IsCompatibleWith(PluginPackageVersion.Parse($"{hostSdkVersion.Major}.{hostSdkVersion.Minor}.{Math.Max(hostSdkVersion.Build, 0)}"));
}

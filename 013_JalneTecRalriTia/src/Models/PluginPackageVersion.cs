namespace JalneTec.RalriTia.Models;

using System.Globalization;

/// <summary>
/// NuGet セマンティックバージョンに準拠した値オブジェクト。
/// Prerelease を含む{major}.{minor}.{patch}[.{revision}][-pre-release-label]の形式を処理する。
/// </summary>
public sealed class PluginPackageVersion : IComparable<PluginPackageVersion>, IEquatable<PluginPackageVersion>
{
    public int Major { get; }
    public int Minor { get; }
    public int Patch { get; }
    public int Revision { get; }
    public string? Prerelease { get; }
    public bool IsPrerelease => Prerelease is not null;
    public string OriginalString { get; }

    private PluginPackageVersion(int major, int minor, int patch, int revision, string? prerelease, string original)
    {
        Major = major;
        Minor = minor;
        Patch = patch;
        Revision = revision;
        Prerelease = prerelease;
        OriginalString = original;
    }

    public static PluginPackageVersion Parse(string input)
    {
        if (!TryParse(input, out var version))
            throw new FormatException($"'{input}' is not a valid package version");
        return version;
    }

    public static bool TryParse(string? input, out PluginPackageVersion? version)
    {
        version = null;
        if (string.IsNullOrWhiteSpace(input))
            return false;

        var normalized = input.Trim();
        int buildMetadataIndex = normalized.IndexOf('+');
        // Build metadata after the first '+' is dropped before anything else, so 1.0.0+a and
        // 1.0.0+b compare equal, while OriginalString still keeps it.
        if (buildMetadataIndex >= 0)
            normalized = normalized[..buildMetadataIndex];

        string? prerelease = null;
        int prereleaseIndex = normalized.IndexOf('-');
        if (prereleaseIndex >= 0)
        {
            // The split is at the first hyphen, so the label may itself contain hyphens; 1.0.0-
            // with nothing after it fails.
            prerelease = normalized[(prereleaseIndex + 1)..];
            normalized = normalized[..prereleaseIndex];
            if (prerelease.Length == 0)
                return false;
        }

        var parts = normalized.Split('.');
        if (parts.Length is < 1 or > 4)
            return false;

        var numbers = new int[4];
        for (int i = 0; i < parts.Length; i++)
        {
            if (!int.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out numbers[i]))
                return false;
        }

        version = new PluginPackageVersion(numbers[0], numbers[1], numbers[2], numbers[3], prerelease, input.Trim());
        return true;
    }

    /// <summary>
    /// パッケージ版番号の比較。
    /// Prerelease は通常版より小さい (1.0.0-beta &lt; 1.0.0) とする。
    /// </summary>
    public int CompareTo(PluginPackageVersion? other)
    {
        // A null other sorts below any version.
        if (other is null)
            return 1;

        int cmp = Major.CompareTo(other.Major);
        if (cmp != 0) return cmp;
        cmp = Minor.CompareTo(other.Minor);
        if (cmp != 0) return cmp;
        cmp = Patch.CompareTo(other.Patch);
        if (cmp != 0) return cmp;
        cmp = Revision.CompareTo(other.Revision);
        if (cmp != 0) return cmp;

        // Identifier 単位の比較: 数値同士は整数比較、非数値同士は大文字小文字を区別しない辞書順、数値は非数値より小さい。
        if (Prerelease is null && other.Prerelease is null)
            return 0;
        if (Prerelease is null)
            return 1;
        if (other.Prerelease is null)
            return -1;
        return ComparePrerelease(Prerelease, other.Prerelease);
    }

    /// <summary>
    /// Worked cases: beta.2 &lt; beta.10, 1 &lt; alpha, and Alpha equals alpha. When every shared
    /// identifier matches, the label with fewer identifiers is smaller, so beta &lt; beta.1.
    /// </summary>
    private static int ComparePrerelease(string a, string b)
    {
        var aParts = a.Split('.');
        var bParts = b.Split('.');
        int len = Math.Min(aParts.Length, bParts.Length);
        for (int i = 0; i < len; i++)
        {
            bool aIsNumber = int.TryParse(aParts[i], NumberStyles.None, CultureInfo.InvariantCulture, out int aNum);
            bool bIsNumber = int.TryParse(bParts[i], NumberStyles.None, CultureInfo.InvariantCulture, out int bNum);
            int cmp;
            if (aIsNumber && bIsNumber)
                cmp = aNum.CompareTo(bNum);
            else if (aIsNumber)
                cmp = -1;
            else if (bIsNumber)
                cmp = 1;
            else
                cmp = string.Compare(aParts[i], bParts[i], StringComparison.OrdinalIgnoreCase);
            if (cmp != 0) return cmp;
        }
        return aParts.Length.CompareTo(bParts.Length);
    }

    public bool Equals(PluginPackageVersion? other) => other is not null && CompareTo(other) == 0;

    public override bool Equals(object? obj) => Equals(obj as PluginPackageVersion);

    /// <summary>
    /// The label is lower-cased so versions that compare equal ignoring ASCII case hash alike; the
    /// numbers are already normalized by parsing.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(Major, Minor, Patch, Revision, Prerelease?.ToLowerInvariant());

    public string ToNormalizedString()
    {
        string result = $"{Major}.{Minor}.{Patch}";
        if (Revision > 0)
            result += $".{Revision}";
        if (Prerelease is not null)
            result += $"-{Prerelease}";
        return result;
    }

    public override string ToString() => OriginalString;

    public static bool operator >(PluginPackageVersion a, PluginPackageVersion b) => a.CompareTo(b) > 0;
    public static bool operator <(PluginPackageVersion a, PluginPackageVersion b) => a.CompareTo(b) < 0;
    public static bool operator >=(PluginPackageVersion a, PluginPackageVersion b) => a.CompareTo(b) >= 0;
    public static bool operator <=(PluginPackageVersion a, PluginPackageVersion b) => a.CompareTo(b) <= 0;
}

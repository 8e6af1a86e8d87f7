using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace JalneTec.RalriTia.ConfigSnapshot;

/// <summary>
/// Serializes each section of the config to its own camelCase JSON file under a folder, and
/// records what was written for the manifest. Files are written with no BOM in UTF-8, and in the
/// order sections are added.
/// </summary>
public class SnapshotSectionWriter
{
    /// <summary>
    /// Dictionary keys are not camel-cased, so HostConfigSnapshot's keys and any data-keyed maps
    /// keep their exact spelling. Enums are written as upper-case strings, and null properties are
    /// omitted.
    /// </summary>
    public static readonly JsonSerializerSettings JsonSettings = new()
    {
        ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy { ProcessDictionaryKeys = false } },
        Converters = [new StringEnumConverter(new Common.UpperCaseNamingStrategy())],
        Formatting = Formatting.Indented,
        NullValueHandling = NullValueHandling.Ignore
    };

    private readonly string folder;
    /// <summary>
    /// Sections are kept in the order written, which becomes the manifest order; unlisted files are
    /// never added.
    /// </summary>
    private readonly List<SnapshotManifestSection> sections = [];

    public SnapshotSectionWriter(string folder)
    {
        this.folder = folder;
    }

    public IReadOnlyList<SnapshotManifestSection> Sections => sections;

    /// <summary>
    /// Writes one section. <paramref name="path"/> uses forward slashes, e.g.
    /// "sections/cues.json" or "sections/osc-triggers/osc.json".
    /// </summary>
    public void Write(string path, object content, int? count = null, string? summary = null) =>
        sections.Add(WriteFile(path, content, count, summary));

    /// <summary>Shortcut for a collection section: skips when empty, counts the items.</summary>
    public void WriteList<T>(string path, IReadOnlyCollection<T> items, string summary)
    {
        // An empty collection writes no file and gets no manifest entry, so an importer sees a
        // missing section rather than an empty list.
        if (items.Count == 0)
        {
            return;
        }

        Write(path, items, items.Count, summary);
    }

    /// <summary>Writes a file without listing it among the manifest's sections.</summary>
    public void WriteUnlisted(string path, object content) =>
        WriteFile(path, content, null, null);

    private SnapshotManifestSection WriteFile(string path, object content, int? count, string? summary)
    {
        // Manifest paths always use forward slashes; they are converted to the platform separator
        // only for the disk path.
        var fullPath = System.IO.Path.Combine(folder, path.Replace('/', System.IO.Path.DirectorySeparatorChar));
        // Creates nested folders such as sections/osc-triggers before writing.
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fullPath)!);
        var json = JsonConvert.SerializeObject(content, JsonSettings);
        // UTF8Encoding(false) omits the byte-order mark, so Bytes matches the file length exactly.
        var bytes = new System.Text.UTF8Encoding(false).GetBytes(json);
        // Overwrites any existing file at the same path.
        File.WriteAllBytes(fullPath, bytes);
        return new SnapshotManifestSection
        {
            Path = path,
            Bytes = bytes.Length,
            Count = count,
            Summary = summary
        };
    }
}

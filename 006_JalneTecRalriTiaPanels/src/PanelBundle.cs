using System.IO.Compression;
using System.Text;

namespace JalneTec.RalriTia.Panels;

/// <summary>What an export wrote: the images it packed, and those the reader could not supply.</summary>
public sealed record PanelExportResult(IReadOnlyList<string> Assets, IReadOnlyList<string> Missing);

/// <summary>An imported panel: its document and the images the bundle carried.</summary>
public sealed record PanelBundleContent(PanelDocument Document, IReadOnlyList<PanelBundleAsset> Assets);

/// <summary>
/// A panel packed for moving to another system: a zip holding the document as
/// <see cref="DocumentEntry"/> and each image it uses under <see cref="AssetFolder"/>. A bare
/// panel document is read as a bundle without images.
/// </summary>
public static class PanelBundle
{
    private const string DocumentEntry = "panel.json";
    private const string AssetFolder = "images/";

    /// <summary>
    /// The name when it is a plain file name that stays inside the folder it is combined with,
    /// else null.
    /// </summary>
    public static string? SafeFileName(string name)
    {
        if (string.IsNullOrWhiteSpace(name) || name != name.Trim() || name.Contains("..", StringComparison.Ordinal)
            || name.IndexOfAny(['/', '\\', ':']) >= 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
        {
            return null;
        }
        return name;
    }

    public static async Task<PanelExportResult> ExportAsync(PanelDocument document, Func<string, CancellationToken, Task<Stream?>> reader,
        Stream output, CancellationToken cancellationToken = default)
    {
        var packed = new List<string>();
        var missing = new List<string>();
        using (var zip = new ZipArchive(output, ZipArchiveMode.Create, leaveOpen: true))
        {
            var entry = zip.CreateEntry(DocumentEntry, CompressionLevel.Optimal);
            await using (var stream = entry.Open())
            {
                await stream.WriteAsync(Encoding.UTF8.GetBytes(PanelDocumentSerializer.Serialize(document)), cancellationToken);
            }

            // Several assets may share one file; it is packed once.
            foreach (var fileName in document.Assets.Select(x => x.FileName).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                await using var source = SafeFileName(fileName) is null ? null : await reader(fileName, cancellationToken);
                if (source is null)
                {
                    missing.Add(fileName);
                    continue;
                }
                await using var target = zip.CreateEntry(AssetFolder + fileName, CompressionLevel.Optimal).Open();
                await source.CopyToAsync(target, cancellationToken);
                packed.Add(fileName);
            }
        }
        return new PanelExportResult(packed, missing);
    }

    public static async Task<PanelBundleContent> ImportAsync(Stream input, CancellationToken cancellationToken = default)
    {
        using var buffer = new MemoryStream();
        await input.CopyToAsync(buffer, cancellationToken);
        var bytes = buffer.ToArray();

        // A zip starts with a local file header; anything else is taken as a bare document.
        if (bytes.Length < 4 || bytes[0] != 'P' || bytes[1] != 'K' || bytes[2] != 3 || bytes[3] != 4)
        {
            return new PanelBundleContent(PanelDocumentSerializer.Deserialize(Encoding.UTF8.GetString(bytes)), []);
        }

        try
        {
            using var zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read);
            var documentEntry = zip.GetEntry(DocumentEntry) ?? throw new PanelDocumentException($"The panel bundle holds no {DocumentEntry}.");
            string json;
            using (var reader = new StreamReader(documentEntry.Open(), Encoding.UTF8))
            {
                json = await reader.ReadToEndAsync(cancellationToken);
            }

            var assets = new List<PanelBundleAsset>();
            foreach (var entry in zip.Entries.Where(x => x.FullName.StartsWith(AssetFolder, StringComparison.Ordinal) && x.FullName.Length > AssetFolder.Length))
            {
                var fileName = SafeFileName(entry.FullName[AssetFolder.Length..])
                    ?? throw new PanelDocumentException($"The bundle image name '{entry.FullName}' is not a plain file name.");
                using var content = new MemoryStream();
                await using (var stream = entry.Open())
                {
                    await stream.CopyToAsync(content, cancellationToken);
                }
                assets.Add(new PanelBundleAsset(fileName, content.ToArray()));
            }
            return new PanelBundleContent(PanelDocumentSerializer.Deserialize(json), assets);
        }
        catch (InvalidDataException error)
        {
            throw new PanelDocumentException("The panel bundle is not a valid zip file: " + error.Message, error);
        }
    }
}

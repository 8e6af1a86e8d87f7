using System.Text.Json;
using JalneTec.RalriTia.Panels.State;

namespace JalneTec.RalriTia.Panels;

/// <summary>
/// Reads and writes panel documents as JSON. Reading upgrades a document of an older version
/// first, and any document that cannot be read is refused with a <see cref="PanelDocumentException"/>.
/// </summary>
public static class PanelDocumentSerializer
{
    private static readonly PanelJsonContext Compact = new(new JsonSerializerOptions(PanelJsonContext.Default.Options) { WriteIndented = false });

    public static string Serialize(PanelDocument document, bool indented = true)
        => JsonSerializer.Serialize(document, (indented ? PanelJsonContext.Default : Compact).PanelDocument);

    /// <summary>A panel as a client runs it, in compact form.</summary>
    public static string Serialize(PanelRuntimeData runtime)
        => JsonSerializer.Serialize(runtime, Compact.PanelRuntimeData);

    public static PanelDocument Deserialize(string json)
    {
        var current = PanelDocumentUpgrader.Upgrade(json ?? throw new PanelDocumentException("The panel document is empty."));
        PanelDocument? document;
        try
        {
            document = JsonSerializer.Deserialize(current, PanelJsonContext.Default.PanelDocument);
        }
        catch (Exception error) when (error is JsonException or NotSupportedException or InvalidOperationException)
        {
            throw new PanelDocumentException("The panel document cannot be read: " + error.Message, error);
        }
        // A record written as null has nothing to hold a widget's place.
        if (document is null || document.Records is null || document.Records.Values.Any(x => x is null))
        {
            throw new PanelDocumentException("The panel document is empty or holds an empty record.");
        }
        return document;
    }
}

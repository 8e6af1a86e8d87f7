using System;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace JalneTec.RalriTia.Panels;

/// <summary>A design save request: the server-mediated save the panels screen sends.</summary>
public sealed class PanelDesignSave
{
    /// <summary>The panel to replace.</summary>
    public int Id { get; init; }

    /// <summary>The hash of the saved document the design was loaded from, or null.</summary>
    public string? BaseHash { get; init; }

    /// <summary>Save even over a conflicting edit: the user decided to.</summary>
    public bool Force { get; init; }

    /// <summary>The edited document.</summary>
    public required PanelDocument Document { get; init; }

    /// <summary>Parses the request body; throws when it is not one.</summary>
    public static PanelDesignSave Parse(string json)
    {
        JsonObject root;
        // A body of JSON null parses to null and is rejected as empty. A body that is not an
        // object makes AsObject throw, and it is reported as invalid JSON.
        try { root = JsonNode.Parse(json)?.AsObject() ?? throw new ArgumentException("The save request is empty."); }
        catch (Exception ex) when (ex is JsonException or InvalidOperationException)
        { throw new ArgumentException("The save request is not valid JSON.", ex); }
        var document = root["document"] as JsonObject ?? throw new ArgumentException("The save request has no document.");
        // An id that is missing, not a number, or not an int reads as 0, so all of them fail the
        // positive-id check.
        var id = root["id"] is JsonValue idValue && idValue.TryGetValue(out int value) ? value : 0;
        if (id <= 0) throw new ArgumentException("The save request names no panel.");
        PanelDocument parsed;
        // The document is serialized back to text because the panel serializer takes a string. Its
        // own errors come out as ArgumentException, the one failure type this method throws.
        try { parsed = PanelDocumentSerializer.Deserialize(document.ToJsonString()); }
        catch (PanelDocumentException ex) { throw new ArgumentException(ex.Message, ex); }
        return new PanelDesignSave
        {
            Id = id,
            BaseHash = root["baseHash"] is JsonValue baseHash && baseHash.TryGetValue(out string? hash) ? hash : null,
            Force = root["force"] is JsonValue force && force.TryGetValue(out bool save) && save,
            Document = parsed,
        };
    }

    /// <summary>
    /// True when the save conflicts: the panel's snapshot moved on since the
    /// design was loaded, and the user did not force the save. A save with no
    /// base hash conflicts too unless the panel has no snapshot either, so a
    /// panel that already exists is not overwritten without the client's knowledge.
    /// </summary>
    public bool Conflicts(string? currentHash) => !Force &&
        !string.Equals(BaseHash ?? "", currentHash ?? "", StringComparison.Ordinal);
}

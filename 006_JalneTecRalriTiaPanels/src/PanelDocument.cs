using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.Panels;

/// <summary>
/// A panel: its canvas, theme and assets, and every page, layer and widget as a flat record map
/// keyed by id. The tree is spelled by each record's parent id and fractional order key.
/// </summary>
public sealed class PanelDocument
{
    /// <summary>The format version; <see cref="PanelDocumentUpgrader"/> brings older ones up to it.</summary>
    public int Version { get; set; } = 2;
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
    public PanelCanvasSize Canvas { get; set; } = new(1280, 800);

    /// <summary>Canvases authored for other size classes; a class without one uses <see cref="Canvas"/>.</summary>
    public Dictionary<PanelSizeClass, PanelCanvasSize>? CanvasVariants { get; set; }

    public PanelThemeRef Theme { get; set; } = new();
    public List<PanelAsset> Assets { get; set; } = [];
    public Dictionary<string, PanelRecord> Records { get; set; } = new(StringComparer.Ordinal);

    /// <summary>The pages in their order; the first is the one a panel opens on.</summary>
    [JsonIgnore]
    public IEnumerable<PanelPage> Pages => Sorted(Records.Values.OfType<PanelPage>());

    /// <summary>The record with the given id when it is a <typeparamref name="T"/>, else null.</summary>
    public T? Find<T>(string id) where T : PanelRecord
        => id is not null && Records.TryGetValue(id, out var record) ? record as T : null;

    /// <summary>The widgets directly under a page, layer or group widget, in their order.</summary>
    public IEnumerable<PanelWidget> WidgetsOf(string parentId)
        => Sorted(Records.Values.OfType<PanelWidget>().Where(x => string.Equals(x.ParentId, parentId, StringComparison.Ordinal)));

    /// <summary>The page's own layers and the document-level layers it shares, in their order.</summary>
    public IEnumerable<PanelLayer> LayersOf(PanelPage page)
        => Sorted(Records.Values.OfType<PanelLayer>().Where(x => x.ParentId is null
            ? page.SharedLayers?.Contains(x.Id) == true
            : string.Equals(x.ParentId, page.Id, StringComparison.Ordinal)));

    private static IEnumerable<T> Sorted<T>(IEnumerable<T> records) where T : PanelRecord
        => records.OrderBy(x => x.Order, StringComparer.Ordinal).ThenBy(x => x.Id, StringComparer.Ordinal);
}

/// <summary>
/// One entry of a document's record map. The <c>kind</c> property names the record type on the wire.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "kind")]
[JsonDerivedType(typeof(PanelPage), "page")]
[JsonDerivedType(typeof(PanelLayer), "layer")]
[JsonDerivedType(typeof(PanelWidget), "widget")]
public abstract class PanelRecord
{
    public string Id { get; set; } = "";

    /// <summary>The page, layer or group widget the record belongs to; null at document level.</summary>
    public string? ParentId { get; set; }

    /// <summary>A <see cref="FractionalIndex"/> key ordering the record among its siblings.</summary>
    public string Order { get; set; } = "";
}

/// <summary>One screen of a panel.</summary>
public sealed class PanelPage : PanelRecord
{
    public string? Name { get; set; }
    public PanelBackground? Background { get; set; }

    /// <summary>The wipe shown when the panel pages to this page.</summary>
    public PanelTransition? Transition { get; set; }

    public PanelIdleReturn? IdleReturn { get; set; }

    /// <summary>Ids of the document-level layers shown on this page too.</summary>
    public List<string>? SharedLayers { get; set; }

    /// <summary>The designer's alignment guides; they never move a visual.</summary>
    public List<PanelGuide>? Guides { get; set; }
}

/// <summary>A designer alignment guide across a page, at a design-unit position.</summary>
public sealed record PanelGuide(PanelGuideAxis Axis, double Position);

public enum PanelGuideAxis
{
    Vertical,
    Horizontal,
}

/// <summary>A rectangle in design units.</summary>
public readonly record struct PanelFrame(double X, double Y, double W, double H)
{
    [JsonIgnore]
    public double Right => X + W;

    [JsonIgnore]
    public double Bottom => Y + H;

    [JsonIgnore]
    public double CenterX => X + W / 2;

    [JsonIgnore]
    public double CenterY => Y + H / 2;
}

/// <summary>
/// How a widget follows its container when the container's size differs from the design.
/// The default scales the widget with the whole canvas.
/// </summary>
public sealed record PanelConstraints(HorizontalConstraint H = HorizontalConstraint.Scale, VerticalConstraint V = VerticalConstraint.Scale)
{
    public static PanelConstraints Default { get; } = new();
}

public enum HorizontalConstraint
{
    Scale,
    Left,
    Right,
    Center,
    Stretch,
}

public enum VerticalConstraint
{
    Scale,
    Top,
    Bottom,
    Center,
    Stretch,
}

/// <summary>The theme a document is drawn with, and the colours it overrides.</summary>
public sealed class PanelThemeRef
{
    public string Id { get; set; } = "dark-glass";
    public Dictionary<string, string>? Overrides { get; set; }
}

/// <summary>An image the document uses, kept by file name in the image folder.</summary>
public sealed class PanelAsset
{
    public string Id { get; set; } = "";
    public string FileName { get; set; } = "";
}

/// <summary>The designer's answer to a hit test: the record under the pointer, or none.</summary>
public sealed class PanelDesignHit
{
    public int Seq { get; set; }
    public string? Id { get; set; }
}

/// <summary>A command the designer sends, with the request its kind carries.</summary>
public sealed record PanelDesignCommand(PanelDesignCommandKind Kind, System.Text.Json.JsonElement? Request = null);

/// <summary>A widget joining, moving in or leaving a group; a null order removes it.</summary>
public sealed record PanelGroupMemberDelta(string GroupId, string WidgetId, string? Order);

/// <summary>A panel document that cannot be read or applied.</summary>
public sealed class PanelDocumentException : Exception
{
    public PanelDocumentException(string message) : base(message)
    {
    }

    public PanelDocumentException(string message, Exception innerException) : base(message, innerException)
    {
    }
}

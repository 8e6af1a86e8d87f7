/*
 * Turns one page of a panel document into absolute frames for a measured viewport, in one of two
 * modes. ResolveFrames checks the viewport and takes the stacked fallback only for the
 * phone-portrait class when the document has no phone canvas variant. Otherwise it scales the
 * chosen canvas uniformly into the viewport, centers it, and places each widget by its horizontal
 * and vertical constraints, recursing into children. The stacked mode ignores constraints and lays
 * widgets out as full-width rows in reading order, with each container holding a padded sub-stack.
 * Both modes fill one ordinal-keyed frames dictionary and an order list, which are returned in a
 * PanelLayoutResult.
 */
namespace JalneTec.RalriTia.Panels.Layout;

public sealed class PanelLayoutResult
{
    public required PanelLayoutMode Mode { get; init; }
    public required PanelSizeClass SizeClass { get; init; }
    public required double Scale { get; init; }
    public required PanelCanvasSize Canvas { get; init; }
    public required PanelFrame DesignBox { get; init; }
    public required PanelFrame Viewport { get; init; }
    /// <summary>
    /// Equals the viewport height in scaled mode; in stacked mode it can be taller when the rows
    /// overflow.
    /// </summary>
    public required double ContentHeight { get; init; }
    public required IReadOnlyDictionary<string, PanelFrame> Frames { get; init; }
    /// <summary>
    /// Holds widget ids only, in placement order; page and layer ids get frames but never appear
    /// here.
    /// </summary>
    public required IReadOnlyList<string> Order { get; init; }
    /// <summary>
    /// Throws for ids without a frame, which includes hidden widgets, their descendants and, in
    /// stacked mode, widgets on popup or invisible layers.
    /// </summary>
    public PanelFrame this[string id] => Frames[id];
}

/// <summary>
/// Core-owned layout contract. Resolves authored widget constraints for a
/// measured viewport and derives the editor-equivalent phone fallback. The editor
/// never decides whether phone collapse applies.
/// </summary>
public static class PanelLayoutEngine
{
    /// <summary>
    /// A width strictly below this counts as phone, and only when the viewport is also portrait.
    /// </summary>
    public const double PhoneMaxWidth = 600.0;
    public const double StackMargin = 16.0;
    public const double StackGap = 12.0;
    public const double StackGroupPadding = 12.0;
    public const double StackMinRowHeight = 48.0;

    /// <summary>
    /// A 400x800 viewport is PhonePortrait; 600x900 is Tablet because the width must be strictly
    /// below 600; 500x500 is Tablet because the height must exceed the width.
    /// </summary>
    public static PanelSizeClass Classify(double viewportWidth, double viewportHeight, bool isUnitDisplay)
    {
        if (isUnitDisplay) return PanelSizeClass.Panel;
        return viewportWidth < PhoneMaxWidth && viewportHeight > viewportWidth
            ? PanelSizeClass.PhonePortrait : PanelSizeClass.Tablet;
    }

    /// <summary>
    /// Falls back to the document's base canvas when there is no variant for the class.
    /// </summary>
    public static PanelCanvasSize CanvasFor(PanelDocument document, PanelSizeClass sizeClass)
        => document.CanvasVariants is not null && document.CanvasVariants.TryGetValue(sizeClass, out var canvas)
            ? canvas : document.Canvas;

    /// <summary>True when the fallback applies: phone class, no authored phone canvas.</summary>
    public static bool UsesStackedFallback(PanelDocument document, PanelSizeClass sizeClass)
        => sizeClass == PanelSizeClass.PhonePortrait && (document.CanvasVariants is null || !document.CanvasVariants.ContainsKey(PanelSizeClass.PhonePortrait));

    public static PanelLayoutResult ResolveFrames(PanelDocument document, PanelPage page, double viewportWidth, double viewportHeight, PanelSizeClass sizeClass)
    {
        // A zero size would give a zero scale, and an infinite one would give infinite offsets in
        // ResolveScaled.
        if (viewportWidth <= 0 || viewportHeight <= 0 || double.IsInfinity(viewportWidth) || double.IsInfinity(viewportHeight))
            throw new ArgumentOutOfRangeException(nameof(viewportWidth), "The viewport must have a positive, finite size.");
        return UsesStackedFallback(document, sizeClass)
            ? ResolveStacked(document, page, viewportWidth, viewportHeight, sizeClass)
            : ResolveScaled(document, page, viewportWidth, viewportHeight, sizeClass);
    }

    /// <summary>Back-compat overload resolving against the document's first page.</summary>
    public static PanelLayoutResult ResolveFrames(PanelDocument document, double viewportWidth, double viewportHeight, PanelSizeClass sizeClass)
        => ResolveFrames(document, document.Pages.FirstOrDefault() ?? new PanelPage { Id = "" }, viewportWidth, viewportHeight, sizeClass);

    /// <summary>Effective widget frame and constraints for a traversal class.</summary>
    public static (PanelFrame Frame, PanelConstraints Constraints, bool Hidden) Effective(PanelWidget widget, PanelSizeClass sizeClass)
    {
        // Frame and constraints override the base values independently, so a variant may set only
        // one of them; only a variant can hide a widget.
        if (widget.Variants is not null && widget.Variants.TryGetValue(sizeClass, out var variant))
            return (variant.Frame ?? widget.Frame, variant.Constraints ?? widget.Constraints, variant.Hidden);
        return (widget.Frame, widget.Constraints, false);
    }

    private static PanelLayoutResult ResolveScaled(PanelDocument document, PanelPage page, double viewportWidth, double viewportHeight, PanelSizeClass sizeClass)
    {
        var canvas = CanvasFor(document, sizeClass);
        // Scale fits the whole canvas inside the viewport. For a 1000x500 canvas in an 800x800
        // viewport, scale = min(0.8, 1.6) = 0.8, and the box below is (0, 200, 800, 400),
        // letterboxed vertically.
        var scale = Math.Min(viewportWidth / canvas.Width, viewportHeight / canvas.Height);
        var box = new PanelFrame((viewportWidth - canvas.Width * scale) / 2, (viewportHeight - canvas.Height * scale) / 2, canvas.Width * scale, canvas.Height * scale);
        var viewport = new PanelFrame(0, 0, viewportWidth, viewportHeight);
        var designRoot = new PanelFrame(0, 0, canvas.Width, canvas.Height);
        var frames = new Dictionary<string, PanelFrame>(StringComparer.Ordinal);
        var order = new List<string>();
        // An empty page id, as produced by the overload when the document has no pages, yields
        // empty frames and order but still reports scale and box.
        if (!string.IsNullOrEmpty(page.Id))
        {
            // The page and each layer occupy the full viewport rather than the design box. Their
            // widgets map the canvas onto the viewport and use the box only for the default
            // constraint case. Layer widgets are resolved after page widgets, so a repeated id
            // keeps the last frame but is listed twice in order.
            frames[page.Id] = viewport;
            ResolveChildren(document, page.Id, sizeClass, designRoot, viewport, box, scale, frames, order);
            foreach (var layer in document.LayersOf(page))
            {
                frames[layer.Id] = viewport;
                ResolveChildren(document, layer.Id, sizeClass, designRoot, viewport, box, scale, frames, order);
            }
        }
        return new PanelLayoutResult
        {
            Mode = PanelLayoutMode.Scaled, SizeClass = sizeClass, Scale = scale, Canvas = canvas, DesignBox = box,
            Viewport = viewport, ContentHeight = viewportHeight, Frames = frames, Order = order
        };
    }

    /// <summary>
    /// Depth-first: each widget is added to order before its children. A hidden widget is skipped
    /// before the recursion, so its whole subtree gets no frame.
    /// </summary>
    private static void ResolveChildren(PanelDocument document, string parentId, PanelSizeClass sizeClass,
        PanelFrame designContainer, PanelFrame resolvedContainer, PanelFrame scaleBox, double scale,
        Dictionary<string, PanelFrame> frames, List<string> order)
    {
        foreach (var widget in document.WidgetsOf(parentId))
        {
            var (design, constraints, hidden) = Effective(widget, sizeClass);
            if (hidden) continue;
            var resolved = Resolve(design, constraints, designContainer, resolvedContainer, scaleBox, scale);
            frames[widget.Id] = resolved;
            order.Add(widget.Id);
            // Containers: children resolve against the container's own origin and a centered scale box.
            var childScale = new PanelFrame(0, 0, design.W, design.H);
            var childResolved = new PanelFrame(0, 0, resolved.W, resolved.H);
            var childScaleBox = new PanelFrame((resolved.W - design.W * scale) / 2, (resolved.H - design.H * scale) / 2, design.W * scale, design.H * scale);
            ResolveChildren(document, widget.Id, sizeClass, childScale, childResolved, childScaleBox, scale, frames, order);
        }
    }

    /// <summary>Resolves one widget's native-resolution frame per constraint axis.</summary>
    public static PanelFrame Resolve(PanelFrame design, PanelConstraints constraints,
        PanelFrame designContainer, PanelFrame resolvedContainer, PanelFrame scaleBox, double scale)
    {
        double x;
        double width;
        // Left, Right and Center keep the scaled width and hold the left gap, right gap or center
        // offset against the resolved container. Stretch holds both gaps and lets the width absorb
        // the difference. Any other value positions against the scale box, so the widget moves
        // with the canvas as a whole. Example: a 1000-wide canvas in a 1600-wide viewport at scale
        // 1 gives a box X of 300; a widget at X 900 with width 100 lands at 1500 when Right and at
        // 1200 by default.
        switch (constraints.H)
        {
            case HorizontalConstraint.Left:
                width = design.W * scale;
                x = resolvedContainer.X + (design.X - designContainer.X) * scale;
                break;
            case HorizontalConstraint.Right:
                width = design.W * scale;
                x = resolvedContainer.Right - (designContainer.Right - design.Right) * scale - width;
                break;
            case HorizontalConstraint.Center:
                width = design.W * scale;
                x = resolvedContainer.CenterX + (design.CenterX - designContainer.CenterX) * scale - width / 2;
                break;
            case HorizontalConstraint.Stretch:
                var leftGap = (design.X - designContainer.X) * scale;
                var rightGap = (designContainer.Right - design.Right) * scale;
                x = resolvedContainer.X + leftGap;
                // With the same canvas, a Stretch widget at X 100 with width 800 keeps gaps of 100
                // on each side, so its width becomes 1600 - 200 = 1400. The width is clamped at
                // zero when the gaps exceed the container.
                width = Math.Max(0, resolvedContainer.W - leftGap - rightGap);
                break;
            default:
                width = design.W * scale;
                x = scaleBox.X + (design.X - designContainer.X) * scale;
                break;
        }
        double y;
        double height;
        // Mirrors the horizontal cases on the vertical axis, with Top, Bottom, Center, Stretch and
        // the scale-box default.
        switch (constraints.V)
        {
            case VerticalConstraint.Top:
                height = design.H * scale;
                y = resolvedContainer.Y + (design.Y - designContainer.Y) * scale;
                break;
            case VerticalConstraint.Bottom:
                height = design.H * scale;
                y = resolvedContainer.Bottom - (designContainer.Bottom - design.Bottom) * scale - height;
                break;
            case VerticalConstraint.Center:
                height = design.H * scale;
                y = resolvedContainer.CenterY + (design.CenterY - designContainer.CenterY) * scale - height / 2;
                break;
            case VerticalConstraint.Stretch:
                var topGap = (design.Y - designContainer.Y) * scale;
                var bottomGap = (designContainer.Bottom - design.Bottom) * scale;
                y = resolvedContainer.Y + topGap;
                height = Math.Max(0, resolvedContainer.H - topGap - bottomGap);
                break;
            default:
                height = design.H * scale;
                y = scaleBox.Y + (design.Y - designContainer.Y) * scale;
                break;
        }
        return new PanelFrame(x, y, width, height);
    }

    /// <summary>
    /// Uses scale 1 and the base canvas even when a canvas variant exists for the class, and reads
    /// only frames and the hidden flag from Effective, never constraints.
    /// </summary>
    private static PanelLayoutResult ResolveStacked(PanelDocument document, PanelPage page, double viewportWidth, double viewportHeight, PanelSizeClass sizeClass)
    {
        var frames = new Dictionary<string, PanelFrame>(StringComparer.Ordinal);
        var order = new List<string>();
        var viewport = new PanelFrame(0, 0, viewportWidth, viewportHeight);
        var contentHeight = viewportHeight;
        if (!string.IsNullOrEmpty(page.Id))
        {
            frames[page.Id] = viewport;
            // Page widgets and the widgets of visible non-popup layers are merged into one list,
            // so ReadingOrder interleaves them by design position. Popup or invisible layers
            // receive no frame at all.
            var roots = new List<PanelWidget>(document.WidgetsOf(page.Id));
            foreach (var layer in document.LayersOf(page))
                if (layer.Popup is null && layer.Visible) { frames[layer.Id] = viewport; roots.AddRange(document.WidgetsOf(layer.Id)); }
            // A 360-wide viewport gives rows of 360 - 32 = 328.
            var width = Math.Max(0, viewportWidth - StackMargin * 2);
            var bottom = StackRows(document, roots, sizeClass, StackMargin, StackMargin, width, frames, order);
            // The trailing margin is added below the last row, and the height never drops under
            // the viewport height.
            contentHeight = Math.Max(viewportHeight, bottom + StackMargin);
            // Layers and the page fill the content.
            foreach (var layer in document.LayersOf(page)) if (frames.ContainsKey(layer.Id)) frames[layer.Id] = new PanelFrame(0, 0, viewportWidth, contentHeight);
            frames[page.Id] = new PanelFrame(0, 0, viewportWidth, contentHeight);
        }
        return new PanelLayoutResult
        {
            Mode = PanelLayoutMode.Stacked, SizeClass = sizeClass, Scale = 1, Canvas = document.Canvas,
            DesignBox = viewport, Viewport = viewport, ContentHeight = contentHeight, Frames = frames, Order = order
        };
    }

    /// <summary>Places widgets as full-width rows (expanding containers include a padded sub-stack).</summary>
    private static double StackRows(PanelDocument document, IEnumerable<PanelWidget> widgets, PanelSizeClass sizeClass, double x, double y, double width, Dictionary<string, PanelFrame> frames, List<string> order)
    {
        // The cursor is the top of the next row; the method returns the bottom of the last row, or
        // y unchanged when there are no widgets.
        var cursor = y;
        var first = true;
        foreach (var widget in ReadingOrder(widgets, sizeClass))
        {
            if (!first) cursor += StackGap;
            first = false;
            var (design, _, _) = Effective(widget, sizeClass);
            // A container whose children are all hidden is sized as a leaf. Hidden top-level
            // widgets never reach here, because ReadingOrder drops them.
            var children = document.WidgetsOf(widget.Id).Where(c => !Effective(c, sizeClass).Hidden).ToList();
            order.Add(widget.Id);
            double height;
            if (children.Count > 0)
            {
                // Nested rows start at the padding in parent-relative coordinates. With two leaf
                // children of 48 each, they sit at 12 and 72, innerBottom is 120 and the container
                // height is 132.
                var innerBottom = StackRows(document, children, sizeClass, StackGroupPadding, StackGroupPadding, Math.Max(0, width - StackGroupPadding * 2), frames, order);
                height = innerBottom + StackGroupPadding;
            }
            else height = StackRowHeight(design, width);
            frames[widget.Id] = new PanelFrame(x, cursor, width, height);
            cursor += height;
        }
        return cursor;
    }

    /// <summary>Aspect-preserving row height, clamped so tiny aspects still stay tappable.</summary>
    public static double StackRowHeight(PanelFrame design, double width)
    {
        // The natural height follows the design aspect, is capped at the design height and is
        // floored at 48. A 200x100 design at width 328 has a natural height of 164, which is
        // capped to 100. A 400x40 design gives 32.8, which is raised to 48.
        if (design.W <= 0 || design.H <= 0) return StackMinRowHeight;
        var natural = design.H * width / design.W;
        return Math.Max(StackMinRowHeight, Math.Min(design.H, natural));
    }

    /// <summary>Reading order: design Y, then X, then source order as the stable tie-breaker.</summary>
    public static IReadOnlyList<PanelWidget> ReadingOrder(IEnumerable<PanelWidget> widgets, PanelSizeClass sizeClass)
    {
        // Index is the widget's position in the input before hidden widgets are filtered out, so
        // ties keep the source order.
        var list = widgets.Select((w, index) => (Widget: w, Index: index, Design: Effective(w, sizeClass).Frame, Hidden: Effective(w, sizeClass).Hidden))
            .Where(x => !x.Hidden).OrderBy(x => x.Design.Y).ThenBy(x => x.Design.X).ThenBy(x => x.Index).ToList();
        // Group into bands of widgets starting above the first one's center, then order each band by X.
        var result = new List<PanelWidget>(list.Count);
        // Each band opens with the topmost remaining widget, and later widgets join while their
        // top lies above its vertical center. For example, A (Y 0, H 100, X 200), B (Y 40, X 0)
        // and C (Y 60) give the band [B, A] and then C.
        var i = 0;
        while (i < list.Count)
        {
            var bandBottom = list[i].Design.CenterY;
            var band = new List<(PanelWidget Widget, int Index, PanelFrame Design, bool Hidden)>();
            // The empty-band test always admits the first widget, so each outer pass consumes at
            // least one entry and the loop ends.
            while (i < list.Count && (band.Count == 0 || list[i].Design.Y < bandBottom))
                band.Add(list[i++]);
            result.AddRange(band.OrderBy(x => x.Design.X).ThenBy(x => x.Index).Select(x => x.Widget));
        }
        return result;
    }
}

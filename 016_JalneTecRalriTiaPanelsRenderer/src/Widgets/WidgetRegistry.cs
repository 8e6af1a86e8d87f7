/*
 * Maps a widget record's type string to the view that renders it, using a fixed table of
 * constructors. Several types share one view: three use the button view, and two each use the
 * readout and list views. Create returns a placeholder view for any type not in the table.
 */
using System;
using System.Collections.Generic;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

public static class WidgetRegistry
{
    /// <summary>
    /// The table's keys are the type strings that have a real view, so callers can tell which
    /// records would become placeholders.
    /// </summary>
    public static IReadOnlyCollection<string> Implemented
    {
        get
        {
            return Factories.Keys;
        }
    }

    public static PanelWidgetView Create(PanelWidget record, PanelContext context)
    {
        if (Factories.TryGetValue(record.Type, out Func<PanelWidget, PanelContext, PanelWidgetView>? factory))
        {
            return factory(record, context);
        }

        // An unlisted type yields a placeholder rather than throwing or returning null.
        return new PlaceholderWidget(record, context);
    }

    /// <summary>
    /// Ordinal comparison makes the lookup case-sensitive. A record typed "Button" does not match
    /// "button" and falls through to the placeholder.
    /// </summary>
    private static readonly Dictionary<string, Func<PanelWidget, PanelContext, PanelWidgetView>> Factories =
        new(StringComparer.Ordinal)
        {
            ["button"] = (r, c) => new ButtonWidget(r, c),
            // sceneTile and nav records render on the button surface.
            ["sceneTile"] = (r, c) => new ButtonWidget(r, c),
            ["nav"] = (r, c) => new ButtonWidget(r, c),
            ["groupCard"] = (r, c) => new GroupCardWidget(r, c),
            ["label"] = (r, c) => new LabelWidget(r, c),
            ["icon"] = (r, c) => new IconWidget(r, c),
            ["image"] = (r, c) => new ImageWidget(r, c),
            ["clock"] = (r, c) => new ClockWidget(r, c),
            ["toggle"] = (r, c) => new ToggleWidget(r, c),
            ["intensitySlider"] = (r, c) => new IntensitySliderWidget(r, c),
            ["valueDisplay"] = (r, c) => new ReadoutWidget(r, c),
            ["statusChip"] = (r, c) => new ReadoutWidget(r, c),
            ["segmented"] = (r, c) => new SegmentedWidget(r, c),
            ["tabs"] = (r, c) => new TabsWidget(r, c),
            ["dpad"] = (r, c) => new DPadWidget(r, c),
            ["tunableWhite"] = (r, c) => new TunableWhiteWidget(r, c),
            ["colorControl"] = (r, c) => new ColorControlWidget(r, c),
            ["cueTransport"] = (r, c) => new CueTransportWidget(r, c),
            // schedule and browser records render on the generic list surface.
            ["schedule"] = (r, c) => new ListWidget(r, c),
            ["browser"] = (r, c) => new ListWidget(r, c),
            ["lockKeypad"] = (r, c) => new LockKeypadWidget(r, c),
        };
}

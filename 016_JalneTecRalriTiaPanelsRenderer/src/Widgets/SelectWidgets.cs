/*
 * Provides two pill-shaped selector widgets that share a styling pattern. SegmentedWidget puts an
 * optional label beside a rounded track split into equal segments; tapping a segment invokes the
 * part keyed by that option. TabsWidget reads tab entries from the "tabs" JSON array and switches
 * panel layers with a local ShowLayer action, rebuilding whenever the context reports a layer
 * change. Both highlight the active entry with the accent gradient and show a pressed brush while
 * held. Activate moves each one to the next entry, wrapping to the first.
 */
using JalneTec.RalriTia.Panels.Renderer.Icons;
using JalneTec.RalriTia.Panels.State;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

public sealed class SegmentedWidget : PanelWidgetView
{
    public SegmentedWidget(PanelWidget record, PanelContext context) : base(record, context) { }
    /// <summary>
    /// Interactive only when there is at least one option to pick.
    /// </summary>
    public override bool IsInteractive => Options().Count > 0;

    /// <summary>
    /// Live state items take priority. When there are none, each "options" string becomes an item
    /// whose key and label are that string, active when it equals State.Text ignoring case; e.g.
    /// options ["Low","High"] with text "high" marks "High" active.
    /// </summary>
    private IReadOnlyList<PanelStateItem> Options()
    {
        var state = State;
        if (state.Items is { Count: > 0 }) return state.Items;
        return Record.GetStrings("options").Select(x => new PanelStateItem(x, x,
            string.Equals(x, state.Text, StringComparison.OrdinalIgnoreCase))).ToList();
    }

    public override void Activate()
    {
        var options = Options();
        if (options.Count == 0) return;
        // FindIndex returns -1 when nothing is active, so (-1 + 1) % count picks the first option;
        // otherwise it wraps, e.g. active index 2 of 3 moves to 0.
        var current = options.ToList().FindIndex(x => x.Active);
        InvokePart(options[(current + 1) % options.Count].Key);
    }

    protected override void Build()
    {
        var label = Record.GetString("label");
        var options = Options();
        var frame = new Border { Padding = new Thickness(D(8), D(6), D(8), D(6)) };
        Surfaces.Style(frame, Context, LayoutScale, Record.Style.Variant, Accent, false, false, RadiusFor(Record.Style.Variant), opaque: Opaque);
        var grid = new Grid { ColumnSpacing = D(10) };
        // The label gets an auto-width first column only when it is non-empty; the track is then
        // placed in whichever column is last, the star-sized one.
        if (!string.IsNullOrEmpty(label))
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.Children.Add(MainText(label, "typography.label", Theme.Brush("color.text.primary"), TextAlignment.Center));
        }
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

        // The track is 12 units shorter than the frame, matching the frame's 6-unit top and bottom
        // padding, and is clamped to at least 1 so a tiny frame never gives a zero or negative
        // height.
        var trackHeight = Math.Max(1, D(FrameH - 12));
        var track = new Border
        {
            Background = Theme.Brush("color.surface.track"),
            CornerRadius = new CornerRadius(trackHeight / 2),
            Height = trackHeight,
            Padding = new Thickness(D(3))
        };
        var inner = new Grid { ColumnSpacing = D(2) };
        for (var index = 0; index < options.Count; index++)
        {
            var option = options[index];
            inner.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // The segment radius is the track radius minus the track's 3-unit padding, so the
            // corners nest inside the track; it is clamped at zero.
            var segment = new Border
            {
                CornerRadius = new CornerRadius(Math.Max(0, trackHeight / 2 - D(3))),
                Padding = new Thickness(D(6), 0, D(6), 0)
            };
            // Active options keep the accent gradient whether pressed or not; inactive ones show
            // the glass-pressed brush only while held.
            void Lighting(bool pressed) => segment.Background = option.Active
                ? Theme.Gradient("gradient.accent")
                : pressed ? Theme.Brush("color.surface.glassPressed") : new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            Lighting(false);
            var text = Text(option.Label, "typography.caption", Theme.Brush(option.Active ? "color.text.onFilled" : "color.text.secondary"));
            text.HorizontalAlignment = HorizontalAlignment.Stretch;
            segment.Child = text;
            // Disabled options are dimmed to 45% and excluded from hit testing, so they cannot be
            // pressed.
            segment.Opacity = option.Enabled ? 1 : 0.45;
            segment.IsHitTestVisible = option.Enabled;
            Grid.SetColumn(segment, index);
            inner.Children.Add(segment);
            WirePress(segment, segment, PanelSurfaceVariant.Glass, () => option.Active, () => InvokePart(option.Key), onPressedChanged: Lighting);
        }
        track.Child = inner;
        Grid.SetColumn(track, grid.ColumnDefinitions.Count - 1);
        grid.Children.Add(track);
        frame.Child = grid;
        Children.Add(Surfaces.WithShadow(frame, Context, LayoutScale, "shadow.card", false));
    }
}

public sealed class TabsWidget : PanelWidgetView
{
    /// <summary>
    /// Subscribes at construction and again on Loaded after first unsubscribing, so reloading never
    /// stacks duplicate handlers. Loaded also refreshes once to pick up layer changes made while
    /// unloaded, and Unloaded drops the handler.
    /// </summary>
    public TabsWidget(PanelWidget record, PanelContext context) : base(record, context)
    {
        Context.LayersChanged += OnLayersChanged;
        Loaded += (_, _) => { Context.LayersChanged -= OnLayersChanged; Context.LayersChanged += OnLayersChanged; OnLayersChanged(this, EventArgs.Empty); };
        Unloaded += (_, _) => Context.LayersChanged -= OnLayersChanged;
    }

    public override bool IsInteractive => ReadTabs().Count > 0;

    public override void Activate()
    {
        var tabs = ReadTabs();
        if (tabs.Count == 0) return;
        // Uses the same wrap as the segmented control: if no tab's layer is visible, FindIndex
        // gives -1 and the first tab is shown.
        var current = tabs.FindIndex(x => Context.IsLayerVisible(x.Layer));
        Show(tabs[(current + 1) % tabs.Count]);
    }

    private void OnLayersChanged(object? sender, EventArgs e)
    {
        // Skips rebuilding until a positive layout scale exists, i.e. before the first layout
        // pass.
        if (LayoutScale > 0) Rebuild();
    }

    private void Show(Tab tab) => Context.RunLocal(new PanelLocalAction { Kind = PanelLocalActionKind.ShowLayer, Target = tab.Layer });

    /// <summary>
    /// Returns an empty list when "tabs" is absent or not an array. Non-object items are skipped, a
    /// missing or non-string label or layer becomes an empty string, and a missing icon stays null.
    /// </summary>
    private List<Tab> ReadTabs()
    {
        var tabs = new List<Tab>();
        if (Record.Props.TryGetValue("tabs", out var value) && value.ValueKind == JsonValueKind.Array)
            foreach (var item in value.EnumerateArray().Where(x => x.ValueKind == JsonValueKind.Object))
            {
                var label = item.TryGetProperty("label", out var l) && l.ValueKind == JsonValueKind.String ? l.GetString() ?? "" : "";
                var icon = item.TryGetProperty("icon", out var i) && i.ValueKind == JsonValueKind.String ? i.GetString() : null;
                var layer = item.TryGetProperty("layer", out var layerValue) && layerValue.ValueKind == JsonValueKind.String ? layerValue.GetString() ?? "" : "";
                tabs.Add(new Tab(label, icon, layer));
            }
        return tabs;
    }

    protected override void Build()
    {
        var tabs = ReadTabs();
        // When no tab's layer is visible, the highlighted tab is found instead by matching its
        // label, ignoring case, to the state text or else the "previewText" prop.
        var hasLayers = tabs.Any(x => Context.IsLayerVisible(x.Layer));
        string? previewText = hasLayers ? null : State.Text ?? Record.GetString("previewText");
        double padding = D(4), trackHeight = Math.Max(1, D(FrameH));
        var frame = new Border { Padding = new Thickness(padding) };
        Surfaces.Style(frame, Context, LayoutScale, Record.Style.Variant, Accent, false, false, PillRadius(trackHeight), opaque: Opaque);
        var grid = new Grid { ColumnSpacing = D(4) };
        for (var index = 0; index < tabs.Count; index++)
        {
            var tab = tabs[index];
            var live = hasLayers ? Context.IsLayerVisible(tab.Layer) : string.Equals(tab.Label, previewText, StringComparison.OrdinalIgnoreCase);
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var textBrush = Theme.Brush(live ? "color.text.onFilled" : "color.text.primary");
            var segment = new Border { CornerRadius = new CornerRadius(Math.Max(0, trackHeight / 2 - padding)) };
            void Lighting(bool pressed) => segment.Background = live
                ? Theme.Gradient("gradient.accent")
                : pressed ? Theme.Brush("color.surface.glassPressed") : new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            Lighting(false);
            var content = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = D(8),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                IsHitTestVisible = false
            };
            if (tab.Icon is not null)
                content.Children.Add(Icon(tab.Icon, IconSize(PanelWidgetSize.Small), textBrush));
            // Each label gets an equal share of the frame's inner width minus 12 units, less the
            // icon size plus 8 units of spacing when the tab has an icon. E.g. with D scale 1,
            // frame width 300, padding 4 and 2 tabs: (300 - 8) / 2 - 12 = 134 units.
            var labelWidth = (D(FrameW) - padding * 2) / Math.Max(1, tabs.Count) - D(12) - (tab.Icon is null ? 0 : D(IconSize(PanelWidgetSize.Small)) + D(8));
            content.Children.Add(LimitWidth(MainText(tab.Label, "typography.label", textBrush, TextAlignment.Left), labelWidth));
            segment.Child = content;
            Grid.SetColumn(segment, index);
            grid.Children.Add(segment);
            // Pressing a tab runs ShowLayer for its layer; the layer change that follows triggers
            // OnLayersChanged, which rebuilds the widget and moves the highlight.
            WirePress(segment, segment, PanelSurfaceVariant.Glass, () => live, () => Show(tab), onPressedChanged: Lighting);
        }
        frame.Child = grid;
        Children.Add(Surfaces.WithShadow(frame, Context, LayoutScale, "shadow.card", false));
    }

    private sealed record Tab(string Label, string? Icon, string Layer);
}

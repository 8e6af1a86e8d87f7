/*
 * Draws a labelled on/off switch: a pill track holding a round knob, beside an optional icon and
 * label. Build sizes the pill from the frame and lays out the row. It routes presses on the card
 * to Tap, then calls UpdateSwitch without animation to show the current state. Later state changes
 * call UpdateSwitch with animation, which recolours the track and slides the knob between 0 and
 * travel. Build must therefore run first, because it sets the track, knobTransform and travel that
 * UpdateSwitch reads.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

/// <summary>A bounded two-state switch — a pill track carrying a round knob that slides across on state change. Active fills the pill with the accent gradient.</summary>
public sealed class ToggleWidget : PanelWidgetView
{
    private Border? track;
    private TranslateTransform? knobTransform;
    /// <summary>
    /// The knob's X offset when on: pill width minus knob minus its 3-unit margins on both sides.
    /// At scale 1 that is 52 − 24 − 6 = 22, before D.
    /// </summary>
    private double travel;

    public ToggleWidget(PanelWidget record, PanelContext context) : base(record, context) { }

    public override void OnStateChanged() => UpdateSwitch(animate: true);

    protected override void Build()
    {
        string text = Record.GetString("label") ?? "";
        string? icon = Record.GetString("icon");
        Brush ink = Theme.Brush("color.text.primary");

        // A bare switch (no label, no icon) drops its padding and shrinks to the frame; a crowded row
        // tightens padding and gap and shrinks the switch to fit.
        bool fit = text.Length == 0 && icon is null;
        double iconSize = icon is null ? 0 : IconSize(PanelWidgetSize.Medium);
        // The count of column gaps: label to switch, plus icon to label when there is an icon.
        int reserved = ((icon is null) ? 1 : 2);
        double pad = 14, gap = 10;
        // A bare switch scales to its frame width against a 56 baseline. A 40-wide frame gives
        // 40/56 ≈ 0.71, and anything 56 or wider stays at 1.
        double scale = fit ? Math.Min(1, FrameW / 56.0) : 1;
        // Tighten when the label would get under 56. Example with no icon: FrameW 140 leaves 140 −
        // 28 − 10 − 52 = 50, so pad becomes 8 and gap 6. The scale is then (140 − 16 − 6 − 56)/52
        // ≈ 1.19, clamped to 1. FrameW 110 gives 32/52 ≈ 0.62.
        if (!fit && text.Length > 0 && FrameW - 2 * pad - iconSize - reserved * gap - 52 < 56)
        {
            pad = 8; gap = 6;
            scale = Math.Clamp((FrameW - 2 * pad - iconSize - reserved * gap - 56) / 52, 0.62, 1);
        }
        // The height also caps the scale against a 30-unit pill with 8 units of slack. FrameH 30
        // gives 22/30 ≈ 0.73, and the scale never drops below 0.4.
        if (!fit) scale = Math.Min(scale, Math.Max(0.4, (FrameH - 8) / 30.0));

        var card = new Border { Padding = fit ? new(0) : new(D(pad), 0, D(pad), 0) };
        Surfaces.Style(card, Context, LayoutScale, Record.Style.Variant, Accent, false, false, RadiusFor(Record.Style.Variant), default, Opaque);

        var row = new Grid { ColumnSpacing = D(gap) };
        int labelColumn = 0;
        if (icon is not null)
        {
            row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
            row.Children.Add(Icon(icon, iconSize, ink)); labelColumn = 1;
        }
        row.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });

        var label = MainText(text, "typography.label", ink, TextAlignment.Left);
        label.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Stretch;
        Grid.SetColumn(label, labelColumn);
        row.Children.Add(label);

        double width = D(52 * scale), height = D(30 * scale), knobSize = D(24 * scale);
        travel = width - knobSize - D(6 * scale);
        knobTransform = new();
        var knob = new Ellipse
        {
            Width = knobSize,
            Height = knobSize,
            Fill = Theme.Brush("color.surface.thumb"),
            HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new(D(3 * scale), 0, 0, 0),
            RenderTransform = knobTransform,
            IsHitTestVisible = false
        };
        track = new Border
        {
            Width = width,
            Height = height,
            CornerRadius = new(height / 2),
            VerticalAlignment = VerticalAlignment.Center,
            Child = knob,
            IsHitTestVisible = false
        };
        // With no label column in use, the bare switch spans both columns and centres itself.
        if (fit) { track.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Center; Grid.SetColumnSpan(track, 2); }
        else Grid.SetColumn(track, labelColumn + 1);
        row.Children.Add(track);

        card.Child = row;
        Children.Add(Surfaces.WithShadow(card, Context, LayoutScale, "shadow.card", false));
        // The track and knob opt out of hit testing, so a press anywhere on the card reaches this
        // handler.
        WirePress(card, card, Record.Style.Variant, () => false, Tap);
        UpdateSwitch(animate: false);
    }

    private void UpdateSwitch(bool animate)
    {
        if (track == null || knobTransform == null) return;
        var on = State.Active;
        track.Background = on ? Theme.Gradient("gradient.accent") : Theme.Brush("color.surface.track");
        var target = on ? travel : 0;
        // Build uses this path so the first paint shows the knob already in place rather than
        // sliding.
        if (!animate) { knobTransform.X = target; return; }
        // No From value is set, so each new animation starts from the knob's current X. A reversal
        // mid-slide continues from where the knob is.
        var motion = new DoubleAnimation { To = target, Duration = new(TimeSpan.FromMilliseconds(Theme.Double("duration.release"))), EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut }, EnableDependentAnimation = true };
        Storyboard.SetTarget(motion, knobTransform);
        Storyboard.SetTargetProperty(motion, "X");
        var storyboard = new Storyboard();
        storyboard.Children.Add(motion);
        storyboard.Begin();
    }
}

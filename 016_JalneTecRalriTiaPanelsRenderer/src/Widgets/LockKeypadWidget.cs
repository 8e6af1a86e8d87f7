/*
 * Collects a PIN locally from a 3-by-4 grid of digit, delete and confirm keys and submits it
 * through InvokePart as "pin:" followed by the digits. The entered string is the shared state.
 * Press edits it, Submit sends and clears it, and UpdateDots redraws one ring per expected digit,
 * filling those already entered. The dots row is created in Build, so UpdateDots does nothing
 * before Build runs. Build calls it at the end to show any digits entered before a rebuild.
 */
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

/// <summary>
/// PIN keypad. Digits are collected locally and submitted as a "pin:" part
/// when the entry is complete or confirmed.
/// </summary>
public sealed class LockKeypadWidget : PanelWidgetView
{
    private StackPanel? dots;
    /// <summary>
    /// Survives rebuilds because Build never resets it.
    /// </summary>
    private string entered = "";

    public LockKeypadWidget(PanelWidget record, PanelContext context) : base(record, context) { }

    // The keypad handles its own input.
    public override bool IsInteractive => false;

    /// <summary>
    /// Defaults to 4, and the value is clamped to 1–12 and then truncated, so 0 gives 1, 20 gives
    /// 12 and 4.7 gives 4.
    /// </summary>
    private int Digits => (int)Math.Clamp(Record.GetDouble("digits", 4), 1, 12);

    protected override void Build()
    {
        Border panel = new() { Padding = new Thickness(D(12)) };
        Surfaces.Style(panel, Context, LayoutScale, Record.Style.Variant, Accent,
            false, false, RadiusFor(Record.Style.Variant), opaque: Opaque);

        Grid keys = new()
        {
            RowSpacing = D(8),
            ColumnSpacing = D(8)
        };
        // dots, then four number rows
        keys.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        for (int i = 0; i < 4; i++)
            keys.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        for (int i = 0; i < 3; i++)
            keys.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

        dots = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = D(10),
            HorizontalAlignment = HorizontalAlignment.Center,
            Height = D(28),
            IsHitTestVisible = false
        };
        Grid.SetColumnSpan(dots, 3);
        keys.Children.Add(dots);

        // The twelve keys fill rows 1–4 by index, with i / 3 giving the row offset and i % 3 the
        // column. So "delete" at index 9 lands at row 4, column 0, and "check" at index 11 at row
        // 4, column 2.
        string[] layout = ["1", "2", "3", "4", "5", "6", "7", "8", "9", "delete", "0", "check"];
        Brush labelBrush = Theme.Brush("color.text.primary");

        for (int i = 0; i < layout.Length; i++)
        {
            string key = layout[i];
            bool accent = key == "check";

            // Multi-character keys are drawn as icons named after the key, and single digits are
            // drawn as text.
            FrameworkElement face = key.Length > 1
                ? Icon(key, IconSize(PanelWidgetSize.Medium),
                    accent ? Theme.Brush("color.text.onFilled") : labelBrush)
                : Text(key, "typography.title", labelBrush);
            face.HorizontalAlignment = HorizontalAlignment.Center;
            face.VerticalAlignment = VerticalAlignment.Center;

            Border button = new() { Child = face };
            // Local function capturing this button and its accent flag. It is reused as the
            // pressedChanged callback so each key restyles itself on press and release.
            void Style(bool pressed) => Surfaces.Style(button, Context, LayoutScale,
                PanelSurfaceVariant.Raised, Accent, accent, pressed,
                Theme.Double("radius.button"));
            Style(false);

            WirePress(button, button, PanelSurfaceVariant.Raised,
                pressedProducer: () => accent,
                action: () => Press(key),
                pressedChanged: Style);

            Grid.SetRow(button, 1 + i / 3);
            Grid.SetColumn(button, i % 3);
            keys.Children.Add(button);
        }

        panel.Child = keys;
        Children.Add(Surfaces.WithShadow(panel, Context, LayoutScale, "shadow.card", false));
        UpdateDots();
    }

    private void Press(string key)
    {
        if (key == "delete")
        {
            // Delete on an empty entry changes nothing.
            if (entered.Length > 0) entered = entered[..^1];
        }
        else if (key == "check")
        {
            // Confirming early submits a partial entry, and with nothing entered Submit only
            // resets.
            Submit();
        }
        else if (entered.Length < Digits)
        {
            entered += key;
            // Submit as soon as the PIN is complete.
            if (entered.Length == Digits) Submit();
        }
        UpdateDots();
    }

    private void Submit()
    {
        // Empty entries are never sent, but the entry is cleared either way, so the following
        // UpdateDots shows all rings empty.
        if (entered.Length > 0) InvokePart("pin:" + entered);
        entered = "";
    }

    private void UpdateDots()
    {
        if (dots is null) return;
        dots.Children.Clear();

        double size = D(14);
        for (int i = 0; i < Digits; i++)
        {
            // Dots below the entered length use the accent brush and the rest are transparent
            // rings. The stroke width is kept at least 1 when D scales it down.
            dots.Children.Add(new Ellipse
            {
                Width = size,
                Height = size,
                Fill = i < entered.Length ? AccentBrush : new SolidColorBrush(Microsoft.UI.Colors.Transparent),
                Stroke = Theme.Brush("color.surface.outline"),
                StrokeThickness = Math.Max(1, D(1.5)),
                VerticalAlignment = VerticalAlignment.Center
            });
        }
    }
}

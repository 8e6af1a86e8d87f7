using JalneTec.RalriTia.Panels.Renderer.Icons;
using JalneTec.RalriTia.Panels.Renderer.Theming;
using JalneTec.RalriTia.Panels.State;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

/// <summary>
/// Base for a concrete widget's framework-form presenter: a light-weight element the canvas
/// materialises, sizes and hit-tests apart from the selection chrome (§4.2). Widgets draw with the
/// same shared primitives as the card shell so every style summons the same surface family.
/// </summary>
public abstract class PanelWidgetView : Grid
{
    protected PanelWidgetView(PanelWidget record, PanelContext context)
    {
        Record = record;
        Context = context;
    }
    public PanelWidget Record { get; }
    public PanelContext Context { get; }
    public PanelTheme Theme => Context.Theme;
    public PanelWidgetState State => Context.State.GetState(Record.Id);
    /// <summary>Design-px → device-px multiplier for the current scale.</summary>
    public double LayoutScale { get; private set; }
    /// <summary>A grid's child pane (§2.4.11): non-null on the view the canvas parents member widgets
    /// into, the one a grid member hosts in instead of the canvas.</summary>
    public virtual Microsoft.UI.Xaml.Controls.Canvas? ChildHost => null;
    /// <summary>True when materialised inside a popup sheet (§3.5 2066): its surfaces draw opaque.</summary>
    public bool InPopup { get; internal set; }

    /// <summary>No translucent blur exists here, so opacity resolves to an opaque surface (§3.5): the
    /// reduced-transparency switch (which covers every window) or surfaces drawn inside a popup sheet
    /// (§2.10.4).</summary>
    protected bool Opaque => Context.ReducedTransparency || (InPopup && Context.Effects.OpaquePopup);

    /// <summary>A pressable widget (§2.5): any control the operator presses or turns to set a value.</summary>
    public virtual bool IsInteractive => Record.Binding is { Tap: not null } or { Local: not null }
        or { Continuous: not null } or { Parts.Count: > 0 };

    /// <summary>Canvas route for an inert widget with an enabled action (§2.5 2025): the same thing
    /// as pressing it.</summary>
    public virtual void Activate() => Tap();

    /// <summary>True for a granular pressable (§4.5.5): a stepper, a log stepper, a list, a toggle —
    /// anything whose value the rotary knob adjusts by a signed step. The rotary reaches only the
    /// picked widget's own controls, nothing off screen (D20: one face, no off-screen roles).</summary>
    public virtual bool CanAdjust => false;

    /// <summary>True when the knob can move the picked widget's value: an enabled, adjustable widget
    /// that is interactive or carries a control value.</summary>
    public bool TakesKnob => CanAdjust && State.Enabled && (IsInteractive
        || !(Record.Binding?.State?.ControlValue is null or ""));

    /// <summary>Wired by the canvas (§4.5.4): a dial's drag moved its value, so the picked chrome
    /// re-measures instead of waiting for the next selection change (41747).</summary>
    internal Action? Touched { get; set; }

    /// <summary>Announces a drag's change (41747); widget attribution is left to the canvas.</summary>
    protected void NotifyTouched() => Touched?.Invoke();

    /// <summary>Adjusts the value by a signed delta, repeats capped by the engine; true when anything
    /// happened. The base is inert — each migrated widget overrides it with its own rule.</summary>
    public virtual bool AdjustBy(double delta) => false;

    /// <summary>
    /// Ensures the element is materialised at <paramref name="scale"/> design px: a scale change
    /// (Reduce Motion snaps a resize as one atomic swap, §3.5 §9) or a size change rebuilds the visual
    /// tree so enumeration, annotation and benches all see the mirror at that size.
    /// </summary>
    public void ApplyScale(double scale)
    {
        // The 1e-4 tolerance keeps float noise in a recomputed scale from forcing a rebuild; a
        // resize alone still rebuilds at the same scale.
        if (Math.Abs(scale - LayoutScale) < 1e-4 && !SizeChangedSinceBuild()) return;
        LayoutScale = scale;
        Rebuild();
    }

    /// <summary>Rebuilds from the record — the sampler's live hook (§4.2), routed through the same
    /// materialise path the canvas uses. A view not yet at a scale is left alone.</summary>
    public void Refresh()
    {
        // LayoutScale stays 0 until the first ApplyScale, so a refresh before then would build
        // every metric at zero size.
        if (LayoutScale > 0d) Rebuild();
    }

    /// <summary>An engine state change while materialised (§2.1.2) rebuilds the view, so its visuals
    /// track the live values; a widget may override this to repaint in place.</summary>
    public virtual void OnStateChanged()
    {
        // Same guard as Refresh: a state change before the first scale is ignored, and ApplyScale
        // builds the current state later.
        if (LayoutScale > 0d) Rebuild();
    }

    /// <summary>Builds the widget's visual tree at the current scale.</summary>
    protected abstract void Build();

    /// <summary>Clears children, builds at the current scale, and applies enabled/disabled.</summary>
    protected void Rebuild()
    {
        // The size is captured before Build so a resize that lands during the build still reads as
        // a change on the next ApplyScale.
        builtSize = (Width, Height);
        // Build appends to Children, so clearing first keeps a rebuild from stacking a second copy
        // of the tree.
        Children.Clear();
        Build();
        // Disabled widgets dim to 45% and stop taking hits, and this runs after Build so no
        // widget's Build can leave it overridden.
        Opacity = State.Enabled ? 1d : 0.45;
        IsHitTestVisible = State.Enabled;
    }

    /// <summary>The element's Width/Height at the last build, compared against to detect a resize.</summary>
    private (double W, double H) builtSize = (double.NaN, double.NaN);
    /// <summary>A design-unit value scaled to the current zoom.</summary>
    protected double D(double designUnits) => designUnits * LayoutScale;

    /// <summary>The accent token the tint role resolves to, defaulting like the renderer.</summary>
    protected string Accent => Theme.Has("color.accent." + Record.Style.Accent)
        ? Record.Style.Accent : "primary";

    protected Brush AccentBrush => Theme.Brush("color.accent." + Accent);

    protected double RadiusFor(PanelSurfaceVariant variant) =>
        SurfaceRadius(variant == PanelSurfaceVariant.Card
            ? Theme.Double("radius.card") : Theme.Double("radius.button"));

    /// <summary>A rounded rectangle's corner radius: 2067's token default unless the style's corner
    /// enum overrides it. Square forces zero; Pill is geometry (⌊short-side px / 2⌋, 2034) and
    /// recomputes on every measure via the short-side axis.</summary>
    protected double SurfaceRadius(double widgetDefault) => Record.Style.Corner switch
    {
        PanelCorner.Square => 0d,
        PanelCorner.Subtle => Theme.Double("radius.small"),
        PanelCorner.Soft => Theme.Double("radius.button"),
        PanelCorner.Strong => Theme.Double("radius.card"),
        PanelCorner.Pill => PillRadius(ShortSidePx()),
        _ => widgetDefault,
    };

    /// <summary>Design-unit frame: device px ÷ the applied scale (exact because the multiplier is
    /// uniform, §3.5 §9); falls back to the record before the scale lands.</summary>
    protected double FrameW => !double.IsNaN(Width) && !(LayoutScale <= 0)
        ? Width / LayoutScale : Record.Frame.W;

    /// <summary>
    /// The "!(LayoutScale &lt;= 0)" form also rejects a NaN scale, so the frame falls back to the
    /// record instead of dividing by it.
    /// </summary>
    protected double FrameH => !double.IsNaN(Height) && !(LayoutScale <= 0)
        ? Height / LayoutScale : Record.Frame.H;

    /// <summary>
    /// For example, a 40×24 design frame at scale 2 gives 48 device px, and PillRadius turns that
    /// back into 12 design units.
    /// </summary>
    private double ShortSidePx() => Math.Max(0d, Math.Min(FrameW, FrameH) * LayoutScale);

    /// <summary>True when an engine resize has landed past the last build (Reduce Motion's swap,
    /// §3.5 §9) — the tolerance absorbs layout rounding so identical sizes never rebuild.</summary>
    private bool SizeChangedSinceBuild() =>
        LayoutScale > 0 && (Differs(Width, builtSize.W) || Differs(Height, builtSize.H));

    /// <summary>
    /// NaN only matches NaN, so the first sized layout after a build at an unset size counts as a
    /// change; 0.5 px absorbs layout rounding.
    /// </summary>
    private static bool Differs(double a, double b) =>
        double.IsNaN(a) != double.IsNaN(b) || (!double.IsNaN(a) && Math.Abs(a - b) > 0.5);

    protected double IconSize(PanelWidgetSize size) => Theme.Double(size switch
    {
        PanelWidgetSize.Compact => "size.icon.sm",
        PanelWidgetSize.Large => "size.icon.lg",
        _ => "size.icon.md",
    });

    protected static string LabelTypography(PanelWidgetSize size) => size switch
    {
        PanelWidgetSize.Compact => "typography.caption",
        PanelWidgetSize.Large => "typography.title",
        _ => "typography.label",
    };

    /// <summary>The style's size-matched role typography (§3.5 4018) — caption/label/title — unless
    /// the theme lacks it (a punch/steel sheet has no title token), then the caller's own
    /// fallback keeps the control's standard metrics.</summary>
    protected string TypographyOr(string fallback)
    {
        var role = Record.Style.Typography;
        // A role counts only when its fontSize entry exists, so a theme that names a role without
        // metrics still falls back.
        return role is not null && Theme.Has("typography." + role + ".fontSize")
            ? "typography." + role : fallback;
    }

    /// <summary>The widget's centre label (§3.5 4027 Font-size / Text-colour / Font-weight, 40043):
    /// the style's role typography, text colour, font size and weight over the control's own
    /// defaults. Every centre label flows through here, so corrections land on every control alike.</summary>
    protected TextBlock MainText(string text, string fallbackToken, Brush foreground,
        TextAlignment alignment = TextAlignment.Left) =>
        Text(text, TypographyOr(fallbackToken), TextColorOr(foreground), alignment,
            Record.Style.FontSize, Record.Style.FontWeight);

    /// <summary>The style's text colour — an explicit #RRGGBB or a color.* token — else the control's
    /// own brush; an unknown role reads as unset.</summary>
    protected Brush TextColorOr(Brush fallback)
    {
        var role = Record.Style.TextColor;
        // Blank or whitespace means unset; an unparseable hex or unknown token also falls back
        // rather than failing.
        if (string.IsNullOrWhiteSpace(role)) return fallback;
        if (role.StartsWith('#'))
            return PanelTheme.TryParseHex(role, out var argb)
                ? new SolidColorBrush(argb) : fallback;
        return Theme.Has("color." + role) ? Theme.Brush("color." + role) : fallback;
    }

    /// <summary>The centre label's font size (§3.5 2027, 40043): the style's own point size when set,
    /// else the control's token metrics.</summary>
    protected double MainFontSize(string fallbackToken) =>
        Record.Style.FontSize is { } px && px > 0d
            ? px : Theme.Typography(TypographyOr(fallbackToken)).FontSize;

    protected TextBlock Text(string text, string typographyToken, Brush foreground,
        TextAlignment alignment = TextAlignment.Left, double? sizeOverride = null,
        PanelFontWeight? weightOverride = null)
    {
        var typo = Theme.Typography(typographyToken);
        // Only a positive override counts; null, zero or negative keep the token's size.
        var size = sizeOverride is > 0 ? sizeOverride.Value : typo.FontSize;
        var weight = weightOverride switch
        {
            PanelFontWeight.Light => 300d,
            PanelFontWeight.Regular => 400d,
            PanelFontWeight.Medium => 500d,
            PanelFontWeight.Bold => 700d,
            _ => typo.FontWeight,
        };
        // The scaled size is floored at 1 so a tiny zoom never hands the text block a zero or
        // negative font size.
        var fontSize = Math.Max(1d, size * LayoutScale);
        var block = new TextBlock
        {
            Text = text,
            Foreground = foreground,
            FontFamily = Theme.Font(typo.FontFamily, weight),
            FontWeight = PanelTheme.Weight(weight),
            FontSize = fontSize,
            TextAlignment = alignment,
            TextTrimming = TextTrimming.CharacterEllipsis,
            TextWrapping = TextWrapping.NoWrap,
            VerticalAlignment = VerticalAlignment.Center,
            IsHitTestVisible = false,
            Tag = fontSize,
        };
        // Token spacing is in px, while CharacterSpacing is in 1/1000 em: 0.5 px on a 16 px font
        // gives round(31.25) = 31.
        if (typo.LetterSpacing != 0d && size > 0d)
            block.CharacterSpacing = (int)Math.Round(typo.LetterSpacing / size * 1000d);
        // The unscaled full size is captured here and in Tag, so each refit starts from it rather
        // than compounding an earlier shrink.
        block.SizeChanged += (_, e) => FitText(block, fontSize, e.NewSize.Width);
        // A text change refits at low priority, after layout has given the block its new
        // ActualWidth.
        block.RegisterPropertyChangedCallback(TextBlock.TextProperty, (_, _) =>
            block.DispatcherQueue?.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Low,
                () => FitText(block, fontSize, block.ActualWidth)));
        block.IsTextTrimmedChanged += (_, _) =>
        {
            // Only a trim at full size refits; once shrunk, a further trim at the 75% floor would
            // loop through FitText again.
            if (block.IsTextTrimmed && block.FontSize >= fontSize)
                FitText(block, fontSize, block.ActualWidth);
        };
        return block;
    }

    /// <summary>Restores the full size, measures the text unbounded, and shrinks it to fit the
    /// available width (capped by MaxWidth), never below 75% of the full size.</summary>
    private static void FitText(TextBlock block, double fullSize, double available)
    {
        var cap = block.MaxWidth;
        // MaxWidth set by LimitWidth bounds the fit; with no measured width yet, the cap alone is
        // used.
        if (!double.IsInfinity(cap) && cap > 0) available = available > 0 ? Math.Min(available, cap) : cap;
        if (available <= 0) return;
        // The cap and font size are lifted so the measure reports the text's natural full-size
        // width, then the cap is put back.
        block.MaxWidth = double.PositiveInfinity;
        block.FontSize = fullSize;
        block.Measure(new Windows.Foundation.Size(double.PositiveInfinity, double.PositiveInfinity));
        var desired = block.DesiredSize.Width;
        block.MaxWidth = cap;
        // Shrinks in proportion to the overflow, floored at 75%: 200 px of text in 150 px at 20 pt
        // gives 15 pt; in 100 px it stops at 15 pt too.
        if (desired > available + 0.5)
            block.FontSize = Math.Max(fullSize * 0.75, fullSize * available / desired);
    }

    /// <summary>Caps a centre label's width (§2.3 MainFrame, 3001) and re-fits it against the cap
    /// (<see cref="FitText"/>), so a value that overflows shrinks rather than clipping; short
    /// glyphs keep their measured width.</summary>
    protected static TextBlock LimitWidth(TextBlock block, double maxWidthPx)
    {
        block.MaxWidth = Math.Max(1d, maxWidthPx);
        // Tag holds the full scaled size that Text set; a block not made by Text only takes the
        // cap.
        if (block.Tag is double full) FitText(block, full, block.MaxWidth);
        return block;
    }

    protected FrameworkElement Icon(string name, double sizeDesign, Brush tint) =>
        PanelIcons.Create(name, D(sizeDesign), tint);

    /// <summary>Wires press handling on a surface: the hit element captures the pointer, the surface
    /// restyles while held, and the engine receives press and release invocations. A short release
    /// inside the bounds taps; a hold-to-confirm binding taps once its hold elapses instead, and a
    /// repeating widget taps after a delay and then at an interval for as long as it is held.</summary>
    /// <param name="rawColor">A per-instance colour handed to the surface style.</param>
    /// <param name="widgetPress">Sends press/release invocations to the engine and reads the
    /// binding's confirm and repeat settings.</param>
    /// <param name="repeat">The widget auto-repeats while held (§2.5 2041), whatever its binding says.</param>
    /// <param name="restyle">The widget's own restyle hook, called with the pressed state in place
    /// of the shared surface style.</param>
    protected void WirePress(FrameworkElement hit, Border surface, PanelSurfaceVariant variant,
        Func<bool> isActive, Action? onTap, Color? rawColor = null, bool widgetPress = true,
        bool repeat = false, Action<bool>? restyle = null)
    {
        var feedback = new PressFeedback(surface, Context);
        // A hold-to-confirm binding taps once its hold elapses, not on release.
        var holdToConfirm = widgetPress && Record.Binding is { Confirm: { Kind: PanelConfirmKind.Hold } cf, Local: null } && cf.Kind == PanelConfirmKind.Hold;
        var repeats = repeat || (widgetPress && (Record.Binding?.Repeat ?? false));
        var pressed = false;
        var consumed = false;
        Microsoft.UI.Xaml.DispatcherTimer? timer = null;
        void Restyle()
        {
            if (restyle is not null) { restyle(pressed); return; }
            Surfaces.Style(surface, Context, LayoutScale, variant, Accent, isActive(), pressed,
                RadiusFor(variant), rawColor, Opaque);
        }
        void CancelTimer() { timer?.Stop(); timer = null; }
        hit.PointerPressed += (_, e) =>
        {
            pressed = true;
            // Reset on each press so a hold or repeat from the previous press cannot swallow this
            // press's tap.
            consumed = false;
            // Capture keeps release arriving here after the pointer leaves the bounds; the tap is
            // then dropped by the bounds check.
            hit.CapturePointer(e.Pointer);
            feedback.SetPressed(true);
            Restyle();
            e.Handled = true;
            if (holdToConfirm)
            {
                timer = new Microsoft.UI.Xaml.DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(Theme.DoubleOr("duration.hold", 800))
                };
                timer.Tick += (_, _) =>
                {
                    CancelTimer();
                    if (!pressed) return;
                    // Marked consumed so the following release does not tap a second time.
                    consumed = true;
                    feedback.SetPressed(false);
                    onTap?.Invoke();
                };
                timer.Start();
                // A hold-to-confirm press sends no press invocation, matching the release that is
                // skipped.
                return;
            }
            if (widgetPress) _ = Context.State.InvokeAsync(Record.Id, new PanelInvocation(PanelInvocationKind.Press));
            if (repeats)
            {
                var first = true;
                timer = new Microsoft.UI.Xaml.DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(Theme.Double("duration.repeatDelay")),
                };
                timer.Tick += (_, _) =>
                {
                    // A tick queued after release stops the timer instead of firing a late tap.
                    if (!pressed) { CancelTimer(); return; }
                    if (first)
                    {
                        first = false;
                        // The first tick ends the initial delay; later ticks use the shorter
                        // repeat interval.
                        timer.Interval = TimeSpan.FromMilliseconds(Theme.Double("duration.repeatInterval"));
                    }
                    consumed = true;
                    onTap?.Invoke();
                };
                timer.Start();
            }
        };
        void ReleasePress(Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
            // Release, cancel and capture loss can all arrive for one press; the flag makes only
            // the first one run.
            if (!pressed) return;
            pressed = false;
            CancelTimer();
            hit.ReleasePointerCapture(e.Pointer);
            feedback.SetPressed(false);
            Restyle();
            // Up bracket; a hold-to-confirm press sends none.
            if (widgetPress && !holdToConfirm) _ = Context.State.InvokeAsync(Record.Id, new PanelInvocation(PanelInvocationKind.Release));
        }
        hit.PointerReleased += (_, e) =>
        {
            // ReleasePress clears pressed, so the prior value is kept to decide whether this
            // release may tap.
            var wasPressed = pressed;
            ReleasePress(e);
            // A short release inside the bounds taps, unless a hold or repeat already fired.
            if (wasPressed && !consumed && !holdToConfirm)
            {
                var p = e.GetCurrentPoint(hit).Position;
                // Position is relative to hit, so a release dragged outside its bounds cancels the
                // tap.
                if (p.X >= 0 && p.Y >= 0 && p.X <= hit.ActualWidth && p.Y <= hit.ActualHeight)
                    onTap?.Invoke();
            }
            e.Handled = true;
        };
        hit.PointerCanceled += (_, e) => ReleasePress(e);
        hit.PointerCaptureLost += (_, e) => ReleasePress(e);
        // Stops a running hold or repeat timer when the element leaves the tree, so it never fires
        // onTap afterwards.
        hit.Unloaded += (_, _) => CancelTimer();
    }

    /// <summary>
    /// A short tap dispatch for controls that carry no record action — direct re-tap to the engine
    /// (definition §4.2 2013), which fires the matching <c>widgetTap</c> event.
    /// </summary>
    protected void Tap() => Context.TapAsync(Record);

    /// <summary>
    /// Invokes one named part of the widget's binding on the engine.
    /// </summary>
    protected void InvokePart(string part) =>
        Context.State.InvokeAsync(Record.Id, new PanelInvocation(PanelInvocationKind.Part, part));

    /// <summary>
    /// Fully rounded end caps: corner radius = ⌊H/2⌋ device px across the axis, in each form's own
    /// coordinate space (2034). Zoom changes (spec §9's CornerRadius restamp) and device resolution
    /// (layout pass on DPI change) both recompute every measure — the radius is pure geometry.
    /// </summary>
    protected double PillRadius(double heightPx) => heightPx / 2d / Math.Max(LayoutScale, 1e-4);
}

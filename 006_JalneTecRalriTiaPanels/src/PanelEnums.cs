namespace JalneTec.RalriTia.Panels;

/// <summary>The kind of screen a panel is laid out for.</summary>
public enum PanelSizeClass
{
    /// <summary>A unit's own display, always laid out as designed.</summary>
    Panel,
    Tablet,
    PhonePortrait,
}

/// <summary>
/// What a client must do after a document change, from cheapest to costliest: the order is the
/// numeric order, and a delta reports the highest kind among its changes.
/// </summary>
public enum PanelDeltaKind
{
    None,
    Layout,
    Theme,
    Rebuild,
    Reload,
}

public enum PanelIssueSeverity
{
    Warning,
    Error,
}

public enum PanelConfirmKind
{
    /// <summary>A dialog asks before the output is sent.</summary>
    Ask,

    /// <summary>The widget must be held before the output is sent.</summary>
    Hold,
}

public enum PanelWidgetSize
{
    Compact,
    Small,
    Md,
    Medium,
    Large,
}

public enum PanelCorner
{
    Square,
    Subtle,
    Soft,
    Strong,
    Pill,
}

public enum PanelFontWeight
{
    Light,
    Regular,
    Medium,
    Bold,
}

public enum PanelSurfaceVariant
{
    Regular,
    Filled,
    Tonal,
    Outline,
    Ghost,
    Flat,
    Glass,
    Raised,
    Recessed,
    Elevated,
    Card,
    Accent,
}

public enum PanelBackgroundKind
{
    Color,
    Gradient,
    Image,
    Blur,
}

public enum PanelTransitionKind
{
    None,
    Fade,
    SlideLeft,
    SlideRight,
    SlideUp,
    SlideDown,
    PushUp,
    PushDown,
    Scale,
    Modal,
}

public enum PanelLocalActionKind
{
    Page,
    Back,
    Home,
    OpenLayer,
    CloseLayer,
    ToggleLayer,
    ShowLayer,
    SelectSibling,
}

/// <summary>Where a popup layer sits on its page.</summary>
public enum PanelDock
{
    Center,
    Top,
    Bottom,
    Left,
    Right,
}

/// <summary>How quickly a turned knob speeds up the value it adjusts.</summary>
public enum PanelKnobAcceleration
{
    Linear,
    Balanced,
    Normal,
}

namespace JalneTec.RalriTia.Panels.Layout;

public enum PanelLayoutMode
{
    /// <summary>The canvas scaled uniformly into the viewport, each widget following its constraints.</summary>
    Scaled,

    /// <summary>The phone fallback: widgets as full-width rows in reading order.</summary>
    Stacked,
}

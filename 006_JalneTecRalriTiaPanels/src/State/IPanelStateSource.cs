namespace JalneTec.RalriTia.Panels.State;

/// <summary>The live state a panel shows, and the way a panel acts on it.</summary>
public interface IPanelStateSource
{
    /// <summary>Raised with the ids of the widgets whose state changed.</summary>
    event EventHandler<PanelStateChangedEventArgs>? StateChanged;

    /// <summary>The widget's current state; an unknown widget has the default state.</summary>
    PanelWidgetState GetState(string widgetId);

    Task InvokeAsync(string widgetId, PanelInvocation invocation, CancellationToken cancellationToken = default);

    Task SetValueAsync(string widgetId, double value, CancellationToken cancellationToken = default);

    Task SetColorAsync(string widgetId, string color, CancellationToken cancellationToken = default);
}

/// <summary>What a user did to a widget.</summary>
public enum PanelInvocationKind
{
    Tap,
    /// <summary>A tap on one named part of the widget, such as an option or a transport button.</summary>
    Part,
    SetPart = Part,
    Press,
    PressStart = Press,
    Release,
    PressEnd = Release,
}

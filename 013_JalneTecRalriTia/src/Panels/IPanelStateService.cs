using JalneTec.RalriTia.Panels.State;

namespace JalneTec.RalriTia.Panels;

/// <summary>
/// Live widget states of panels, and the taps, values and colors sent to their widgets.
/// </summary>
public interface IPanelStateService
{
    IObservable<PanelStateDelta> Deltas { get; }

    /// <summary>Null when no panel has that code.</summary>
    Task<PanelWatch?> WatchAsync(string code);
    Task<IReadOnlyDictionary<string, PanelWidgetState>?> GetStatesAsync(string code);
    Task<bool> InvokeAsync(string code, string widgetId, PanelInvocation invocation, string origin);
    Task<bool> SetValueAsync(string code, string widgetId, double value, string origin);
    Task<bool> SetColorAsync(string code, string widgetId, string color, string origin);
}

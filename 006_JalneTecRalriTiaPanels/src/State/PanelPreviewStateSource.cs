/*
 * Keeps widget states in a locked in-memory dictionary and applies invocations, values and colors
 * to them directly, completing every call synchronously. Each change passes through Set, which
 * stores the new state and then raises StateChanged for that single widget outside the lock.
 * Unknown widgets read as the default state until they are first set.
 */
namespace JalneTec.RalriTia.Panels.State;

/// <summary>In-memory state source for design-time previews.</summary>
public sealed class PanelPreviewStateSource : IPanelStateSource
{
    private readonly Dictionary<string, PanelWidgetState> states = new(StringComparer.Ordinal);
    private readonly object sync = new();

    public event EventHandler<PanelStateChangedEventArgs>? StateChanged;

    /// <summary>
    /// A missing id returns PanelWidgetState.Default without storing it.
    /// </summary>
    public PanelWidgetState GetState(string widgetId) { lock (sync) return states.TryGetValue(widgetId, out var state) ? state : PanelWidgetState.Default; }

    public void Set(string widgetId, PanelWidgetState state)
    {
        lock (sync) states[widgetId] = state;
        StateChanged?.Invoke(this, new PanelStateChangedEventArgs([widgetId]));
    }

    public Task InvokeAsync(string widgetId, PanelInvocation invocation, CancellationToken cancellationToken = default)
    {
        var state = GetState(widgetId);
        // Tap toggles Active; kinds other than Tap and Part leave the state untouched.
        if (invocation.Kind == PanelInvocationKind.Tap) Set(widgetId, state with { Active = !state.Active });
        else if (invocation.Kind == PanelInvocationKind.Part && invocation.Argument is { } part)
        {
            // A part that matches an item key makes only that item active and copies its label
            // into Text. play sets Active, pause and stop clear it, and stop also resets Value to
            // 0. The directional parts change nothing, and any other part becomes the Text.
            if (state.Items?.Any(x => x.Key == part) == true)
                Set(widgetId, state with { Items = state.Items.Select(x => x with { Active = x.Key == part }).ToList(), Text = state.Items.First(x => x.Key == part).Label });
            else if (part is "play" or "pause" or "stop") Set(widgetId, state with { Active = part == "play", Value = part == "stop" ? 0 : state.Value });
            else if (part is not ("up" or "down" or "left" or "right" or "center")) Set(widgetId, state with { Text = part });
        }
        return Task.CompletedTask;
    }

    public Task SetValueAsync(string widgetId, double value, CancellationToken cancellationToken = default)
    {
        var state = GetState(widgetId);
        // Values are clamped to the range 0 to 1, so 1.4 is stored as 1 and -0.2 as 0.
        Set(widgetId, state with { Value = Math.Clamp(value, 0, 1) });
        return Task.CompletedTask;
    }

    public Task SetColorAsync(string widgetId, string color, CancellationToken cancellationToken = default)
    {
        var state = GetState(widgetId);
        // The color replaces whatever Text the widget held.
        Set(widgetId, state with { Text = color });
        return Task.CompletedTask;
    }
}

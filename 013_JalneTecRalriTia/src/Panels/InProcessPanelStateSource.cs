/*
 * Keeps a local copy of one exported panel's widget states over the service's in-process delta
 * stream. OpenAsync asks the service for a watch, seeds the copy from the watch's states, then
 * subscribes to deltas. Deltas for other panel codes are ignored; the rest update the copy and
 * raise StateChanged. Commands go straight to the service, tagged with the panel code and the
 * origin given at open. Reads and delta updates share one lock.
 */
namespace JalneTec.RalriTia.Panels;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using BusinessObject;
using State;

/// <summary>
/// A panel watch over the service's in-process delta stream: the server itself, or
/// the emulator, which must read the service the server is running.
/// </summary>
public sealed class InProcessPanelStateSource : IPanelStateSource
{
    private readonly IPanelStateService service;
    private readonly PanelWatch watch;
    private readonly IDisposable subscription;
    private readonly string origin;
    private readonly object sync = new();
    private Dictionary<string, PanelWidgetState> states;

    private InProcessPanelStateSource(IPanelStateService service, PanelWatch watch, string origin)
    {
        this.service = service;
        this.watch = watch;
        this.origin = origin;
        // Widget ids are matched case-sensitively here, while panel codes are compared
        // case-insensitively in OnDelta.
        states = new Dictionary<string, PanelWidgetState>(watch.States, StringComparer.Ordinal);
        // The subscription is made last, after states is seeded, so a delta arriving at once finds
        // the dictionary in place.
        subscription = service.Deltas.Subscribe(OnDelta);
    }

    public event EventHandler<PanelStateChangedEventArgs>? StateChanged;

    public Panel Panel => watch.Panel;

    /// <summary>Opens a watch; null when the panel is not exported.</summary>
    public static async Task<InProcessPanelStateSource?> OpenAsync(IPanelStateService service, string code,
                                                                   string origin)
    {
        var watch = await service.WatchAsync(code);
        return watch == null ? null : new InProcessPanelStateSource(service, watch, origin);
    }

    public PanelWidgetState GetState(string widgetId)
    {
        // An unknown widget id yields PanelWidgetState.Default rather than throwing.
        lock (sync)
            return states.TryGetValue(widgetId, out var state) ? state : PanelWidgetState.Default;
    }

    public Task InvokeAsync(string widgetId, PanelInvocation invocation, CancellationToken cancellationToken = default)
        => service.InvokeAsync(Panel.Code, widgetId, invocation, origin);

    public Task SetValueAsync(string widgetId, double value, CancellationToken cancellationToken = default)
        => service.SetValueAsync(Panel.Code, widgetId, value, origin);

    public Task SetColorAsync(string widgetId, string color, CancellationToken cancellationToken = default)
        => service.SetColorAsync(Panel.Code, widgetId, color, origin);

    public void Dispose()
    {
        subscription.Dispose();
        watch.Dispose();
    }

    private void OnDelta(PanelStateDelta delta)
    {
        if (!string.Equals(delta.Code, Panel.Code, StringComparison.OrdinalIgnoreCase)) return;
        lock (sync)
        {
            // A full delta replaces the whole map, so widgets it omits fall back to Default; a
            // partial one overwrites only the widgets it lists.
            if (delta.Full)
                states = new Dictionary<string, PanelWidgetState>(delta.States, StringComparer.Ordinal);
            else
                foreach (var (widgetId, state) in delta.States)
                    states[widgetId] = state;
        }
        // Raised outside the lock. A partial delta for widgets a and b reports ["a", "b"]; a full
        // delta reports an empty array.
        StateChanged?.Invoke(this, new PanelStateChangedEventArgs(delta.Full ? Array.Empty<string>()
            : delta.States.Keys.ToArray()));
    }
}

using System;
using System.Collections.Generic;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Panels.State;

namespace JalneTec.RalriTia.Panels;

// One panel's widget states as sent out: a delta holds the states that
// changed; a full one, every state.
public sealed record PanelStateDelta(string Code, IReadOnlyDictionary<string, PanelWidgetState> States, bool Full);

// A subscription to one panel: the panel and its states when watching
// began; disposing it ends the subscription.
public sealed class PanelWatch : IDisposable
{
private Action? release;

internal PanelWatch(Panel panel, IReadOnlyDictionary<string, PanelWidgetState> states, Action release)
{
Panel = panel;
States = states;
this.release = release;
}

public Panel Panel { get; }

public IReadOnlyDictionary<string, PanelWidgetState> States { get; }

/// <summary>
/// Exchanging with null makes the release run at most once, even when Dispose is called again or
/// from several threads.
/// </summary>
public void Dispose() => System.Threading.Interlocked.Exchange(ref release, null)?.Invoke();
}

using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Orchestrates Lua script execution. Queues runs through a background worker,
/// owns status state, and notifies UI via SignalR.
/// </summary>
public interface IScriptManager
{
    /// <summary>
    /// Look up a non-event script by code and queue it for execution.
    /// </summary>
    Task QueueRunByCode(string code, ScriptInvocation invocation);

    /// <summary>Queue a specific script by id (smoke tests). Event-driven scripts are rejected.</summary>
    Task<ScriptRunStatus?> QueueRunById(int scriptId, ScriptInvocation invocation);

    /// <summary>Current status for a script; defaults to Idle when no run is active or recent.</summary>
    ScriptRunStatus GetStatus(int scriptId);

    /// <summary>Cancel a queued or in-flight run. Returns false when nothing to cancel.</summary>
    bool CancelRun(int scriptId);

    /// <summary>Initialize once during startup; cache event-driven scripts.</summary>
    Task Initialize();

    /// <summary>Fire matching event-driven scripts for the given event type and code (or null for any-code).</summary>
    void FireEvent(ScriptEventTypes eventType, string? code = null);

    /// <summary>
    /// Pipe a numeric value through every enabled <see cref="ScriptTransformer"/>
    /// for <paramref name="code"/>. Returns the (possibly modified) value when
    /// at least one transformer with a non-empty body ran, or null when there
    /// were no transformers / the host is shut down / the body had no
    /// applicable logic. Called by the action runner immediately after the
    /// action's commands complete and before its Event fires.
    /// </summary>
    double? TransformValue(string code, double value, string? payload);
}

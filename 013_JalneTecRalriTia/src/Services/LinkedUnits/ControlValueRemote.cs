using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services.Generated;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services.LinkedUnits;

/// <summary>
/// The Control Values of a Linked Unit. The Main Unit owns them, so this keeps no private copy: it mirrors
/// the statuses the Main Unit pushes (<see cref="Apply"/>), answers reads from that mirror, and sends every
/// change to the Main Unit as a command.
/// </summary>
public sealed class ControlValueRemote : IControlValueManager, IDisposable
{
    private readonly ILogger log;
    private readonly IServiceProvider serviceProvider;
    private readonly string unitToken;
    private readonly object lockObject = new();
    private readonly Subject<ControlValueStatus> statusSubject = new();
    private readonly List<IDisposable> subscriptions = [];
    /// <summary>
    /// Codes compare case-insensitively, so a status pushed as "Dimmer" answers a read for "dimmer"
    /// and replaces rather than duplicates it.
    /// </summary>
    private readonly Dictionary<string, ControlValueStatus> statuses = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// At most one unsent level per code; a newer SetLevel overwrites it, so a burst of fader moves
    /// sends only the latest value.
    /// </summary>
    private readonly Dictionary<string, (double Value, string? Origin)> pendingLevels = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// True while one SendPendingLevelsAsync loop is draining pendingLevels; guarded by lockObject
    /// so only one loop runs at a time.
    /// </summary>
    private bool sendingLevels;

    public ControlValueRemote(ILogger<ControlValueRemote> logger, ILinkedUnitClientTransport transport,
        IServiceProvider serviceProvider)
        : this(logger, transport, serviceProvider, Guid.NewGuid().ToString("N").Substring(0, 8)) { }

    public ControlValueRemote(ILogger<ControlValueRemote> logger, ILinkedUnitClientTransport transport,
        IServiceProvider serviceProvider, string unitToken)
    {
        log = logger;
        this.serviceProvider = serviceProvider;
        this.unitToken = unitToken;

        subscriptions.Add(transport.ControlValueStatusUpdated.Subscribe(Apply));
        // Only a false or null connection state triggers Forget; a reconnect does nothing here and
        // waits for the Main Unit to push statuses again.
        subscriptions.Add(transport.Connected.Where(connected => !connected.GetValueOrDefault()).Subscribe(_ => Forget()));
    }

    public System.IObservable<ControlValueStatus> ControlValueUpdated => statusSubject.AsObservable();

    public string UnitToken => unitToken;

    /// <summary>
    /// Nothing to set up here; the Control Values run on the Main Unit.
    /// </summary>
    public Task Initialize() => Task.CompletedTask;

    public IList<ControlValueStatus> GetStatuses()
    {
        lock (lockObject)
        {
            // Returns a sorted copy, so callers may enumerate it while Apply or Forget changes the
            // dictionary.
            return statuses.Values.OrderBy(x => x.Code, StringComparer.OrdinalIgnoreCase).ToList();
        }
    }

    public Task ProcessOperation(string code, ControlValueOperation operation, string? setValue, string? origin,
        double? fadeMs = null, double? stepAmount = null)
    {
        return SendAsync(ControlValueCommandKind.Operation, code, operation, setValue, fadeMs, stepAmount, false, origin);
    }

    public Task SetValue(string code, double value, string? origin)
    {
        return SendAsync(ControlValueCommandKind.SetValue, code, null, null, value, null, false, origin);
    }

    public Task SetLevel(string code, double level, string? origin)
    {
        // Levels are kept within 0 to 1; for example 1.4 is shown and sent as 1, and -0.2 as 0.
        var clamped = Math.Clamp(level, 0d, 1d);
        // Shown before sending, and only if the code is already mirrored as a LEVEL; an unknown
        // code is still sent but not shown.
        ShowAtOnce(code, "LEVEL", origin, status => status.Value = clamped);

        lock (lockObject)
        {
            // Only the latest level matters, and a caller writing faster than the wire is answered per
            // write — so each new value replaces the one not yet sent, and one in flight is followed by
            // the newest rather than a queue.
            pendingLevels[code] = (clamped, origin);
            if (sendingLevels)
                return Task.CompletedTask;

            sendingLevels = true;
        }

        // The caller that starts the loop awaits every level sent during it, including values
        // other callers queued meanwhile.
        return SendPendingLevelsAsync();
    }

    public Task RampLevel(string code, double target, double durationMs, string? origin)
    {
        // Ramping is the Main Unit's to do; the mirror catches up as its statuses arrive.
        return SendAsync(ControlValueCommandKind.RampLevel, code, null, null, target, durationMs, false, origin);
    }

    public double? GetLevel(string code)
    {
        lock (lockObject)
        {
            // A code held with another kind, or known but without a value, reads as null, as does
            // an unknown code.
            return statuses.TryGetValue(code, out var status) && status.HasValue && IsKind(status, "LEVEL")
                ? status.Value
                : null;
        }
    }

    public int? GetNumber(string code)
    {
        lock (lockObject)
        {
            return statuses.TryGetValue(code, out var status) && status.HasValue && IsKind(status, "COUNTER")
                ? status.Number
                : null;
        }
    }

    public Task SetNumber(string code, int value, string? origin)
    {
        return SendAsync(ControlValueCommandKind.SetNumber, code, null, null, value, null, false, origin);
    }

    public Task Nudge(string code, bool up, string? origin, double? amount = null)
    {
        return SendAsync(ControlValueCommandKind.Nudge, code, null, null, null, amount, up, origin);
    }

    public Task SetChoice(string code, string nameOrIndex, string? origin)
    {
        return SendAsync(ControlValueCommandKind.SetChoice, code, null, nameOrIndex, null, null, false, origin);
    }

    public Task SetOn(string code, bool on, string? origin)
    {
        ShowAtOnce(code, "TOGGLE", origin, status => status.Value = on ? 1 : 0);

        return SendAsync(ControlValueCommandKind.SetOn, code, null, null, null, null, on, origin);
    }

    public Task Toggle(string code, string? origin)
    {
        // The new position is the Main Unit's to decide, so nothing is shown here before its status
        // arrives.
        return SendAsync(ControlValueCommandKind.Toggle, code, null, null, null, null, false, origin);
    }

    /// <summary>
    /// Applies statuses pushed by the Main Unit. A snapshot also drops every held code it does not carry,
    /// which is then reported as having no value.
    /// </summary>
    public void Apply(LinkedUnitControlValueStatuses message)
    {
        var updated = new List<ControlValueStatus>();

        lock (lockObject)
        {
            if (message.Snapshot)
            {
                var kept = new HashSet<string>(message.Values.Select(x => x.Code), StringComparer.OrdinalIgnoreCase);
                // Keys are copied with ToList because entries are removed while iterating.
                foreach (var code in statuses.Keys.Where(x => !kept.Contains(x)).ToList())
                {
                    updated.Add(Unknown(statuses[code]));
                    statuses.Remove(code);
                }
            }

            foreach (var value in message.Values)
            {
                // Values without a code are skipped rather than stored under an empty key.
                if (string.IsNullOrEmpty(value.Code))
                    continue;

                var status = value.ToStatus(unitToken);
                statuses[status.Code] = status;
                updated.Add(status);
            }
        }

        // Events are raised outside the lock, so a subscriber that calls back into this class
        // cannot deadlock on lockObject.
        foreach (var status in updated)
            statusSubject.OnNext(status);
    }

    private static bool IsKind(ControlValueStatus status, string kind)
    {
        return string.Equals(status.Kind, kind, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// A status with the code and kind the unit knew but nothing to read.
    /// </summary>
    private static ControlValueStatus Unknown(ControlValueStatus status)
    {
        return new ControlValueStatus { Code = status.Code, Kind = status.Kind, HasValue = false };
    }

    private void Forget()
    {
        List<ControlValueStatus> updated;

        lock (lockObject)
        {
            updated = statuses.Values.Select(Unknown).ToList();
            statuses.Clear();
            // Unsent levels are dropped too, so nothing queued before the disconnect is sent
            // afterwards.
            pendingLevels.Clear();
        }

        foreach (var status in updated)
            statusSubject.OnNext(status);
    }

    private void ShowAtOnce(string code, string kind, string? origin, Action<ControlValueStatus> change)
    {
        ControlValueStatus? updated = null;

        lock (lockObject)
        {
            // Nothing is shown for a code not yet mirrored or of a different kind, since there is
            // no status to copy kind and fields from.
            if (!statuses.TryGetValue(code, out var existing) || !IsKind(existing, kind))
                return;

            // A new object replaces the stored one rather than changing it, so a status already
            // handed to subscribers keeps its values.
            updated = new ControlValueStatus
            {
                Code = existing.Code,
                Kind = existing.Kind,
                Value = existing.Value,
                ChoiceIndex = existing.ChoiceIndex,
                ChoiceName = existing.ChoiceName,
                Number = existing.Number,
                Muted = existing.Muted,
                HasValue = true,
                Origins = [origin],
            };

            change(updated);
            statuses[code] = updated;
        }

        // The display does not wait for the round trip to the Main Unit.
        statusSubject.OnNext(updated);
    }

    private async Task SendPendingLevelsAsync()
    {
        while (true)
        {
            string? code;
            (double Value, string? Origin) level;

            lock (lockObject)
            {
                // Clearing the flag under the same lock as the emptiness check means a SetLevel
                // arriving right after either sees the flag set and its value is picked up, or
                // starts a new loop.
                if (pendingLevels.Count == 0)
                {
                    sendingLevels = false;
                    break;
                }

                // Takes any one pending code; with several codes the send order is not tied to the
                // order of the writes.
                code = pendingLevels.Keys.First();
                level = pendingLevels[code];
                pendingLevels.Remove(code);
            }

            // Awaited one at a time, so at most one level is in flight from this loop.
            await SendAsync(ControlValueCommandKind.SetLevel, code, null, null, level.Value, null, false, level.Origin);
        }
    }

    private async Task SendAsync(ControlValueCommandKind kind, string code, ControlValueOperation? operation,
        string? text, double? number, double? extra, bool flag, string? origin)
    {
        // An empty or null code is dropped without sending anything or logging.
        if (string.IsNullOrEmpty(code))
            return;

        try
        {
            // Resolved on every send instead of in the constructor.
            await serviceProvider.GetRequiredService<IServerOperations>()
                .ApplyControlValue(kind, code, operation, text, number, extra, flag,
                    LinkedControlValueOrigin.Tag(origin, unitToken));
        }
        catch (Exception ex)
        {
            // Failures are only logged at debug level and never reach the caller; the mirror stays
            // as it was until the Main Unit pushes a status.
            log.LogDebug(ex, "Control Value {Code} could not be written on the Main Unit ({Kind}): {Message}",
                code, kind, ex.Message);
        }
    }

    public void Dispose()
    {
        foreach (var subscription in subscriptions)
            subscription.Dispose();

        // Subscriptions go first so no pushed status reaches the subject after it is disposed.
        statusSubject.Dispose();
    }
}

using System.Net;
using JalneTec.RalriTia.BusinessLogic.ControlSurfaces;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Storage;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using SolmeTor.CoreOSC;
using Microsoft.Extensions.Logging;
using UnitsNet;

using TriggerActionBase = JalneTec.RalriTia.BusinessObject.TriggerActionBase;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Manages the lifecycle of hardware and virtual control surfaces, mapping hardware inputs (MIDI CC, Note, OSC) 
/// to Triggers and Controls, processing incoming hardware events, and sending out hardware feedback (LEDs, Motorized Faders).
/// </summary>
public partial class ControlSurfaceManager : IControlSurfaceManager, IAsyncDisposable
{
    public sealed record OscDiscoveryEntry(
        string SourceIp,
        DateTimeOffset FirstSeen,
        DateTimeOffset LastSeen,
        int MessageCount,
        string LastAddress);

    /// <summary>
    /// Dispatches an OSC message to its assignment using the same semantics as MIDI CC: analog
    /// targets drive <see cref="HandleContinuousValueChanged"/> via
    /// <see cref="ApplyContinuousValueWithTakeover"/>, momentary triggers fire once per press,
    /// and toggle triggers only fire on state transitions - so TouchOSC's repeated '1' bursts
    /// (e.g. "Send while edit: Forward-only") don't toggle the button off and on.
    /// </summary>
    private void DispatchOscToAssignment(ActiveSurface surface, ControlSurfaceAssignment assignment, OscMessage message, int argIndex, string? sourceIp = null)
    {
        double rawValue = 0;
        bool hasValue = false;
        bool onState;

        if (message.Arguments != null && argIndex >= 0 && argIndex < message.Arguments.Length)
        {
            switch (message.Arguments[argIndex])
            {
                case float f:
                    rawValue = f;
                    hasValue = true;
                    onState = f != 0f;
                    break;
                case double d:
                    rawValue = d;
                    hasValue = true;
                    onState = d != 0;
                    break;
                case int i:
                    rawValue = i;
                    hasValue = true;
                    onState = i != 0;
                    break;
                case bool b:
                    rawValue = b ? 1 : 0;
                    hasValue = true;
                    onState = b;
                    break;
                default:
                    // Any other argument type counts as a press but sets no value, so the analog
                    // path sees it as full scale (127).
                    onState = true; // e.g. string - fine for analog fallback
                    break;
            }
        }
        else
        {
            // Address-only messages carry no release edge, so they are always treated as a press.
            onState = true; // argless trigger pulse
        }

        // Analog-capable targets (knob / fader contribution or a generic value-change action):
        // scale to CC's 0-127 so the 14-bit path, takeover and feedback math are shared with MIDI.
        // Address-only toggles (no OSC value argument) fall through to the trigger path below.
        if (assignment.ContinuousAction != null || assignment.Action == null)
        {
            // A value argument is clamped to 0..1 and scaled by 127; a missing or non-numeric
            // argument maps to 127 when on and 0 when off. Example: 0.5f gives Math.Round(63.5),
            // which rounds to even and yields 64; 1.7 clamps to 1.0 and yields 127.
            byte ccValue = (byte)Math.Round((hasValue ? Math.Clamp(rawValue, 0.0, 1.0) : (onState ? 1.0 : 0.0)) * 127);
            ApplyContinuousValueWithTakeover(surface, assignment, ccValue, sourceIp);
            return;
        }

        // Hold-to-confirm: explicitly configured momentary (not toggle) button with explicit '1'
        // press and '0' release args. Address-only toggles fall through to the default path so
        // momentary still behaves as evidently; no release event to wait on there.
        if (HoldToConfirm.IsApplicable(assignment))
        {
            if (!hasValue)
            {
                // Can't cleanly distinguish press from release without a value - fall through.
                log.LogDebug("Hold-to-confirm ignored for address-only OSC on surface '{Name}' {Addr} - no release edge.", surface.Name, message.Address);
            }
            else if (assignment.Action!.Mode == TriggerActionMode.Toggle)
            {
                // A Toggle-mode trigger stores its action on button DOWN only and treats the '0'
                // as final main state - the '1' payload is just the button-down indicator. Hold-
                // to-confirm would intercept that '1', arm a timer, and never apply the toggle (or
                // worse, fire the wrong transition when the timer elapses). Treat it as a plain
                // press; toggle's controller-filtering already handles repeated downs / ups.
                log.LogDebug("Hold-to-confirm ignored for Toggle-mode OSC on surface '{Name}' {Addr} - value-as-state has no release edge.", surface.Name, message.Address);
            }
            else if (rawValue != 0)
            {
                // Arm on press (any non-zero numeric, including bool true).
                this.BroadcastButtonPressedCore(surface.ControlSurfaceId, assignment.ControlSurfaceAssignmentId, assignment.Label, assignment.Bank?.BankIndex);
                // Arrow and PlayCode come from the action; the commit delegate captures the
                // assignment, so a later edit to it is seen when the hold completes.
                log.LogDebug("Surface '{Name}' OSC {Addr} → hold-to-confirm {ActionType} {PlayCode}", surface.Name, message.Address, assignment.Action.Type, assignment.Action.PlayCode);
                // Only the commit delegate applies the action; returning afterwards keeps the
                // press from also firing through the momentary path below.
                oscHoldTracker.TryBeginHold(
                    assignment.ControlSurfaceAssignmentId,
                    onProgress: _ => { /* OSC has no motorized progress feedback to drive */ },
                    onConfirmed: async () => await this.storageManager.ProcessTriggerAction(assignment.Action!, ControlValueOrigins.Surface(surface.ControlSurfaceId), surface.ControlSurfaceId));
                return;
            }
            else
            {
                // Release before confirm - cancel and let the surface re-assert its feedback
                // so a consumer's LED paint gets overwritten back to the current state.
                if (oscHoldTracker.CancelHold(assignment.ControlSurfaceAssignmentId))
                {
                    // Returning here means a cancelled hold never reaches the release handling
                    // below, so no flash release is sent for it.
                    this.ScheduleOscTriggerFeedbackReassert(surface, assignment);
                    return;
                }
            }
        }

        // Toggle-mode triggers read the target action as value-as-state: store the action on
        // '1', clear on '0'. We only fire the action when the desired state differs from the
        // assignment's current activation, so a TouchOSC feedback-loop burst of repeated '1's
        // doesn't toggle on-then-off-then-on. Both true state transitions (on→off AND off→on)
        // are observable - 'off then back on' is as useful as 'off' or 'on'.
        if (assignment.Action!.Mode == TriggerActionMode.Toggle && hasValue)
        {
            // Value-as-state: a nonzero argument means "should be on", zero means "should be off",
            // whatever the previous press count was.
            bool desired = onState;
            bool current = this.IsAssignmentActive(assignment, this.GetActiveBankIndex(surface));
            // Repeated identical states are dropped here, so a burst of '1's fires at most once
            // until the assignment's activation changes.
            if (desired == current) return;

            this.BroadcastButtonPressedCore(surface.ControlSurfaceId, assignment.ControlSurfaceAssignmentId, assignment.Label, assignment.Bank?.BankIndex);
            log.LogDebug("Surface '{Name}' OSC {Addr} → {ActionType} {PlayCode} (mode={Mode}, desired={Desired})",
                surface.Name, message.Address, assignment.Action!.Type, assignment.Action!.PlayCode, assignment.Action!.Mode, desired ? "on" : "off");
            // The task is not awaited; a failure inside ProcessTriggerAction is not observed here.
            storageManager.ProcessTriggerAction(assignment.Action, ControlValueOrigins.Surface(surface.ControlSurfaceId), surface.ControlSurfaceId);
            return;
        }

        // Release: a flash-with-hold button stops flashing on '0' (momentary buttons need the
        // release to end - pressing them is what turns the action on, so a press-only flash
        // never ends). Everything else is fire-once per event: a '1' burst while holding feeds
        // back under "Send while edit" configurations, and re-firing would re-trigger the action.
        if (!onState)
        {
            // TryRemove makes the release fire at most once per recorded press, even if several
            // '0's arrive.
            if (assignment.Action.IsHeldWhilePressed
                && oscActiveFlashes.TryRemove(assignment.ControlSurfaceAssignmentId, out var flashedAction))
            {
                log.LogDebug("Surface '{Name}' OSC {Addr} → Flash release {PlayCode}",
                    surface.Name, message.Address, flashedAction.PlayCode);
                storageManager.ProcessTriggerRelease(flashedAction, ControlValueOrigins.Surface(surface.ControlSurfaceId));
            }
            else
            {
                // Toggles can flip via consumer shortcuts (keyboard, consumer UIs, another
                // surface) while TouchOSC's own button state stays glowing - a goFlash button
                // auto-releases on its timer and then drifts out of sync with the toggle.
                // Re-assert the authoritative feedback so the LED repaints to match reality.
                this.ScheduleOscTriggerFeedbackReassert(surface, assignment);
            }
            // A release never reaches the press path below, so '0' alone cannot fire an action.
            return;
        }

        this.BroadcastButtonPressedCore(surface.ControlSurfaceId, assignment.ControlSurfaceAssignmentId, assignment.Label, assignment.Bank?.BankIndex);
        log.LogDebug("Surface '{Name}' OSC {Addr} → {ActionType} {PlayCode} (mode={Mode})",
            surface.Name, message.Address, assignment.Action.Type, assignment.Action.PlayCode, assignment.Action.Mode);
        storageManager.ProcessTriggerAction(assignment.Action, ControlValueOrigins.Surface(surface.ControlSurfaceId), surface.ControlSurfaceId);

        // Track flash-with-hold presses so the matching '0' release can stop the flash.
        if (assignment.Action.IsHeldWhilePressed)
            oscActiveFlashes[assignment.ControlSurfaceAssignmentId] = assignment.Action;
    }

    private void RecordOscDiscovery(string sourceIp, string address)
    {
        var now = DateTimeOffset.UtcNow;
        lock (lockObject)
        {
            // Existing senders are updated in place, so they never count against the capacity
            // limit.
            if (oscDiscoveryBuffer.TryGetValue(sourceIp, out var existing))
            {
                oscDiscoveryBuffer[sourceIp] = existing with
                {
                    LastSeen = now,
                    MessageCount = existing.MessageCount + 1,
                    LastAddress = address
                };
                return;
            }

            // When full, the sender with the oldest LastSeen is evicted before inserting. This is
            // a linear scan, acceptable only while OscDiscoveryMaxEntries stays small.
            if (oscDiscoveryBuffer.Count >= OscDiscoveryMaxEntries)
            {
                var oldestIp = oscDiscoveryBuffer.OrderBy(kvp => kvp.Value.LastSeen).First().Key;
                oscDiscoveryBuffer.Remove(oldestIp);
            }

            oscDiscoveryBuffer[sourceIp] = new OscDiscoveryEntry(sourceIp, now, now, 1, address);
        }
    }

    private void TouchOscSender(ActiveSurface surface, bool isAnySurface, string sourceIp)
    {
        // Named (fixed-IP) surfaces reply to their configured address, so only any-source surfaces
        // track senders here.
        if (!isAnySurface)
            return;

        bool isNewSender;
        lock (lockObject)
        {
            // Checked and stamped under one lock so two concurrent first datagrams from the same
            // IP trigger only one full repaint.
            isNewSender = !surface.OscKnownSenders.ContainsKey(sourceIp);
            surface.OscKnownSenders[sourceIp] = DateTime.UtcNow;
        }

        if (isNewSender)
        {
            // If no active bank is stored, the first configured bank is used; with no banks at
            // all, activeBankIndex stays 0 from TryGetValue.
            if (!this.storageManager.ControlSurfaceActiveBanks.TryGetValue(surface.ControlSurfaceId, out var activeBankIndex) && surface.BankIndices.Count > 0)
                activeBankIndex = surface.BankIndices[0];
            log.LogDebug("OSC surface '{Name}' first contact from {Ip} - pushing full-surface feedback (bank {Bank}).",
                surface.Name, sourceIp, activeBankIndex);
            // The repaint runs outside the lock because it takes the lock again and sends over the
            // network.
            this.SendOscFullSurfaceFeedback(surface, activeBankIndex);
        }
    }

    public IReadOnlyList<OscDiscoveryEntry> GetOscDiscoveryEntries()
    {
        var cutoff = DateTimeOffset.UtcNow - OscDiscoveryTtl;
        lock (lockObject)
        {
            // Entries older than OscDiscoveryTtl are hidden but stay in the buffer until evicted
            // or cleared.
            return oscDiscoveryBuffer.Values
                .Where(e => e.LastSeen >= cutoff)
                .OrderByDescending(e => e.LastSeen)
                .ToList();
        }
    }

    public void ClearOscDiscoveryEntries()
    {
        lock (lockObject)
        {
            oscDiscoveryBuffer.Clear();
        }

        log.LogInformation("Cleared the recent OSC senders list");
    }

    private bool TryCaptureOscLearn(string sourceIp, OscMessage message)
    {
        // Ignore heartbeat pings - they're noise for binding learning.
        if (IsOscHeartbeatAddress(message.Address))
            return false;

        TaskCompletionSource<OscLearnResult>? tcs;
        lock (lockObject)
        {
            // A learn pending for this exact IP wins over the wildcard "*" learn.
            if (!pendingOscLearns.TryGetValue(sourceIp, out tcs))
            {
                if (!pendingOscLearns.TryGetValue("*", out tcs))
                    return false;
                // Each pending learn is removed as it is consumed, so one message completes at
                // most one learn.
                pendingOscLearns.Remove("*");
            }
            else
            {
                pendingOscLearns.Remove(sourceIp);
            }
        }

        // Always 0 in the result; callers cannot rely on it as the sender's port.
        int port = 0; // Per-datagram source port is not passed around.
        string? value = null;
        if (message.Arguments is { Length: > 0 })
            value = message.Arguments[0]?.ToString();

        var result = new OscLearnResult(message.Address, port, value);
        log.LogDebug("OSC learn captured from {Ip}: {Address} arg0='{Value}'",
            sourceIp, message.Address, value);
        // TrySetResult tolerates a learn that already timed out or was cancelled.
        tcs.TrySetResult(result);
        return true;
    }

    /// <summary>
    /// The learn key of an OSC client: its source IP, or "*" when it accepts any sender.
    /// </summary>
    private string GetOscClientIp(int oscClientId)
    {
        var client = storageManager.GetOscClient(oscClientId).GetAwaiter().GetResult()
            ?? throw new ArgumentException($"OSC client {oscClientId} does not exist.", nameof(oscClientId));
        return client.AnySource || string.IsNullOrWhiteSpace(client.SourceIp) ? "*" : client.SourceIp;
    }

    public async Task<OscLearnResult?> LearnOscNext(int oscClientId, TimeSpan timeout, CancellationToken cancellationToken)
    {
        // Continuations run asynchronously so completing the learn from the receive path does not
        // run the caller's code inline on it.
        var tcs = new TaskCompletionSource<OscLearnResult>(TaskCreationOptions.RunContinuationsAsynchronously);
        // Client id 0 means "learn from any sender" and uses the wildcard key.
        var key = oscClientId == 0 ? "*" : GetOscClientIp(oscClientId);

        lock (lockObject)
        {
            if (pendingOscLearns.ContainsKey(key))
            {
                // Only one learn may be pending per key; a second call fails instead of replacing
                // the first.
                throw new InvalidOperationException($"An OSC learn operation is already pending for '{key}'.");
            }
            pendingOscLearns[key] = tcs;
        }

        try
        {
            // The linked source is not disposed here.
            var combined = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            combined.CancelAfter(timeout);

            // Timeout or caller cancellation surfaces as TaskCanceledException from the await
            // below.
            using var _ = combined.Token.Register(() => tcs.TrySetCanceled());
            return await tcs.Task;
        }
        finally
        {
            lock (lockObject)
            {
                // Removal is repeated here so a cancelled or timed-out learn frees its key; it is
                // harmless when TryCaptureOscLearn already removed it.
                pendingOscLearns.Remove(key);
            }
        }
    }

    /// <summary>
    /// Pushes an outbound OSC feedback message for a single assignment. Used for per-button LED state
    /// (TouchOSC, OSCd) and motorized fader position (e.g. X-Touch in OSC mode using TouchOSC layouts).
    /// <paramref name="rawValue"/> is in MIDI CC scale (0-127); we normalize to 0.0..1.0 for transit
    /// since the OSC consumers (TouchOSC, QLab, OSCd, etc.) all expect normalized floats by default.
    /// </summary>
    private void SendOscFeedback(ActiveSurface surface, ControlSurfaceAssignment assignment, byte rawValue, string? excludeSourceIp = null)
    {
        if (assignment.OscBinding == null || string.IsNullOrWhiteSpace(assignment.OscBinding.AddressPath))
            return;

        var endpoints = GetOscFeedbackEndpoints(surface);
        if (endpoints.Count == 0)
            return;

        // Skips echoing a value back to the device that just sent it, which would otherwise fight
        // the user's fader movement.
        if (!string.IsNullOrEmpty(excludeSourceIp))
            endpoints.RemoveAll(e => e.Address.ToString() == excludeSourceIp);

        if (endpoints.Count == 0)
            return;

        var address = assignment.OscBinding.AddressPath;
        // Example: 64 becomes about 0.504, 127 becomes 1.0.
        var normalized = Math.Clamp(rawValue / 127f, 0f, 1f);

        // The endpoint list is a fresh copy built by GetOscFeedbackEndpoints, so the background
        // loop does not share it with other threads.
        _ = Task.Run(async () =>
        {
            foreach (var endpoint in endpoints)
            {
                try
                {
                    await this.oscServer.SendToClient(endpoint, address, normalized);
                }
                catch (Exception ex)
                {
                    // One failing endpoint is logged and skipped; the remaining endpoints still
                    // receive the value.
                    this.log.LogWarning(ex, "OSC feedback send failed on surface '{Name}' addr {Addr} to {EndPoint}: {Message}",
                        surface.Name, address, endpoint, ex.Message);
                }
            }
        });
    }

    /// <summary>
    /// Resolves the feedback destination(s) for an OSC surface. The destination IP
    /// lives on the linked OSC client and the port lives on <see cref="OscClient.FeedbackPort"/>.
    /// Returns an empty list when the surface has no resolvable IP, no feedback port, or the client
    /// row is missing.
    /// </summary>
    private List<IPEndPoint> GetOscFeedbackEndpoints(ActiveSurface surface)
    {
        var endpoints = new List<IPEndPoint>();
        var client = surface.OscClient;
        if (client == null)
            return endpoints;

        var feedbackPort = client.FeedbackPort;
        if (feedbackPort == null)
            return endpoints;
        int port = feedbackPort.Value;

        if (!client.AnySource)
        {
            // Named binding - send back to the recorded fixed IP.
            if (!string.IsNullOrWhiteSpace(client.SourceIp) && IPAddress.TryParse(client.SourceIp, out var ip))
                endpoints.Add(new IPEndPoint(ip, port));
            return endpoints;
        }

        // Any-source binding - fan out to datagram senders that checked in inside the
        // multi-surface aggregate cutoff. Per-surface heartbeats can go stale while a
        // surface is backgrounded; LED feedback must still reach keep-alive senders.
        var cutoff = OscAnySenderCutoff(client);
        lock (this.lockObject)
        {
            List<string>? stale = null;
            foreach (var kvp in surface.OscKnownSenders)
            {
                if (kvp.Value < cutoff)
                {
                    (stale ??= new List<string>()).Add(kvp.Key);
                    continue;
                }
                if (IPAddress.TryParse(kvp.Key, out var ip))
                    endpoints.Add(new IPEndPoint(ip, port));
            }

            if (stale != null)
            {
                foreach (var ip in stale)
                    surface.OscKnownSenders.Remove(ip);
            }
        }
        return endpoints;
    }

    /// <summary>
    /// TouchOSC's pingService.lua sends a bare '/ping' message periodically (interval configured in the
    /// layout's Network properties, default 10s) while the "Send Ping" toggle is on.
    /// </summary>
    private static bool IsOscHeartbeatAddress(string address)
    {
        return string.Equals(address, "/ping", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Updates last-seen tracking on any OSC arrival. When the surface's last OSC contact was longer
    /// ago than the reconnect threshold (or never), pushes a full-surface feedback burst so the app rebuilds
    /// its toggle/LED/analog view from server state. Stale UI artifacts degrade gracefully - the user
    /// can always restart the app to get a guaranteed clean slate on arrival.
    /// </summary>
    private void HandleOscHeartbeat(ActiveSurface surface, string sourceIp, bool isAnySurface)
    {
        var now = DateTime.UtcNow;
        bool needsRefresh;
        lock (this.lockObject)
        {
            if (isAnySurface)
            {
                // A sender that was never seen, or was silent longer than
                // OscHeartbeatReconnectThreshold, counts as reconnected and gets a full repaint.
                needsRefresh = !surface.OscKnownSenders.TryGetValue(sourceIp, out var lastSeen) || (now - lastSeen) > OscHeartbeatReconnectThreshold;
                surface.OscKnownSenders[sourceIp] = now;
            }
            else
            {
                // Named surfaces track one ping time for the whole surface instead of per sender.
                needsRefresh = surface.LastOscPingUtc is not { } last || (now - last) > OscHeartbeatReconnectThreshold;
                surface.LastOscPingUtc = now;
            }
        }

        if (!needsRefresh)
            return;

        if (!this.storageManager.ControlSurfaceActiveBanks.TryGetValue(surface.ControlSurfaceId, out var activeBankIndex) && surface.BankIndices.Count > 0)
            activeBankIndex = surface.BankIndices[0];
        log.LogDebug("OSC surface '{Name}' heartbeat from {Ip} - pushing full-surface feedback (bank {Bank}).",
            surface.Name, sourceIp, activeBankIndex);
        this.SendOscFullSurfaceFeedback(surface, activeBankIndex);
    }

    /// <summary>
    /// Pushes the current state of every continuous (analog) assignment back to the OSC surface(s),
    /// so motorized faders get their position, followed by a forced repaint of all trigger feedback.
    /// </summary>
    private void SendOscFullSurfaceFeedback(ActiveSurface surface, int activeBankIndex)
    {
        if (surface.OscClient == null)
            return;

        var feedbackPort = surface.OscClient.FeedbackPort;
        if (feedbackPort == null)
            return;

        var endpoints = GetOscFeedbackEndpoints(surface);
        this.log.LogDebug("OSC surface '{Name}' full repaint (bank {Bank}) → {Endpoints}",
            surface.Name,
            activeBankIndex,
            endpoints.Count > 0 ? string.Join(", ", endpoints) : "(no recent senders - nothing sent)");
        // Without a recent sender there is nowhere to send, so the trigger repaint is skipped too.
        if (endpoints.Count == 0)
            return;

        // Build a combined view of assignments to refresh: globals + bank-specific entries of the
        // active bank. Duplicates-by-assignment-id (e.g. an assignment with both addresses bound)
        // collapse to one send.
        var seen = new Dictionary<int, ControlSurfaceAssignment>();
        lock (this.lockObject)
        {
            foreach (var (_, assignment) in surface.OscGlobalLookup)
                seen[assignment.ControlSurfaceAssignmentId] = assignment;
            if (surface.OscBankLookup.TryGetValue(activeBankIndex, out var bankAddrs))
            {
                foreach (var (_, assignment) in bankAddrs)
                    seen[assignment.ControlSurfaceAssignmentId] = assignment;
            }
        }

        foreach (var assignment in seen.Values)
        {
            if (assignment.ContinuousAction != null)
            {
                byte v;
                lock (this.lockObject)
                {
                    // A takeover value, when present, is used in preference to reading the target,
                    // so the fader is moved to what the software currently holds.
                    v = surface.TakeoverStates.TryGetValue(assignment.ControlSurfaceAssignmentId, out var s)
                        ? s.SoftwareValue
                        : ReadTargetAsRaw(assignment.ContinuousAction);
                }
                this.SendOscFeedback(surface, assignment, v);
            }
        }

        // force repaints every trigger even when its cached state is unchanged, since the device
        // may have lost its view.
        this.SendOscTriggerFeedback(surface, activeBankIndex, force: true);
    }

    /// <summary>
    /// Schedules a delayed feedback re-assert for a momentary OSC trigger. The consumer echoes
    /// feedback back so TouchOSC LEDs glow while the action is active and clear when motion
    /// stops, but flash actions auto-stop on their timer (or on distant consumer-side events)
    /// without an OSC release edge - leaving the LED stuck. After a short delay the action has
    /// ended, so re-syncing recomputes the true state and repaints the LED accordingly; for
    /// presses that never released (no release edge to suppress the feedback), the LED correctly
    /// repaints bright.
    /// </summary>
    private void ScheduleOscTriggerFeedbackReassert(ActiveSurface surface, ControlSurfaceAssignment assignment)
    {
        _ = Task.Run(async () =>
        {
            try
            {
                // Waits about 300 ms so a flash or timer that ends the action has settled before
                // the state is read.
                await Task.Delay(300);
                int activeBankIndex = this.GetActiveBankIndex(surface);
                bool state = this.IsAssignmentActive(assignment, activeBankIndex);
                lock (this.lockObject)
                {
                    // The cache is updated to match the send, so the next non-forced pass does not
                    // resend the same value.
                    surface.OscTriggerFeedbackStates[assignment.ControlSurfaceAssignmentId] = state;
                }
                this.SendOscFeedback(surface, assignment, state ? (byte)127 : (byte)0);
            }
            catch (Exception ex)
            {
                this.log.LogDebug(ex, "OSC trigger feedback re-assert failed on surface '{Name}': {Message}", surface.Name, ex.Message);
            }
        });
    }

    /// <summary>
    /// Pushes the current state of triggers - bank-less buttons plus those belonging to the
    /// active bank - to their OSC surface(s) so LEDs reflect activation
    /// (lit while a held or auto-pulsing action is running). Dedups per-client state; <paramref name="force"/>
    /// repaints everything (connect, bank switch, heartbeat, explicit refresh).
    /// </summary>
    private void SendOscTriggerFeedback(ActiveSurface surface, int activeBankIndex, bool force = false)
    {
        if (surface.OscClient == null)
            return;

        var feedbackPort = surface.OscClient.FeedbackPort;
        if (feedbackPort == null)
            return;

        var momentary = new Dictionary<int, ControlSurfaceAssignment>();
        lock (this.lockObject)
        {
            foreach (var (_, assignment) in surface.OscGlobalLookup)
                momentary[assignment.ControlSurfaceAssignmentId] = assignment;
            if (surface.OscBankLookup.TryGetValue(activeBankIndex, out var bankAddrs))
            {
                foreach (var (_, assignment) in bankAddrs)
                    momentary[assignment.ControlSurfaceAssignmentId] = assignment;
            }
        }

        foreach (var assignment in momentary.Values)
        {
            if (assignment.ContinuousAction != null || assignment.Action == null)
                continue; // analog feedback is sent with the full-surface repaint

            bool state = this.IsAssignmentActive(assignment, activeBankIndex);
            lock (this.lockObject)
            {
                // Without force, only changed states are sent; the first pass for an assignment
                // always sends.
                if (!force && surface.OscTriggerFeedbackStates.TryGetValue(assignment.ControlSurfaceAssignmentId, out var last) && last == state)
                    continue;
                surface.OscTriggerFeedbackStates[assignment.ControlSurfaceAssignmentId] = state;
            }
            this.SendOscFeedback(surface, assignment, state ? (byte)127 : (byte)0);
        }
    }

    private void StartOscSurfaces(IEnumerable<ControlSurface> surfaces)
    {
        ActiveSurface? seedCandidate = null;
        lock (this.lockObject)
        {
            var previousById = new Dictionary<int, ActiveSurface>();
            // Previous surfaces are indexed by id so runtime state survives a rebuild even when
            // the IP or any-source setting changed.
            foreach (var prev in oscSurfaceByIp.Values)
                previousById[prev.ControlSurfaceId] = prev;
            if (oscAnySurface != null)
                previousById[oscAnySurface.ControlSurfaceId] = oscAnySurface;

            oscSurfaceByIp.Clear();
            oscAnySurface = null;

            foreach (var surface in surfaces)
            {
                if (!surface.Enabled || surface.Transport != ControlSurfaceTransport.Osc
                    || surface.OscClient == null || !surface.OscClient.Enabled)
                    continue;

                if (surface.OscClient.AnySource)
                {
                    var activeSurface = BuildOscActiveSurface(surface);
                    if (previousById.TryGetValue(surface.ControlSurfaceId, out var anyPrev))
                        CopyOscRuntimeState(anyPrev, activeSurface);

                    // Only the first any-source surface receives traffic; later ones are
                    // registered for feedback state only.
                    if (oscAnySurface != null)
                    {
                        // Any-source traffic dispatches to a single surface only. We keep the
                        // first one as input source and surface a warning; the second surface
                        // is still tracked in activeSurfaces for its feedback state.
                        log.LogWarning("ControlSurface '{Name}' ({Id}) also binds the any-source OSC client - "
                            + "fallback traffic already goes to another surface; this one only receives feedback state.",
                            surface.Name, surface.ControlSurfaceId);
                        activeSurfaces[surface.ControlSurfaceId] = activeSurface;
                        continue;
                    }

                    activeSurfaces[surface.ControlSurfaceId] = activeSurface;
                    oscAnySurface = activeSurface;
                    // Seeding happens once per manager lifetime, so later rebuilds do not re-add
                    // senders that have since gone stale.
                    if (!oscAnySendersSeeded)
                    {
                        oscAnySendersSeeded = true;
                        if (SeedOscAnySendersFromPersisted(activeSurface))
                            seedCandidate = activeSurface;
                    }
                    log.LogInformation("ControlSurface '{Name}' ({Id}) bound to any-source OSC client '{ClientName}' - {BankCount} bank(s), {GlobalCount} global assignment(s).",
                        surface.Name, surface.ControlSurfaceId, surface.OscClient.Name, activeSurface.OscBankLookup.Count, activeSurface.OscGlobalLookup.Count);
                }
                else if (!string.IsNullOrWhiteSpace(surface.OscClient.SourceIp))
                {
                    var ipSurface = BuildOscActiveSurface(surface);
                    if (previousById.TryGetValue(surface.ControlSurfaceId, out var ipPrev))
                        CopyOscRuntimeState(ipPrev, ipSurface);
                    activeSurfaces[surface.ControlSurfaceId] = ipSurface;
                    // A second surface with the same source IP replaces the first in the IP map.
                    oscSurfaceByIp[surface.OscClient.SourceIp] = ipSurface;
                    log.LogInformation("ControlSurface '{Name}' ({Id}) bound to OSC client '{ClientName}' ({Ip}) - {BankCount} bank(s), {GlobalCount} global assignment(s).",
                        surface.Name, surface.ControlSurfaceId, surface.OscClient.Name, surface.OscClient.SourceIp, ipSurface.OscBankLookup.Count, ipSurface.OscGlobalLookup.Count);
                }
            }
        } // lock(lockObject)

        // The seeded repaint runs after the lock is released because it takes the lock again and
        // sends over the network.
        if (seedCandidate != null)
        {
            if (!this.storageManager.ControlSurfaceActiveBanks.TryGetValue(seedCandidate.ControlSurfaceId, out var seedBankIndex) && seedCandidate.BankIndices.Count > 0)
                seedBankIndex = seedCandidate.BankIndices[0];
            this.SendOscFullSurfaceFeedback(seedCandidate, seedBankIndex);
        }
    }

    /// <summary>
    /// Pre-populates a freshly-built any-source surface's OscKnownSenders with the datagram
    /// senders that were persisted as connected, so feedback can resume for them right after
    /// a restart instead of waiting for their next message.
    ///
    /// Only the FEEDBACK LIST is seeded. OSC datagrams carry no reply channel until one is
    /// heard - a truly silent sender gets neither feedback nor state repaints.
    /// </summary>
    private bool SeedOscAnySendersFromPersisted(ActiveSurface anySurface)
    {
        var persisted = storageManager.LastPersistedConnectedOscClients;
        if (persisted is not { Count: > 0 })
            return false;

        var now = DateTime.UtcNow;
        int seeded = 0;
        foreach (var ep in persisted)
        {
            if (string.IsNullOrWhiteSpace(ep.SourceIp))
                continue;
            // Senders carried over by CopyOscRuntimeState keep their real last-seen time.
            if (anySurface.OscKnownSenders.ContainsKey(ep.SourceIp))
                continue;
            // Seeded senders are stamped with the current time, so they stay in the fan-out until
            // the normal cutoff expires them if they never speak.
            anySurface.OscKnownSenders[ep.SourceIp] = now;
            seeded++;
        }
        if (seeded > 0)
        {
            log.LogInformation("Seeded {Count} persisted OSC sender(s) into any-source surface '{Name}' for feedback resume.",
                seeded, anySurface.Name);
        }
        return seeded > 0;
    }

    /// <summary>
    /// Carries ephemeral OSC handshake state across a surface rebuild so a single binding edit
    /// doesn't purge known senders and stop fan-out feedback to TouchOSC. Only read off the
    /// pre-rebuild snapshot under the lock the caller already holds.
    /// </summary>
    private static void CopyOscRuntimeState(ActiveSurface from, ActiveSurface to)
    {
        to.LastOscPingUtc = from.LastOscPingUtc;
        foreach (var kvp in from.OscKnownSenders)
            to.OscKnownSenders[kvp.Key] = kvp.Value;
        foreach (var kvp in from.OscTriggerFeedbackStates)
            to.OscTriggerFeedbackStates[kvp.Key] = kvp.Value;
    }
}

using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;

using JalneTec.RalriTia.BusinessLogic.ControlSurfaces;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.Services;

public partial class ControlSurfaceManager
{
    /// <summary>
    /// Reflects button-press pad feedback as the pad's matching aftertouch arrives - the
    /// flash brightness follows force. To save MIDI bandwidth, AT updates are throttled:
    /// at most one re-dim per (surface, channel, note) every
    /// <see cref="AfterTouchThrottleMs"/> ms.
    /// </summary>
    private void ApplyFlashAfterTouch(ActiveSurface surface, byte channel, byte? noteNumber, byte pressure)
    {
        // The key includes the nullable note, so channel pressure (null note) and each poly note
        // on the same channel are throttled independently.
        var throttleKey = (surface.ControlSurfaceId, channel, noteNumber);
        var now = Environment.TickCount64;
        // GetOrAdd seeds a first-seen key with 0, so the first aftertouch always passes the
        // throttle check, since TickCount64 is far above AfterTouchThrottleMs.
        var lastUpdate = afterTouchThrottle.GetOrAdd(throttleKey, 0L);
        if ((now - lastUpdate) < AfterTouchThrottleMs)
            return;       // throttle window not elapsed - skip dispatcher AND pad dim
        // The timestamp is recorded before any pad matching, so even an aftertouch that finds no
        // matching pad opens a fresh throttle window for this key.
        afterTouchThrottle[throttleKey] = now;

        // Poly AT (noteNumber set): only the pad whose key matches the pressed note
        // updates. Channel AT (noteNumber null): every active flash-button pad on the
        // channel responds (channel pressure applies to the whole channel).
        IEnumerable<KeyValuePair<(int Ctrl, MidiAddress Addr), SurfaceFlashHandle>> targets;
        if (noteNumber is not null)
        {
            var addr = new MidiAddress(channel, MidiMessageType.Note, noteNumber.Value);
            var handleKey = (surface.ControlSurfaceId, addr);
            // Only handles flagged AfterTouchDimmer follow pressure; other flashes on the same
            // note keep their brightness.
            if (activeFlashHandles.TryGetValue(handleKey, out var handle) && handle.AfterTouchDimmer)
                targets = new[] { new KeyValuePair<(int, MidiAddress), SurfaceFlashHandle>(handleKey, handle) };
            else
                return;   // throttle still recorded above - avoids thrashing on no-match ATs
        }
        else
        {
            // ToList takes a snapshot so the loop below does not enumerate the live handle
            // dictionary while other threads add or release flashes.
            targets = activeFlashHandles
                .Where(kvp => kvp.Key.Item1 == surface.ControlSurfaceId && kvp.Key.Item2.Channel == channel && kvp.Value.AfterTouchDimmer)
                .ToList();
            if (!targets.Any())
                return;   // nothing to dim - same no-work reason
        }

        // Capture ONE force value so all pads dim consistently even if a new AT arrives
        // mid-loop.
        var normalisedForce = pressure / 127.0;
        foreach (var target in targets)
        {
            // A handle found earlier may be removed before its turn in the loop, and a released
            // pad must not be dimmed again.
            if (!activeFlashHandles.ContainsKey(target.Key))
                continue;   // handle was released concurrently
            target.Value.UpdateDimmer(normalisedForce);
        }
    }

    private async Task ReleaseHeldActionAsync(ActiveSurface surface, TriggerActionBase action, string origin)
    {
        try
        {
            // Failures are logged instead of rethrown so a faulting release never escapes the
            // async path that awaits it.
            await this.storageManager.ProcessTriggerRelease(action, origin);
        }
        catch (Exception ex)
        {
            this.log.LogError(ex, "Surface '{Name}' release failed for {ActionType} {PlayCode}: {Message}",
                surface.Name, action.Type, action.PlayCode, ex.Message);
        }
    }

    /// <summary>
    /// Looks up the assignment for this address on the surface's currently-active bank.
    /// Falls back to the global lookup.
    /// </summary>
    private ControlSurfaceAssignment? ResolveAssignment(ActiveSurface surface, MidiAddress addr)
    {
        // The bank-specific map is checked before the global map, so a banked assignment overrides
        // a global one at the same address.
        var activeBank = this.GetActiveBankIndex(surface);
        if (surface.BankLookup.TryGetValue(activeBank, out var banked) && banked.TryGetValue(addr, out var inBank))
            return inBank;

        if (surface.GlobalLookup.TryGetValue(addr, out var global))
            return global;

        return null;
    }

    /// <summary>
    /// Active bank for a surface: the bank state held by the storage manager, falling back
    /// to the surface's first configured bank.
    /// </summary>
    private int GetActiveBankIndex(ActiveSurface surface)
    {
        // The bank held by the storage manager wins; without one the first configured bank is
        // used, and a surface with no banks reads as bank 0.
        if (this.storageManager.ControlSurfaceActiveBanks.TryGetValue(surface.ControlSurfaceId, out var persisted))
            return persisted;

        return surface.BankIndices.Count > 0 ? surface.BankIndices[0] : 0;
    }

    /// <summary>
    /// Completes a pending learn-session if one is waiting. Returns true when the event was
    /// "consumed" by the session and should NOT trigger action dispatch.
    /// </summary>
    private bool TryCaptureLearn(ActiveSurface surface, MidiMessageType type, byte channel, byte number, byte value)
    {
        TaskCompletionSource<MidiLearnResult>? pending;
        // Reading and clearing PendingLearn under the lock lets only one inbound event claim a
        // learn session when two arrive together.
        lock (this.lockObject)
        {
            pending = surface.PendingLearn;
            surface.PendingLearn = null;
        }

        if (pending is null)
            return false;

        var result = new MidiLearnResult(type, channel, number, value);
        this.log.LogDebug("Surface '{Name}' captured learn: {Result}", surface.Name, result);
        // TrySetResult does not throw if the waiter already completed or cancelled the source; the
        // event still counts as consumed.
        pending.TrySetResult(result);
        return true;
    }

    /// <summary>
    /// Builds a test event payload from an inbound MIDI event (including its matched
    /// bank + assignment from the surface's currently-active bank) and broadcasts it
    /// via SignalR. Fire-and-forget; failures are logged but don't propagate.
    /// </summary>
    private void CaptureTestEvent(
        ActiveSurface surface,
        MidiMessageType type,
        byte channel,
        byte number,
        byte value,
        MidiAddress addr)
    {
        this.log.LogDebug("Surface '{Name}' test-capture {Type} ch={Channel} #{Number} val={Value}",
            surface.Name, type, channel, number, value);

        var assignment = this.ResolveAssignment(surface, addr);
        var model = new TestMidiEventModel
        {
            ControlSurfaceId = surface.ControlSurfaceId,
            SequenceId = Interlocked.Increment(ref this.testEventSequence),
            Timestamp = DateTimeOffset.UtcNow,
            MessageType = type.ToString().ToUpperInvariant(),
            Channel = channel,
            Number = number,
            Value = value,
            MatchedAssignmentId = assignment?.ControlSurfaceAssignmentId,
            MatchedAssignmentLabel = assignment?.Label,
            MatchedBankIndex = assignment?.Bank?.BankIndex,
            MatchedBankLabel = assignment?.Bank?.Label,
            // A continuous assignment has no action - describe it by target instead.
            MatchedActionType = assignment?.ContinuousAction != null
                ? $"CC → {assignment.ContinuousAction.Target}"
                : assignment?.Action?.Type.ToString().ToUpperInvariant(),
            MatchedActionPlayCode = assignment?.Action?.PlayCode,
        };

        // The broadcast is not awaited so input handling does not wait on SignalR;
        // BroadcastTestEvent catches its own exceptions, so the discarded task does not fault
        // unseen.
        _ = this.BroadcastTestEvent(model);
    }

    private async Task BroadcastTestEvent(TestMidiEventModel payload)
    {
        try
        {
            await this.hubContext.Clients.All.SendAsync(TestEventSignalRName, payload);
        }
        catch (Exception ex)
        {
            this.log.LogWarning(ex, "Failed to broadcast test event over SignalR: {Message}", ex.Message);
        }
    }

    /// <summary>
    /// Put the named control surface into test mode: every inbound MIDI event is
    /// captured and broadcast via SignalR instead of dispatching to its assigned
    /// action. Returns true if the surface is currently running.
    /// </summary>
    public bool StartTest(int controlSurfaceId)
    {
        lock (this.lockObject)
        {
            if (!this.activeSurfaces.TryGetValue(controlSurfaceId, out var surface))
                return false;
            // Returns false without changing state when the surface is not running, so callers can
            // tell an unknown or stopped surface apart.
            surface.TestMode = true;
        }

        this.log.LogInformation("ControlSurface {Id} entered TEST mode - normal dispatch suspended; events broadcast via SignalR.",
            controlSurfaceId);
        return true;
    }

    /// <summary>
    /// Take a control surface out of test mode. Subsequent inbound events resume
    /// normal dispatch. No-op if the surface isn't registered or wasn't in test mode.
    /// </summary>
    public void StopTest(int controlSurfaceId)
    {
        lock (this.lockObject)
        {
            if (!this.activeSurfaces.TryGetValue(controlSurfaceId, out var surface))
                return;
            // The early return skips the log line, so repeated StopTest calls do not log a false
            // exit.
            if (!surface.TestMode)
                return;
            surface.TestMode = false;
        }

        this.log.LogInformation("ControlSurface {Id} exited TEST mode - normal dispatch resumed.", controlSurfaceId);
    }

    public bool IsTestActive(int controlSurfaceId)
    {
        lock (this.lockObject)
        {
            return this.activeSurfaces.TryGetValue(controlSurfaceId, out var surface) && surface.TestMode;
        }
    }

    /// <summary>
    /// Apply a continuous-control CC to its target through the soft-takeover engine:
    /// the physical value only drives the target once takeover allows it, and the
    /// software value is sent back to the controller as feedback.
    /// </summary>
    private void ApplyContinuousValueWithTakeover(ActiveSurface surface, ControlSurfaceAssignment assignment, byte value, string? oscSourceIp = null)
    {
        var state = this.GetOrCreateTakeoverState(surface, assignment);
        // CustomControl has no native target, so it is not treated as a control event by the
        // takeover engine.
        var isControlEvent = assignment.ContinuousAction is not null
            && assignment.ContinuousAction.Target != ContinuousActionTarget.CustomControl;
        var feedbackSynced = IsFeedbackSynced(surface);

        SoftTakeover.PhysicalResult result;
        // The takeover state is shared with other callers, so each physical step is computed under
        // the manager lock.
        lock (this.lockObject)
        {
            // Surfaces with synced feedback apply the physical value directly.
            result = feedbackSynced
                ? SoftTakeover.ApplyPhysicalDirect(state, value, isControlEvent)
                : SoftTakeover.ApplyPhysical(state, value, isControlEvent);
        }

        // Observers are notified on every event, including ones takeover blocks, so UI can show
        // the physical position while it has not caught up.
        this.continuousValueSubject.OnNext((surface.ControlSurfaceId, assignment.ControlSurfaceAssignmentId, result.BroadcastValue, result.PhysicalValue, result.TakeoverActive, result.SoftwareValue));

        // Only apply to the target when takeover says so.
        if (result.Apply && assignment.ContinuousAction is not null)
            this.ApplyContinuousAction(assignment.ContinuousAction, value, ControlValueOrigins.Surface(surface.ControlSurfaceId));

        // Send the software value back as outbound feedback.
        SendOscFeedback(surface, assignment, result.SoftwareValue, oscSourceIp);
    }

    /// <summary>
    /// Applies a <see cref="ContinuousAction"/> to its target from a raw 0-127 value.
    /// </summary>
    private void ApplyContinuousAction(ContinuousAction action, byte rawValue, string origin)
    {
        // CustomControl has no native target.
        if (action.Target == ContinuousActionTarget.CustomControl) return;
        // FromRaw converts the 0-127 wire value into the action's output range before it reaches
        // the target.
        this.ApplyContinuousTargetValue(action, ContinuousScaling.FromRaw(action, rawValue), origin);
    }

    /// <summary>
    /// Levels <paramref name="action"/>'s target at <paramref name="scaled"/>, the value
    /// already scaled into the action's output range.
    /// </summary>
    /// <remarks>
    /// Two callers arrive here:
    /// <list type="bullet">
    ///   <item><c>ApplyContinuousAction</c> converts a raw 0-127 wire value via
    ///     <see cref="ContinuousScaling.FromRaw"/>.</item>
    ///   <item><c>ApplyContinuousActionValue</c> converts a normalised 0-1 value via
    ///     <see cref="ContinuousScaling.FromNormalized"/>.</item>
    /// </list>
    /// </remarks>
    private void ApplyContinuousTargetValue(ContinuousAction action, double scaled, string origin)
    {
        // This guard repeats the caller's check because ApplyContinuousActionValue also enters
        // here directly.
        if (action.Target == ContinuousActionTarget.CustomControl) return;

        switch (action.Target)
        {
            case ContinuousActionTarget.MasterDimmer:
                this.storageManager.MasterDimmer = scaled;
                this.log.LogDebug("ContinuousAction MasterDimmer → {Value:F3}", scaled);
                return;
            case ContinuousActionTarget.AudioVolume:
                this.storageManager.MasterVolume = scaled;
                this.log.LogDebug("ContinuousAction AudioVolume → {Value:F3}", scaled);
                return;
            case ContinuousActionTarget.FixtureIntensity:
                var fixture = action.TargetCode != null ? this.FindFixtureInstance(action.TargetCode) : null;
                if (fixture is null)
                {
                    this.log.LogDebug("ContinuousAction FixtureIntensity: fixture code '{Code}' not found.", action.TargetCode);
                    return;
                }
                // Modifiers are cloned before editing so the current modifier is only replaced
                // through UpdateFixtureModifier.
                var intensityMod = this.CloneCurrentModifier(fixture.FixtureInstanceId);
                // The intensity before the change is passed to EnsureVisibleColor, which may
                // adjust the colour depending on it and on whether the fixture has colour.
                var previousIntensity = intensityMod.Intensity;
                // Clone preserves Red/Green/Blue, so only the intensity changes here.
                intensityMod.Intensity = scaled;

                var fixtureHasColor = this.fixtureControlSource.GetFixtureControlData(fixture.FixtureInstanceId)?.Personality.HasColor ?? false;
                FixtureColorDefaults.EnsureVisibleColor(intensityMod, fixtureHasColor, previousIntensity);
                // Intensity writes pass false as the last argument while single-channel colour
                // writes pass true.
                this.UpdateFixtureModifier(fixture.FixtureInstanceId, intensityMod, false);
                this.log.LogDebug("ContinuousAction FixtureIntensity '{Code}' → {Value:F3}", action.TargetCode, scaled);
                return;
            case ContinuousActionTarget.FixtureRed:
            case ContinuousActionTarget.FixtureGreen:
            case ContinuousActionTarget.FixtureBlue:
                var fix = action.TargetCode != null ? this.FindFixtureInstance(action.TargetCode) : null;
                if (fix is null)
                {
                    this.log.LogDebug("ContinuousAction {Target}: fixture code '{Code}' not found.", action.Target, action.TargetCode);
                    return;
                }
                var mod = this.CloneCurrentModifier(fix.FixtureInstanceId);
                switch (action.Target)
                {
                    case ContinuousActionTarget.FixtureRed: mod.Red = scaled; break;
                    case ContinuousActionTarget.FixtureGreen: mod.Green = scaled; break;
                    default: mod.Blue = scaled; break;  // FixtureBlue
                }
                this.UpdateFixtureModifier(fix.FixtureInstanceId, mod, true);
                this.log.LogDebug("ContinuousAction {Target} '{Code}' → {Value:F3}", action.Target, action.TargetCode, scaled);
                return;
            case ContinuousActionTarget.FixtureColorTemperature:
                var tempFixture = action.TargetCode != null ? this.FindFixtureInstance(action.TargetCode) : null;
                if (tempFixture is null)
                {
                    this.log.LogDebug("ContinuousAction FixtureColorTemperature: fixture code '{Code}' not found.", action.TargetCode);
                    return;
                }
                var applied = this.ApplyColorTemperature(tempFixture.FixtureInstanceId, scaled);
                this.log.LogDebug("ContinuousAction FixtureColorTemperature '{Code}' → {Value:F3} ({Applied})",
                    action.TargetCode, scaled, applied ? "applied" : "no white balance");
                return;
            case ContinuousActionTarget.ZoneColorTemperature:
                var tempCount = 0;
                // The count includes only fixtures where ApplyColorTemperature reported success,
                // so it can be lower than the zone's fixture count.
                foreach (var (tempZoneFixture, _) in this.ZoneFixtures(action.TargetCode))
                {
                    if (this.ApplyColorTemperature(tempZoneFixture.FixtureInstanceId, scaled))
                        tempCount++;
                }
                this.log.LogDebug("ContinuousAction ZoneColorTemperature '{Code}' → {Value:F3} on {Count} fixtures",
                    action.TargetCode, scaled, tempCount);
                return;
            case ContinuousActionTarget.ZoneRed:
            case ContinuousActionTarget.ZoneGreen:
            case ContinuousActionTarget.ZoneBlue:
                var channelCount = 0;
                foreach (var (zoneFixture, _) in this.ZoneRgbFixtures(action.TargetCode))
                {
                    var mod2 = this.CloneCurrentModifier(zoneFixture.FixtureInstanceId);
                    switch (action.Target)
                    {
                        case ContinuousActionTarget.ZoneRed: mod2.Red = scaled; break;
                        case ContinuousActionTarget.ZoneGreen: mod2.Green = scaled; break;
                        default: mod2.Blue = scaled; break;   // ZoneBlue
                    }
                    this.UpdateFixtureModifier(zoneFixture.FixtureInstanceId, mod2, true);
                    channelCount++;
                }
                this.log.LogDebug("ContinuousAction {Target} '{Code}' → {Value:F3} on {Count} fixtures",
                    action.Target, action.TargetCode, scaled, channelCount);
                return;
            case ContinuousActionTarget.ZoneIntensity:
                var zone = action.TargetCode != null ? this.storageManager.GetZoneFromCode(action.TargetCode) : null;
                if (zone is null)
                {
                    this.log.LogDebug("ContinuousAction ZoneIntensity: zone code '{Code}' not found.", action.TargetCode);
                    return;
                }
                this.storageManager.SetZoneDimmer(zone.ZoneId, scaled);
                this.log.LogDebug("ContinuousAction ZoneIntensity '{Code}' → {Value:F3}", action.TargetCode, scaled);
                return;
            case ContinuousActionTarget.ControlValueLevel:
                if (action.TargetCode == null)
                {
                    this.log.LogWarning("ContinuousAction ControlValueLevel has no Control Value code.");
                    return;
                }
                this.controlValueManager.SetLevel(action.TargetCode, scaled, origin);
                this.log.LogDebug("ContinuousAction ControlValueLevel '{Code}' → {Value:F3}", action.TargetCode, scaled);
                return;
            // AudioTrim is accepted and ignored here, so it does not fall through to the
            // unhandled-target warning.
            case ContinuousActionTarget.AudioTrim:
                return;
            case ContinuousActionTarget.GroupIntensity:
            case ContinuousActionTarget.GroupColor:
            case ContinuousActionTarget.GroupSpeed:
                if (action.TargetCode == null)
                {
                    this.log.LogWarning("ContinuousAction {Target} has no code.", action.Target);
                    return;
                }
                // Group targets are handed on with the action's Loop setting; the code must be
                // present, otherwise a warning is logged and nothing applies.
                this.playbackFaderController.Apply(action.Target, action.TargetCode, scaled, origin, action.Loop);
                this.log.LogDebug("ContinuousAction {Target} '{Code}' at {Value:F3}", action.Target, action.TargetCode, scaled);
                return;
            default:
                this.log.LogWarning("ContinuousAction: unhandled target {Target}.", action.Target);
                return;
        }
    }

    /// <summary>
    /// Applies a normalised 0-1 value to the action's target, scaled into the action's
    /// own output range. A null action is ignored.
    /// </summary>
    public void ApplyContinuousActionValue(ContinuousAction action, double normalized, string origin)
    {
        // Public entry point, so a null action is dropped here rather than reaching the target
        // switch.
        if (action is null)
            return;
        this.ApplyContinuousTargetValue(action, ContinuousScaling.FromNormalized(action, normalized), origin);
    }

    /// <summary>
    /// Applies a raw 0-127 value to a continuous assignment from outside its MIDI/OSC input
    /// (Stream Deck encoders, the web UI), straight to the target, and publishes it as the
    /// assignment's value. False when the assignment is not found or has no continuous action.
    /// </summary>
    public async Task<bool> ApplyContinuousValue(int controlSurfaceId, int assignmentId, byte value)
    {
        var action = await this.FindContinuousAction(controlSurfaceId, assignmentId);
        return action is not null && this.ApplyExternalContinuousValue(controlSurfaceId, assignmentId, action, value);
    }

    /// <summary>
    /// Moves a continuous assignment by a relative encoder step from its target's current raw
    /// value, kept within 0-127.
    /// </summary>
    public async Task<bool> ApplyContinuousDelta(int controlSurfaceId, int assignmentId, int delta)
    {
        var action = await this.FindContinuousAction(controlSurfaceId, assignmentId);
        return action is not null
            && this.ApplyExternalContinuousValue(controlSurfaceId, assignmentId, action, (byte)Math.Clamp(this.ReadTargetAsRaw(action) + delta, 0, 127));
    }

    private bool ApplyExternalContinuousValue(int controlSurfaceId, int assignmentId, ContinuousAction action, byte value)
    {
        this.ApplyContinuousAction(action, value, ControlValueOrigins.Surface(controlSurfaceId));
        this.continuousValueSubject.OnNext((controlSurfaceId, assignmentId, value, null, false, value));
        return true;
    }

    // The assignment of an active surface, else of the stored one.
    private async Task<ContinuousAction?> FindContinuousAction(int controlSurfaceId, int assignmentId)
    {
        IReadOnlyList<ControlSurfaceAssignment>? assignments = null;
        lock (this.lockObject)
        {
            if (this.activeSurfaces.TryGetValue(controlSurfaceId, out var surface))
                assignments = surface.AllAssignments;
        }
        assignments ??= (await this.storageManager.GetControlSurface(controlSurfaceId))?.Assignments?.ToList();
        return assignments?.FirstOrDefault(a => a.ControlSurfaceAssignmentId == assignmentId)?.ContinuousAction;
    }

    /// <summary>
    /// Applies several colour channels (red / green / blue, each normalised 0-1) that share
    /// one target code, coalesced into a single modifier write per fixture.
    /// </summary>
    /// <remarks>
    /// All zone channels resolve through <see cref="ZoneRgbFixtures"/>; all fixture channels
    /// resolve the single fixture by code. Any other mix falls back to per-action dispatch.
    /// </remarks>
    public void ApplyContinuousColor(IReadOnlyList<(ContinuousAction Action, double Normalized)> channels,
        string origin)
    {
        if (channels.Count == 0) return;

        var first = channels[0].Action;
        var allZoneRgb = channels.All(c => c.Action.Target is
            ContinuousActionTarget.ZoneRed or ContinuousActionTarget.ZoneGreen or ContinuousActionTarget.ZoneBlue);
        var allFixtureRgb = channels.All(c => c.Action.Target is
            ContinuousActionTarget.FixtureRed or ContinuousActionTarget.FixtureGreen or ContinuousActionTarget.FixtureBlue);

        // Mixed target codes or mixed target kinds fall back to per-action dispatch.
        if (!channels.All(c => string.Equals(c.Action.TargetCode, first.TargetCode, StringComparison.OrdinalIgnoreCase)) || (!allZoneRgb && !allFixtureRgb))
        {
            foreach (var (action, normalized) in channels)
                this.ApplyContinuousActionValue(action, normalized, origin);
            return;
        }

        // Zone channels resolve every RGB fixture of the zone; fixture channels the one fixture by code.
        List<int> fixtureIds = allZoneRgb
            ? this.ZoneRgbFixtures(first.TargetCode).Select(x => x.Item1.FixtureInstanceId).ToList()
            : first.TargetCode != null && this.FindFixtureInstance(first.TargetCode) is { } codeFixture
                ? [codeFixture.FixtureInstanceId]
                : [];

        foreach (var fixtureId in fixtureIds)
        {
            var mod = this.CloneCurrentModifier(fixtureId);
            // A fixture at zero intensity is raised to full so the new colour is visible; a
            // nonzero intensity is kept.
            if (mod.Intensity <= 0) mod.Intensity = 1.0;  // keep the fixture visible
            // If several channels name the same colour, the last one in the list wins.
            foreach (var (action, normalized) in channels)
            {
                var scaled = ContinuousScaling.FromNormalized(action, normalized);
                switch (action.Target)
                {
                    case ContinuousActionTarget.FixtureRed:
                    case ContinuousActionTarget.ZoneRed:
                        mod.Red = scaled;
                        break;
                    case ContinuousActionTarget.FixtureGreen:
                    case ContinuousActionTarget.ZoneGreen:
                        mod.Green = scaled;
                        break;
                    default:
                        mod.Blue = scaled;
                        break;
                }
            }
            // Writing once after all channels are set avoids intermediate colours, such as new red
            // with old green, reaching the fixture.
            this.UpdateFixtureModifier(fixtureId, mod, false);   // one write per fixture
        }

        this.log.LogDebug("ContinuousAction color '{Code}' on {Count} fixtures", first.TargetCode, fixtureIds.Count);
    }

    /// <summary>
    /// Continuous feedback READ side: resolves a mapped action's live target value and
    /// normalizes it into the action's own range (<see cref="ContinuousScaling.ToNormalized"/>).
    /// Returns 0 when the target isn't readable right now.
    /// </summary>
    public double ReadContinuousTargetNormalized(ContinuousAction action)
    {
        if (action == null || action.Target == ContinuousActionTarget.CustomControl) return 0;
        var scaled = this.ReadTargetValue(action);
        // A target that cannot be read returns 0, which callers cannot tell apart from a target
        // truly at its minimum.
        return scaled == null ? 0 : ContinuousScaling.ToNormalized(action, scaled.Value);
    }

    /// <summary>
    /// Flashes the pressed assignment's pad, then broadcasts the button press.
    /// </summary>
    public Task BroadcastButtonPressed(int controlSurfaceId, int assignmentId, string? label, int? bankIndex)
    {
        // Flash the assignment's pad first, ahead of the broadcast.
        this.TryFlashPressFromLookup(controlSurfaceId, assignmentId);
        // The pad flash runs synchronously before the broadcast task starts, so the surface lights
        // up even if the broadcast is slow.
        return this.BroadcastButtonPressedCore(controlSurfaceId, assignmentId, label, bankIndex);
    }

    /// <summary>
    /// Bank-switch visual feedback: blanks the pads of a SysEx-native surface for
    /// <see cref="BankSwitchFlashDuration"/> and then restores the bank's LEDs.
    /// </summary>
    private async Task FlashBankSwitchAsync(ActiveSurface surface, int bankIndex)
    {
        // A surface with no MIDI output, RTP session or network MIDI 2 session cannot receive LED
        // data, so nothing is flashed.
        if (surface.Output == null && surface.RtpSession == null && surface.NetworkMidi2Session == null)
            return;

        // Only SysEx-native surfaces can carry the palette clear.
        if (surface.LedProtocol != ControlSurfaceLedProtocol.SysExNative)
            return;

        // A bank with no lookup map still flashes; the null map is passed on to the program write
        // and the LED restore.
        var activeMap = surface.BankLookup.TryGetValue(bankIndex, out var map) ? map : null;

        try
        {
            if (surface.SysExPassthrough && surface.AkaiProgramCache != null)
            {
                this.SendAkaiProgramWrite(surface, bankIndex, activeMap, true);
            }
            else
            {
                // Header followed by 48 zero LED-value bytes.
                var extinguishBytes = new byte[] { 0x47, 0x7F, 0x4C, 0x06, 0x00, 0x30 }
                    .Concat(new byte[48])
                    .Append((byte)0xF7)
                    .ToArray();
                this.SendSysEx(surface, extinguishBytes);
            }

            // The pads stay dark for BankSwitchFlashDuration before the finally block restores
            // them.
            await Task.Delay(BankSwitchFlashDuration);
            return;
        }
        catch (Exception ex)
        {
            this.log.LogWarning(ex, "Bank-switch flash failed for surface '{Name}': {Message}", surface.Name, ex.Message);
        }
        finally
        {
            // The restore runs in finally so LEDs return even after a failed blank; its exceptions
            // are swallowed so they cannot replace the logged one.
            try { this.SendAkaiVisibleLeds(surface, bankIndex, activeMap); } catch { /* device unreachable */ }
        }
    }
}

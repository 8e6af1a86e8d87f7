using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessLogic.ControlSurfaces;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using System.Reactive.Subjects;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Coordinates the design-time control-surface assignments with the runtime MIDI transports.
    /// Routes inbound messages to StorageManager's existing fixture / master / scene / button
    /// action handlers and publishes continuous-value and connection changes to clients.
    /// </summary>
    public partial class ControlSurfaceManager : IControlSurfaceManager, IAsyncDisposable
    {
        private async Task BroadcastContinuousValue(int controlSurfaceId, int assignmentId, byte value, byte? physicalValue, bool takeoverActive, byte softwareValue)
        {
            try
            {
                var model = new ControlSurfaceContinuousValueModel
                {
                    ControlSurfaceId = controlSurfaceId,
                    ControlSurfaceAssignmentId = assignmentId,
                    Value = value,
                    PhysicalValue = physicalValue,
                    TakeoverActive = takeoverActive,
                    SoftwareValue = softwareValue
                };
                await hubContext.Clients.All.SendAsync(ContinuousValueSignalRName, model);
            }
            catch (Exception ex)
            {
                // Broadcast failures are logged and swallowed so that a client-side failure never
                // breaks MIDI handling or the seeding loop.
                log.LogWarning(ex, "Failed to broadcast continuous value over SignalR: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// The public path sends no remote name; a RemoteName is only sent through
        /// BroadcastConnectionStateAsync.
        /// </summary>
        public Task NotifyConnectionStateAsync(int controlSurfaceId, bool connected)
            => BroadcastConnectionStateAsync(controlSurfaceId, connected, null);

        internal async Task BroadcastConnectionStateAsync(int controlSurfaceId, bool connected, string? remoteName)
        {
            try
            {
                var model = new ControlSurfaceConnectionStateModel
                {
                    ControlSurfaceId = controlSurfaceId,
                    Connected = connected,
                    RemoteName = remoteName
                };
                await hubContext.Clients.All.SendAsync(ConnectionStateSignalRName, model);
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to broadcast connection state over SignalR: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// Resolves or lazily creates a per-assignment takeover state. The fresh state's
        /// SoftwareValue is seeded from the assignment's current target on first touch so the
        /// very first incoming MIDI nearest-snaps to a sensible position rather than starting
        /// at zero (and ratcheting up from there).
        /// </summary>
        private KnobTakeoverState GetOrCreateTakeoverState(ActiveSurface surface, ControlSurfaceAssignment assignment)
        {
            // Lookup and creation happen under one lock so two concurrent messages for the same
            // assignment share a single state instead of each creating one.
            lock (lockObject)
            {
                if (!surface.TakeoverStates.TryGetValue(assignment.ControlSurfaceAssignmentId, out var state))
                {
                    // A missing or unreadable target seeds to 0, so that knob starts from the
                    // bottom of its range.
                    state = new KnobTakeoverState
                    {
                        SoftwareValue = ReadTargetAsRaw(assignment.ContinuousAction)
                    };
                    surface.TakeoverStates[assignment.ControlSurfaceAssignmentId] = state;
                }
                return state;
            }
        }

        /// <summary>
        /// Seeds the takeover state of every continuous assignment in the global lookup and the
        /// active bank, then publishes the resulting values.
        /// </summary>
        /// <param name="resetPhysicalPosition">
        /// When <c>false</c> (default), assignments whose stored takeover state already exists
        /// keep their last physical position — used when the active bank scrolls so a video-editor
        /// pull is caught at the old knob position and ratchets to the new bank's value. When
        /// <c>true</c>, every assignment's physical position is snapped to its current software
        /// value — used on operator-driven actions (preset recall, blackout, master change) where
        /// the operator's intent is to sync the surface to everything.
        /// </param>
        private void SeedTakeoverStatesForSurface(ActiveSurface surface, bool resetPhysicalPosition = false)
        {
            // The bank index is read before the lock is taken, so a bank switch that lands between
            // the read and the lock seeds the previously active bank.
            var activeBank = GetActiveBankIndex(surface);

            // Collect the assignments and compute their seed results under the surface lock;
            // the results are published after the lock is released.
            var pendingSeeds = new List<(int AssignId, SoftTakeover.SeedResult Result)>();
            lock (lockObject)
            {
                var assignmentsToSeed = new List<ControlSurfaceAssignment>();
                // Only ControlChange addresses carry continuous values; NoteOn and ProgramChange
                // assignments have no takeover state.
                foreach (var (addr, assignment) in surface.GlobalLookup)
                {
                    if (addr.Type == MidiMessageType.ControlChange)
                    {
                        assignmentsToSeed.Add(assignment);
                    }
                }
                // Only the active bank is seeded; the other banks keep whatever state they had and
                // are seeded when they become active. Global assignments are seeded regardless of
                // bank.
                if (surface.BankLookup.TryGetValue(activeBank, out var bankLookup))
                {
                    foreach (var (addr, assignment) in bankLookup)
                    {
                        if (addr.Type == MidiMessageType.ControlChange)
                        {
                            assignmentsToSeed.Add(assignment);
                        }
                    }
                }

                foreach (var assignment in assignmentsToSeed)
                {
                    // Assignments with a readable target seed from its live value. Trigger-style
                    // continuous actions (FadeOut) have no readable software value of their own,
                    // so they keep their last software value.
                    bool hasReadableTarget = assignment.ContinuousAction != null
                        && assignment.ContinuousAction.Target != ContinuousActionTarget.FadeOut;

                    // States are created here without a seed value because Seed below sets the
                    // software value for new and existing states alike.
                    bool isNewState = !surface.TakeoverStates.TryGetValue(assignment.ControlSurfaceAssignmentId, out var state);
                    if (isNewState)
                    {
                        state = new KnobTakeoverState();
                        surface.TakeoverStates[assignment.ControlSurfaceAssignmentId] = state;
                    }

                    byte currentTarget;
                    if (hasReadableTarget)
                    {
                        currentTarget = ReadTargetAsRaw(assignment.ContinuousAction);
                    }
                    else if (isNewState)
                    {
                        // Brand-new assignment slot without a readable target — default to 0.
                        currentTarget = 0;
                    }
                    else
                    {
                        // Existing trigger-style assignments pass their own last software value
                        // back in, so seeding leaves that value unchanged.
                        currentTarget = state.SoftwareValue;
                    }

                    // With resetPhysicalPosition false, an existing state keeps its stored
                    // physical position, so a knob that now sits at a different place than the new
                    // software value stays in takeover until it catches up.
                    var result = SoftTakeover.Seed(state, currentTarget, resetPhysicalPosition);
                    pendingSeeds.Add((assignment.ControlSurfaceAssignmentId, result));
                }
            }

            // Publish outside the lock so subscribers never run while the surface lock is held.
            foreach (var (assignId, r) in pendingSeeds)
            {
                // This pushes the seeded values into the continuous-value stream that clients
                // receive; a new or reset assignment reports its physical and software values as
                // equal.
                continuousValueSubject.OnNext((
                    surface.ControlSurfaceId,
                    assignId,
                    r.BroadcastValue,
                    r.PhysicalValue,
                    r.TakeoverActive,
                    r.SoftwareValue));
            }
        }

        /// <summary>
        /// Reads the live underlying target value for a continuous assignment as a 0–255 raw
        /// value. Used when seeding a freshly-created takeover state so the first knob turn
        /// lands on the project's current value rather than ratcheting up from zero.
        /// </summary>
        private byte ReadTargetAsRaw(ContinuousAction? action)
        {
            // FadeOut is a trigger with no readable level, so 0 here only means there is no
            // position to report.
            if (action == null || action.Target == ContinuousActionTarget.FadeOut)
            {
                return 0;
            }
            var actual = ReadTargetValue(action);
            if (actual == null)
            {
                return 0;
            }
            // ToRaw maps the target's native value onto the 0–255 raw range using the action's own
            // scaling, so its result depends on how that action is configured.
            return ContinuousScaling.ToRaw(action, actual.Value);
        }

        /// <summary>
        /// Reads a fixture's color-temperature position as a 0..1 warm-cool fraction. Null when
        /// the fixture or its control data can't be found, or when the personality reports no
        /// colour-temperature position.
        /// </summary>
        private double? ReadFixtureColorTemperature(string? fixtureCode)
        {
            if (string.IsNullOrWhiteSpace(fixtureCode)) return null;
            var fixtureInstance = FindFixtureInstance(fixtureCode);
            if (fixtureInstance == null) return null;

            var controlData = fixtureControlSource.GetFixtureControlData(fixtureInstance.FixtureInstanceId);
            return controlData == null
                ? (double?)null
                : FixtureColorTemperature.Read(controlData.Modifier, controlData.Personality);
        }

        /// <summary>
        /// Reads the live current value of the underlying target for a continuous action.
        /// Returns null when the target can't be resolved (e.g. a fixture or zone code that no
        /// longer exists) or the various controllers have no current value to report.
        /// </summary>
        private double? ReadTargetValue(ContinuousAction action)
        {
            switch (action.Target)
            {
                case ContinuousActionTarget.MasterDimmer:
                    return storageManager.MasterDimmer;
                case ContinuousActionTarget.MasterAudio:
                    return storageManager.MasterVolume;
                case ContinuousActionTarget.FixtureDimmer:
                    return ReadFixtureComponent(action.TargetCode, m => m.Intensity);
                case ContinuousActionTarget.FixtureRedChannel:
                    return ReadFixtureComponent(action.TargetCode, m => m.Red);
                case ContinuousActionTarget.FixtureGreenChannel:
                    return ReadFixtureComponent(action.TargetCode, m => m.Green);
                case ContinuousActionTarget.FixtureBlueChannel:
                    return ReadFixtureComponent(action.TargetCode, m => m.Blue);
                case ContinuousActionTarget.ZoneDimmer:
                {
                    if (action.TargetCode == null) return null;
                    var zone = storageManager.GetZoneFromCode(action.TargetCode);
                    return zone == null ? null : storageManager.GetZoneDimmer(zone.ZoneId);
                }
                case ContinuousActionTarget.FixtureColorTemperature:
                    // A true 0..1 warm-cool position, not a channel solo level.
                    return ReadFixtureColorTemperature(action.TargetCode);
                case ContinuousActionTarget.ZoneColorTemperature:
                    // Representative position of the zone's colour-capable fixtures.
                    return ZoneFixtures(action.TargetCode)
                        .Select(x => FixtureColorTemperature.Read(x.Data.Modifier, x.Data.Personality))
                        .FirstOrDefault(x => x.HasValue);
                case ContinuousActionTarget.ZoneRedMix:
                    // Representative per-channel mix: the first colour-capable fixture's level.
                    return ZoneRgbFixtures(action.TargetCode).Select(x => (double?)x.Data.Modifier.Red).FirstOrDefault();
                case ContinuousActionTarget.ZoneGreenMix:
                    return ZoneRgbFixtures(action.TargetCode).Select(x => (double?)x.Data.Modifier.Green).FirstOrDefault();
                case ContinuousActionTarget.ZoneBlueMix:
                    return ZoneRgbFixtures(action.TargetCode).Select(x => (double?)x.Data.Modifier.Blue).FirstOrDefault();
                case ContinuousActionTarget.SceneCrossfade:
                case ContinuousActionTarget.TrackCrossfade:
                case ContinuousActionTarget.OverlayLevel:
                    return action.TargetCode == null ? (double?)null : playbackFaderController.Read(action.Target, action.TargetCode);
                case ContinuousActionTarget.ControlValueLevel:
                    // Current level of the control value.
                    return action.TargetCode == null ? (double?)null : controlValueManager.GetLevel(action.TargetCode);
                case ContinuousActionTarget.ControlValueColor:
                {
                    // Current status of the control value, when it reports one.
                    if (action.TargetCode == null) return null;
                    var status = StreamDeckNetwork.StreamDeckControlValueFaces.FindStatus(controlValueManager, action.TargetCode);
                    // FindStatus can return null or an empty value; either one means there is
                    // nothing to read.
                    return status == null || !status.HasValue ? (double?)null : status.Value;
                }
                default:
                    return null;
            }
        }

        private FixtureModifier CloneCurrentModifier(int fixtureInstanceId)
        {
            var current = fixtureControlSource.GetFixtureControlData(fixtureInstanceId);
            // When there is no control data, this returns a default modifier; applying it could
            // overwrite every channel of the fixture with defaults.
            return current == null ? new FixtureModifier() : new FixtureModifier(current.Modifier);
        }

        private void UpdateFixtureModifier(int fixtureInstanceId, FixtureModifier modifier, bool preserveMode)
        {
            // In satellite mode, fixture writes go through storageManager; otherwise they go
            // through fixtureManager directly. FindFixtureInstance branches the same way.
            if (configManager.RunsAsSatellite)
            {
                storageManager.UpdateFixtureControl(fixtureInstanceId, modifier, source: "ControlSurface", preserveMode: preserveMode);
            }
            else
            {
                fixtureManager.UpdateFixtureModifier(fixtureInstanceId, modifier, source: "ControlSurface", preserveMode: preserveMode);
            }
        }

        private FixtureInstance? FindFixtureInstance(string fixtureCode)
        {
            if (configManager.RunsAsSatellite)
            {
                // Satellite mode matches fixture codes case-insensitively against the merged
                // control data instead of asking storageManager to resolve the code.
                return fixtureControlSource.GetAllFixtureControlDataWithInstances()
                    .Select(x => x.Instance)
                    .FirstOrDefault(x => string.Equals(x.Code, fixtureCode, StringComparison.OrdinalIgnoreCase));
            }

            return storageManager.GetFixtureInstanceFromCode(fixtureCode);
        }

        /// <summary>
        /// Every fixture that belongs to the given zone, paired with its merged control data.
        /// Empty when the code is missing or no zone matches.
        /// </summary>
        private List<(FixtureInstance Instance, FixtureControlData Data)> ZoneFixtures(string? zoneCode)
        {
            if (string.IsNullOrWhiteSpace(zoneCode))
                return new List<(FixtureInstance Instance, FixtureControlData Data)>();
            var zone = storageManager.GetZoneFromCode(zoneCode);
            if (zone == null)
                return new List<(FixtureInstance Instance, FixtureControlData Data)>();

            return fixtureControlSource.GetAllFixtureControlDataWithInstances()
                .Where(x => x.Instance.ZoneId == zone.ZoneId && x.Data?.Personality != null)
                .OrderBy(x => x.Instance.FixtureInstanceId)
                .ToList();
        }

        /// <summary>Only the colour-capable fixtures of a zone.</summary>
        private IEnumerable<(FixtureInstance Instance, FixtureControlData Data)> ZoneRgbFixtures(string? zoneCode)
            => ZoneFixtures(zoneCode).Where(x => x.Data.Personality.HasColor);

        /// <summary>
        /// Moves a fixture to an absolute 0..1 warm-cool position via its capability-personality.
        /// Returns false when the fixture has no colour-temperature channel; a fixture at zero
        /// intensity is brought up to full so the change is visible.
        /// </summary>
        private bool ApplyColorTemperature(int fixtureInstanceId, double warmToCool)
        {
            var controlData = fixtureControlSource.GetFixtureControlData(fixtureInstanceId);
            var updated = CloneCurrentModifier(fixtureInstanceId);
            if (!FixtureColorTemperature.Apply(updated, controlData?.Personality, warmToCool))
            {
                return false;
            }

            // Intensity is raised only when it is at or below zero; a fixture that is dimmed but
            // above zero keeps its level.
            if (updated.Intensity <= 0d) updated.Intensity = 1d;
            UpdateFixtureModifier(fixtureInstanceId, updated, preserveMode: false);
            return true;
        }

        private double? ReadFixtureComponent(string? fixtureCode, Func<FixtureModifier, double> selector)
        {
            if (string.IsNullOrWhiteSpace(fixtureCode)) return null;
            var instance = FindFixtureInstance(fixtureCode);
            if (instance == null) return null;
            var controlData = fixtureControlSource.GetFixtureControlData(instance.FixtureInstanceId);
            return controlData == null ? (double?)null : selector(controlData.Modifier);
        }

        private async Task DispatchAsync(ActiveSurface surface, MidiAddress addr, byte value)
        {
            try
            {
                var assignment = ResolveAssignment(surface, addr);
                if (assignment == null)
                {
                    log.LogTrace("Surface '{Name}' no match for {Address} (value {Value})", surface.Name, addr, value);
                    return;
                }

                // Every ControlChange is treated as continuous and goes through soft takeover;
                // button semantics, hold-to-confirm and flash never apply to it.
                if (addr.Type == MidiMessageType.ControlChange)
                {
                    ApplyContinuousValueWithTakeover(surface, assignment, value);
                    return;
                }

                // Broadcast every press, whether or not the action config is populated, so
                // designer-side Learn always echoes the press back.
                BroadcastButtonPressedCore(surface.ControlSurfaceId, assignment.ControlSurfaceAssignmentId, assignment.Label, assignment.Bank?.BankIndex);

                if (assignment.Action == null)
                {
                    log.LogTrace("Surface '{Name}' matched {Address} but assignment has no action configured - broadcast only.", surface.Name, addr);
                    return;
                }

                log.LogDebug("Surface '{Name}' NoteOn {Address} → {ActionType} {PlayCode} (mode={Mode})",
                    surface.Name, addr, assignment.Action.Type, assignment.Action.PlayCode, assignment.Action.Mode);

                // A configured hold delays the action behind a confirm-blink and cancels on
                // early release.
                if (HoldToConfirm.IsApplicable(assignment))
                {
                    // PC is a discrete one-shot: there is no release edge to compare the hold
                    // against, so a hold would degrade into delayed firing. Fire instantly.
                    if (addr.Type == MidiMessageType.ProgramChange)
                    {
                        log.LogDebug("Hold-to-confirm ignored for Program Change on surface '{Name}' {Address} - no release edge.", surface.Name, addr);
                    }
                    else
                    {
                        // Start time for the confirm-blink.
                        var holdStart = Environment.TickCount64;
                        var key = (surface.ControlSurfaceId, addr);
                        // Only the blink callback and the confirmed action are handed over here;
                        // the press itself is left running without being awaited. If the hold is
                        // cancelled early, DispatchReleaseAsync clears the blink.
                        midiHoldTracker.TryBeginHold(key,
                            _ => BlinkAkaiHold(surface, assignment, holdStart),
                            async () =>
                            {
                                try
                                {
                                    await storageManager.ProcessTriggerAction(assignment.Action, ControlValueOrigins.Surface(surface.ControlSurfaceId), surface.ControlSurfaceId);
                                }
                                finally
                                {
                                    // Clear on every exit path — an application-layer error would
                                    // otherwise leave the button blinking forever on its surface.
                                    ClearAkaiHoldBlink(surface, assignment);
                                }
                            });
                        return;
                    }
                }

                if (assignment.Action.IsHeldWhilePressed)
                {
                    // Hold-while-pressed: start the action now, release it on NoteOff.
                    // Ignoring a NoteOn that arrives while a hold is already active means
                    // rapid re-pressing doesn't stack independent start/stop pairs.
                    var key = (surface.ControlSurfaceId, addr);
                    // flashInFlight guards only the start phase and is cleared in the finally;
                    // once the start completes, a repeat NoteOn can start again while the handle
                    // from the earlier press is still registered, and it replaces that entry in
                    // activeFlashHandles.
                    if (!flashInFlight.TryAdd(key, 0))
                    {
                        return;
                    }

                    var action = assignment.Action;
                    var origin = ControlValueOrigins.Surface(surface.ControlSurfaceId);
                    // Preset flashes take their own path; the handle owns the release and is
                    // disposed with the flash.
                    var handle = SurfaceFlashHandle.UsesPresetPath(action)
                        ? SurfaceFlashHandle.ForPreset(fixtureManager, action)
                        : SurfaceFlashHandle.ForAction(action, () => _ = ReleaseHeldActionAsync(surface, action, origin));
                    activeFlashHandles[key] = handle;
                    // Register the handle before awaiting the start so a NoteOff that arrives
                    // during the await finds it and can release it; the handle is only activated
                    // once the start has succeeded.
                    try
                    {
                        if (SurfaceFlashHandle.UsesPresetPath(action))
                        {
                            await storageManager.StartFlashPresetAsync(action.PlayCode, action.FadeInDurationMS);
                        }
                        else
                        {
                            await storageManager.ProcessTriggerAction(action, origin, surface.ControlSurfaceId);
                        }
                        // The hold is live from here on.
                        handle.Activate();
                    }
                    catch
                    {
                        // The hold never started (player or preset refused) so no release is
                        // coming; drop the handle rather than let it flash forever.
                        activeFlashHandles.TryRemove(key, out _);
                        handle.Dispose();
                        // Rethrow after cleanup so the outer catch logs the failure; the in-flight
                        // marker is still cleared by the finally.
                        throw;
                    }
                    finally
                    {
                        flashInFlight.TryRemove(key, out _);
                    }
                }
                else
                {
                    await storageManager.ProcessTriggerAction(assignment.Action, ControlValueOrigins.Surface(surface.ControlSurfaceId), surface.ControlSurfaceId);
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Surface '{Name}' dispatch failed for {Address}: {Message}", surface.Name, addr, ex.Message);
            }
        }

        /// <summary>
        /// Whether a NoteOff at this address should be routed to <see cref="DispatchReleaseAsync"/>.
        /// True when the address has an in-flight flash handle (release starts the fade) OR a
        /// pending hold-to-confirm (the early release must cancel the hold). Anything else is
        /// dropped at the runtime gate.
        /// </summary>
        private bool ShouldRouteRelease(ActiveSurface surface, MidiAddress addr)
        {
            var key = (surface.ControlSurfaceId, addr);
            // Both sources are checked because a hold-to-confirm press registers no flash handle;
            // a release that matched neither would be dropped and never cancel the hold.
            return activeFlashHandles.ContainsKey(key) || midiHoldTracker.IsPending(key);
        }

        /// <summary>
        /// Handles a NoteOff: cancels a pending hold-to-confirm (clearing its blink) and disposes
        /// the flash handle of a held-while-pressed assignment, which releases the running action.
        /// NoteOffs that find no handle do nothing further.
        /// </summary>
        private Task DispatchReleaseAsync(ActiveSurface surface, MidiAddress addr)
        {
            var key = (surface.ControlSurfaceId, addr);
            // Cancel the pending hold first: a pad under hold-to-confirm has no flash handle, so
            // without this step the early release would fall through and the action would fire
            // after the hold completed.
            if (midiHoldTracker.CancelHold(key))
            {
                // Early release: the pad is cleared from here, since the confirmed path's
                // ClearAkaiHoldBlink never runs once the hold is cancelled.
                var cancelled = ResolveAssignment(surface, addr);
                if (cancelled != null)
                {
                    ClearAkaiHoldBlink(surface, cancelled);
                }
            }

            // TryRemove rather than a lookup plus a remove, so each handle is taken by exactly one
            // release; a repeated NoteOff finds nothing and returns.
            if (!activeFlashHandles.TryRemove(key, out var handle))
            {
                return Task.CompletedTask;
            }

            log.LogDebug("Surface '{Name}' NoteOff {Address} → Flash release {ActionType} {PlayCode}", surface.Name, addr, handle.Action.Type, handle.PlayCode);
            // Disposing the handle performs the release: for action flashes it runs
            // ReleaseHeldActionAsync, and for preset flashes the handle built by ForPreset owns
            // the release.
            handle.Dispose();
            return Task.CompletedTask;
        }
    }
}

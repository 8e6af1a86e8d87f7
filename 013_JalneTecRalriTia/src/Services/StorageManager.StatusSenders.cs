/*
 * Runs the background loops that push live status to connected web clients and to an external
 * display, and applies the stream routing configuration. The recorder status loop shares one 200
 * ms pass between up to three web sessions: the recorder, the output monitor and the channel
 * tester. Each session is sent its own model over SignalR, and a session is released once it grows
 * too old. Modifier updates and fixture control status are each sent by their own loop, woken by a
 * wait handle, and all loops stop through the shared cts cancellation source. ApplyRoutingConfig
 * copies persisted output settings into the router and then starts or stops routing depending on
 * configuration and licensing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Humanizer;
using JalneTec.WelvaLio.Contract;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.WebModel;
using Haukcode.Reactive.Linq;
using Meadow.Foundation.Graphics;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.SignalR;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Storage manager implementation
    /// </summary>
    public partial class StorageManager : IStorageManager, IAsyncDisposable
    {
        /// <summary>
        /// Each pass handles the three sessions in a fixed order inside one try block, so an
        /// exception in an earlier section skips the later sections for that pass. After a clean
        /// pass it waits 200 ms; after an exception it waits ErrorBackoffMilliseconds.
        /// </summary>
        private async Task RecorderStatusSenderCallback()
        {
            // The waits below use the cancellation token's wait handle, so they return early on
            // shutdown and the loop ends at this check.
            while (!cts.IsCancellationRequested)
            {
                try
                {
                    // The field is read once into a local, so the rest of the pass works on one
                    // session object even if the field is replaced or cleared meanwhile.
                    var webRecorder = this.webRecorder;
                    // A session without a connection id gets no status and is not aged out by the
                    // timeout check further down.
                    if (webRecorder != null && !string.IsNullOrEmpty(webRecorder.ConnectionId))
                    {
                        // The record manager and its clock are read once, so every field of the
                        // model reflects the same instance.
                        var rm = recordManager;
                        var recorderClock = rm.RecorderClock;
                        // Auto-select: find best universe to monitor (first active one)
                        if (rm.CurrentState.Value == RecordStates.Recording)
                        {
                            // MonitorUniverseId works as a mode: null means auto, -1 means follow
                            // the input trigger, and any other value is an explicit universe. Auto
                            // mode with active universe keys {7, 3} picks 3. The Cast to int? plus
                            // DefaultIfEmpty(null) makes Min return null on an empty set instead
                            // of throwing, so the session stays in auto mode.
                            if (webRecorder.MonitorUniverseId == null)
                            {
                                // Auto-select mode: pick the lowest active universe
                                webRecorder.MonitorUniverseId = rm.ActiveUniverseData.Keys.Cast<int?>().DefaultIfEmpty(null).Min();
                            }
                            else if (webRecorder.MonitorUniverseId == -1)
                            {
                                // Input-trigger preferred: leave as-is (we'll pick it when trigger universe gets data)
                            }
                            else if (!rm.ActiveUniverseData.ContainsKey(webRecorder.MonitorUniverseId!.Value))
                            {
                                // User's chosen universe went away, fall back to auto
                                webRecorder.MonitorUniverseId = null;
                            }
                        }

                        // State is the upper-cased enum name, so Recording becomes "RECORDING".
                        // The clock text is empty unless recording, and reads "Waiting for data"
                        // while the clock is null. A clock of 1 h 2 min 3.45 s renders as
                        // "Duration: 1:02:03.450". IsTestPlaying is true only when playback is
                        // active and not paused.
                        var model = new RecorderStatusModel
                        {
                            State = rm.CurrentState.Value.ToString().ToUpper(),
                            TimestampMS = recorderClock?.InternalValue,
                            RecorderClockText = rm.CurrentState.Value == RecordStates.Recording
                                ? (recorderClock == null ? "Waiting for data" : "Duration: " + recorderClock.Value.TimeSpan.ToString(@"h\:mm\:ss\.fff"))
                                : string.Empty,
                            SequenceErrors = rm.SequenceErrors,
                            SamplesReceived = rm.SamplesReceived,
                            UniverseCount = rm.UniverseCount,
                            RecordedBytes = rm.RecordedBytes,
                            RecorderFreeSpaceBytes = rm.RecorderFreeSpaceBytes,
                            MonitorUniverseId = webRecorder.MonitorUniverseId,
                            MonitorTitle = RecorderMonitorTitle,
                            IsTestPlaying = rm.TestPlaybackActive.Value && !rm.TestPlaybackPaused.Value,
                            IsTestPaused = rm.TestPlaybackPaused.Value
                        };
                        // Per-universe data is only sent while recording, so clients in other
                        // states receive the model without it.
                        if (rm.CurrentState.Value == RecordStates.Recording)
                        {
                            model.PopulateUniverseData(rm.ActiveUniverseData);
                        }

                        // Even after auto-selection the id can still be null when no universe is
                        // active, and then no monitor data is attached.
                        if (webRecorder.MonitorUniverseId != null && rm.CurrentState.Value == RecordStates.Recording)
                        {
                            // In trigger mode the data comes from the external connection manager
                            // rather than the recorder. The "as" cast leaves info null when the
                            // trigger state holds another type, and then the monitor fields stay
                            // empty.
                            if (webRecorder.MonitorUniverseId == -1)
                            {
                                // Use trigger universe if preferred
                                if (webRecorder.InputTrigger?.HasDmxData == true)
                                {
                                    var info = extConnManager.GetInputTriggerState(webRecorder.InputTrigger.InputTriggerId).data as IOutputProcessor.UniverseInfo;
                                    if (info != null)
                                    {
                                        if (info.Data != null)
                                        {
                                            model.PopulateMonitorData(info.Data);
                                        }
                                        // Source name and IP are set even when the trigger info
                                        // carries no DMX data.
                                        model.MonitorSource = info.SourceName;
                                        model.MonitorIP = info.SourceIP?.ToString();
                                    }
                                }
                            }
                            else
                            {
                                // Monitor fields are filled only when the chosen universe is still
                                // present and has a non-empty buffer. Otherwise they keep their
                                // defaults for this pass.
                                var activeData = rm.ActiveUniverseData;
                                if (activeData.TryGetValue(webRecorder.MonitorUniverseId!.Value, out var data) && data.Data?.Length > 0)
                                {
                                    model.PopulateMonitorData(data.Data);
                                    model.MonitorSource = data.SourceName;
                                    model.MonitorIP = data.SourceIP?.ToString();
                                }
                            }
                        }

                        // Touch is called on every pass while test playback is active, and this
                        // happens before the age check below.
                        if (rm.TestPlaybackActive.Value)
                        {
                            webRecorder.Touch();
                        }

                        // && binds tighter than ||, so this reads as (EnterReady and older than 15
                        // min) or older than 60 min. A 20-minute session in EnterReady is
                        // released, a 20-minute session that is recording is not, and any session
                        // over 60 minutes is released.
                        if (rm.CurrentState.Value == RecordStates.EnterReady && webRecorder.Age.TotalMinutes > 15 || webRecorder.Age.TotalMinutes > 60)
                        {
                            log.LogInformation("Timeout web recorder for token {WebRecorderToken}",
                                webRecorder.Token);
                            // The local still points at the released session, so this pass still
                            // sends one final status to its connection, with State forced to
                            // "IDLE".
                            ReleaseWebRecorder(webRecorder.Token);
                            model.State = RecordStates.Idle.ToString().ToUpper();
                        }

                        // Only the recorder's own connection gets this message, not all clients.
                        await hubContext.Clients.Client(webRecorder.ConnectionId).SendAsync("RecorderStatus", model);
                    }

                    //---

                    var outputMonitor = webOutputMonitor;
                    if (outputMonitor != null && !string.IsNullOrEmpty(outputMonitor.ConnectionId))
                    {
                        // The cosmos output map is rebuilt only when the session flags it.
                        // Otherwise the cached slots and outputs from the last rebuild are reused.
                        if (outputMonitor.NeedsOutputRefresh)
                        {
                            (outputMonitor.CachedCosmosSlots, outputMonitor.CachedCosmosOutputs) = await BuildCosmosOutputMap();
                            outputMonitor.MarkOutputRefreshed();
                        }
                        // When nothing is selected yet, the first cached slot is chosen. With no
                        // slots the selection stays null and no output data is attached.
                        if (outputMonitor.SelectedCosmosId == null && outputMonitor.CachedCosmosSlots.Count > 0)
                        {
                            outputMonitor.SelectedCosmosId = outputMonitor.CachedCosmosSlots[0].CosmosId;
                        }

                        var model = new OutputMonitorStatusModel
                        {
                            CosmosSlots = outputMonitor.CachedCosmosSlots,
                            SelectedCosmosId = outputMonitor.SelectedCosmosId
                        };
                        if (outputMonitor.SelectedCosmosId != null)
                        {
                            // A missing entry leaves SelectedOutputs at its default, but the live
                            // output data is still looked up on its own.
                            if (outputMonitor.CachedCosmosOutputs.TryGetValue(outputMonitor.SelectedCosmosId.Value, out var outputs))
                            {
                                model.SelectedOutputs = outputs;
                            }
                            var data = outputManager.GetOutputData(outputMonitor.SelectedCosmosId.Value);
                            if (data != null)
                            {
                                model.PopulateMonitorData(data);
                            }
                        }

                        //Timeout output Monitor after 1 hour
                        if (outputMonitor.Age.TotalMinutes > 60)
                        {
                            // The session is released, but the status below is still sent once to
                            // its connection in this pass.
                            log.LogInformation("Timeout output monitor for token {Token}", outputMonitor.Token);
                            ReleaseOutputMonitor(outputMonitor.Token);
                        }

                        await hubContext.Clients.Client(outputMonitor.ConnectionId).SendAsync("OutputMonitorStatus", model);
                    }

                    //---

                    var channelTester = this.channelTester;
                    if (channelTester != null && !string.IsNullOrEmpty(channelTester.ConnectionId))
                    {
                        // This uses the same cached map refresh as the output monitor, but unlike
                        // it there is no default selection here, so SelectedCosmosId stays null
                        // until set elsewhere.
                        if (channelTester.NeedsOutputRefresh)
                        {
                            (channelTester.CachedCosmosSlots, channelTester.CachedCosmosOutputs) = await BuildCosmosOutputMap();
                            channelTester.MarkOutputRefreshed();
                        }

                        // GetLevels returns the level values together with a change marker, and
                        // both are handed to PopulateLevels.
                        var (values, changed) = channelTester.GetLevels();
                        // The conditions are checked in order, so with output mute and blackout
                        // both on the state is PARKED_OUTPUT_OFF, and with a recorder active and
                        // blackout on it is PARKED_RECORDER.
                        var model = new ChannelTesterStatusModel
                        {
                            CosmosSlots = channelTester.CachedCosmosSlots,
                            SelectedCosmosId = channelTester.SelectedCosmosId,
                            ChangedCount = channelTester.ChangedCount,
                            // States the operator might be wondering about:
                            //   PARKED_OUTPUT_OFF — global output mute
                            //   PARKED_RECORDER   — stream output parked by an active recorder
                            //   BLACKOUT          — blackout engaged
                            //   ACTIVE            — testing is live
                            State = currentServerState.OutputMute
                                ? "PARKED_OUTPUT_OFF"
                                : portOperationManager.IsRecorderActive
                                    ? "PARKED_RECORDER"
                                    : currentServerState.Blackout
                                        ? "BLACKOUT"
                                        : "ACTIVE"
                        };
                        model.PopulateLevels(values, changed);
                        if (channelTester.SelectedCosmosId != null)
                        {
                            if (channelTester.CachedCosmosOutputs.TryGetValue(channelTester.SelectedCosmosId.Value, out var outputs))
                            {
                                model.SelectedOutputs = outputs;
                            }
                            // The output manager's data for the selected cosmos is sent as
                            // readback next to the requested levels.
                            var data = outputManager.GetOutputData(channelTester.SelectedCosmosId.Value);
                            if (data != null)
                            {
                                model.PopulateReadback(data);
                            }
                        }

                        // The channel tester times out at a flat 60 minutes whatever the state.
                        // Like the other sessions, it still receives this pass's status after
                        // release.
                        if (channelTester.Age.TotalMinutes > 60)
                        {
                            log.LogInformation("Timeout channel tester for token {Token}", channelTester.Token);
                            ReleaseChannelTester(channelTester.Token);
                        }

                        await hubContext.Clients.Client(channelTester.ConnectionId).SendAsync("ChannelTesterStatus", model);
                    }

                    // The 200 ms wait is signalled on cancellation, so shutdown does not wait out
                    // the interval.
                    cts.Token.WaitHandle.WaitOne(200);
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Error in RecorderStatusSenderCallback: {Message}", ex.Message);
                    // Errors are logged and the next pass starts after the backoff, so a failing
                    // section is retried rather than ending the loop.
                    cts.Token.WaitHandle.WaitOne(ErrorBackoffMilliseconds);
                }
            }
        }

        /// <summary>
        /// Does nothing when no external graphics device exists. Otherwise it clears the display,
        /// draws the logo bitmap if the file is present, and always calls Show, so a missing file
        /// leaves a blank screen.
        /// </summary>
        private void DisplayLogoExternalDisplay()
        {
            if (externalGraphics != null)
            {
                externalGraphics.Clear();
                // The image is loaded from the Assets/Images folder under the application base
                // folder, and its name implies it matches the 240x135 display drawn on below.
                var logoFile = Path.Combine(ApplicationPaths.BaseApplicationFolder, "Assets", "Images", "jalnetec_logo_240x135.bmp");
                log.LogDebug("External display logo: {LogoFile}", logoFile);
                if (File.Exists(logoFile))
                {
                    var image = Image.LoadFromFile(logoFile);
                    log.LogTrace("Loaded image, size: {ImageWidth}x{ImageHeight} bpp: {Bpp}", image.Width, image.Height, image.BitsPerPixel);
                    externalGraphics.DrawImage(image);
                }
                externalGraphics.Show();
            }
        }


        /// <summary>
        /// Redraws the external display only when the visible content changes. The device status is
        /// cached for up to 10 seconds, and a render key made from product, host, status and output
        /// type decides whether a redraw is needed.
        /// </summary>
        private async Task ExternalDisplayUpdater()
        {
            // These locals persist across passes and act as the device status cache and the last
            // drawn key.
            DateTime? lastDeviceStatus = null;
            DeviceStatus deviceStatus = null;

            var font8x8 = new Font8x8();
            var font12x16 = new Font12x16();
            string lastRenderedKey = null;

            while (!cts.IsCancellationRequested)
            {
                // While UpdateExternalDisplay is false the loop still waits 200 ms per pass, and
                // lastRenderedKey is kept. After it is enabled again nothing is redrawn until the
                // key differs from the last one drawn.
                if (UpdateExternalDisplay)
                {
                    try
                    {
                        // OS-level DeviceStatus refresh on cadence; cheap in-memory comparison below.
                        if (deviceStatus == null || !lastDeviceStatus.HasValue || (DateTime.UtcNow - lastDeviceStatus.Value).TotalSeconds > 10)
                        {
                            deviceStatus = await ioManager.GetDeviceStatus();
                            lastDeviceStatus = DateTime.UtcNow;
                        }

                        var outputType = portOperationManager.OutputType.Value;
                        var operationStatus = portOperationManager.OperationStatus.Value;
                        var productName = configManager.ProductName;
                        // Hostname from the device status, falling back to ApplicationPaths.
                        var hostName = deviceStatus.HostName ?? ApplicationPaths.MachineName;

                        // Include status + type in the key so every transition is diffed,
                        // not just header/footer flips.
                        var renderKey = $"{productName}|{hostName}|{(int)operationStatus.Status}|{(int)outputType}";

                        if (renderKey != lastRenderedKey)
                        {
                            // The layout assumes a 240-pixel-wide screen. Header and footer are
                            // centred at x=120, the footer is bottom-aligned at y=134, and the
                            // status and output lines sit at y=25 and y=45 in the larger font.
                            var g = externalGraphics;

                            g.Clear();
                            g.CurrentFont = font8x8;

                            //Header
                            g.DrawText(240 / 2, 0, productName, Meadow.Color.Blue, ScaleFactor.X1, HorizontalAlignment.Center, VerticalAlignment.Top);

                            //Footer
                            g.DrawText(240 / 2, 134, hostName, Meadow.Color.Green, ScaleFactor.X1, HorizontalAlignment.Center, VerticalAlignment.Bottom);

                            g.CurrentFont = font12x16;
                            g.DrawText(0, 25, "S: " + operationStatus.Status.Humanize(), ScaleFactor.X1, HorizontalAlignment.Left, VerticalAlignment.Top);
                            g.DrawText(0, 45, "O: " + outputType.Humanize(), ScaleFactor.X1, HorizontalAlignment.Left, VerticalAlignment.Top);

                            // Only Show is timed, not the drawing calls above.
                            // externalDisplayReportCounter lives outside this method, so only the
                            // first 10 renders are logged at trace level.
                            var stopwatch = Stopwatch.StartNew();
                            g.Show();
                            stopwatch.Stop();
                            if (externalDisplayReportCounter++ < 10)
                            {
                                log.LogTrace("Drawing and updating the external display took {Elapsed:N1} ms", stopwatch.Elapsed.TotalMilliseconds);
                            }
                            // The key is stored only after Show succeeds, so a render that throws
                            // is tried again on the next pass.
                            lastRenderedKey = renderKey;
                        }
                    }
                    catch (Exception ex)
                    {
                        log.LogError(ex, "Error in ExternalDisplayUpdater: {Message}", ex.Message);
                    }
                }
                // ~5 Hz diff cap: a status flip is human-perceptible, but there is no
                // need to spin every few ms when nothing changed. WaitHandle interrupts
                // the sleep on shutdown.
                cts.Token.WaitHandle.WaitOne(200);
            }
        }

        /// <summary>
        /// Sends modifier changes to fixtures, woken by the modifierChanged event. Each wake sends
        /// every entry in modifiedFixtures, then waits 100 ms, which caps sends at about 10 per
        /// second.
        /// </summary>
        private async Task ModifierSenderCallback()
        {
            while (!cts.IsCancellationRequested)
            {
                try
                {
                    // Without a timeout this blocks until either a modifier change is signalled or
                    // cancellation is requested.
                    WaitHandle.WaitAny(new[] { modifierChanged, cts.Token.WaitHandle });
                    if (cts.IsCancellationRequested)
                        break;

                    // The event is reset before the snapshot is taken. A change signalled while
                    // sending therefore sets the event again and triggers another pass instead of
                    // being lost.
                    modifierChanged.Reset();

                    IList<KeyValuePair<int, FixtureModifier>> fixtures;
                    lock (lockObject)
                    {
                        // The copy is taken under lockObject so the awaits below run without
                        // holding the lock. Entries are not removed here, so each wake resends all
                        // entries present.
                        fixtures = modifiedFixtures.ToList();
                    }

                    foreach (var f in fixtures)
                    {
                        // Fixtures are updated one after another, and a failure ends the pass for
                        // the remaining fixtures until the next signal.
                        await serverOperations.UpdateFixtureControl(f.Key, f.Value);
                    }

                    //Only send to controlled fixtures at max 10Hz
                    cts.Token.WaitHandle.WaitOne(100);
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Error in ModifierSenderCallback: {Message}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Builds the full fixture control status on every wake. The model is sent to all SignalR
        /// clients when its hash differs from the last sent hash or when a web client update is
        /// forced.
        /// </summary>
        private async Task FixtureControlStatusSenderCallback()
        {
            while (!cts.IsCancellationRequested)
            {
                try
                {
                    // Wake on a fixture control change, or on the periodic heartbeat.
                    WaitHandle.WaitAny(
                        [fixtureManager.FixtureControlChangedHandle, cts.Token.WaitHandle],
                        fixtureControlStatusIntervalMs);
                    if (cts.IsCancellationRequested)
                        break;

                    var fixtures = fixtureManager.GetAllFixtureControlDataWithInstances();
                    var model = new WebFixtureControlStatusModel();

                    foreach (var (instance, controlData) in fixtures)
                    {
                        // Populate the personality function list before projecting.
                        controlData.Personality.PopulateFunctions();
                        model.Fixtures.Add(WebModel.Transform.FixtureControlStatusToWeb(controlData, instance.FixtureInstanceId, instance.HiddenFunctions));
                    }
                    // The ambient preset codes, master dimmer and zone dimmers are read at build
                    // time and included in the hash below.
                    model.ActiveAmbientPresetCodes = (List<string>)fixtureManager.GetActiveAmbientPresetCodes();
                    model.MasterDimmer = MasterDimmer;
                    model.ZoneDimmers = currentServerState.GetZoneDimmers();

                    // Hash-based change detection. On no-change ticks we skip the send
                    // unless a web client update is forced.
                    var hash = ComputeFixtureControlHash(model);
                    var changed = hash != lastFixtureControlHash;
                    if (changed || forceWebClientUpdate)
                    {
                        await hubContext.Clients.All.SendAsync("FixtureControlStatus", model);
                        // The hash is saved only after the send completes, so if SendAsync throws
                        // the next tick sees a change again and retries.
                        lastFixtureControlHash = hash;
                    }

                    // Notify subscribers that the control layer just changed. Gated on the
                    // hash delta so heartbeat ticks don't wake downstream consumers.
                    if (changed)
                    {
                        // This fires once per detected change. A forced send with no change does
                        // not fire it.
                        fixtureControlStateChangedSubject.OnNext(true);
                    }
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Error in FixtureControlStatusSenderCallback: {Message}", ex.Message);
                }
            }
        }

        // FNV-1a style mixing for state hashing.
        private static long HashMix(long hash, long value) => unchecked((hash ^ value) * FnvPrime);
        /// <summary>
        /// A null string mixes in 0. String hash codes in .NET vary between processes, so these
        /// hashes are only comparable within the running process, which is how
        /// lastFixtureControlHash is used.
        /// </summary>
        private static long HashMix(long hash, string value) => HashMix(hash, value?.GetHashCode(StringComparison.Ordinal) ?? 0);

        // Quantize doubles so changes below the quantum don't count as a change.
        private static long HashMixQuantized(long hash, double value) => HashMix(hash, (long)Math.Round(value * 10000d));

        /// <summary>
        /// The hash depends on order: fixtures, modifiers and ambient codes are mixed in model
        /// order. Doubles are scaled by 10000 and rounded, so a dimmer moving from 0.5 to 0.50004
        /// (5000.4 rounds to 5000) counts as no change, while 0.50006 (5001) does.
        /// </summary>
        private static long ComputeFixtureControlHash(WebFixtureControlStatusModel model)
        {
            var hash = FnvOffsetBasis;
            foreach (var f in model.Fixtures)
            {
                hash = HashMix(hash, f.FixtureInstanceId);
                hash = HashMix(hash, f.ModifierControlledBy);
                hash = HashMix(hash, f.ModifierPresetCode);
                hash = HashMix(hash, f.IntensityControlledBy);
                hash = HashMix(hash, f.IntensityPresetCode);
                hash = HashMix(hash, f.ColorControlledBy);
                hash = HashMix(hash, f.ColorPresetCode);
                hash = HashMix(hash, f.CustomControlledBy);
                hash = HashMix(hash, f.CustomPresetCode);
                hash = HashMix(hash, f.EffectControlledBy);
                hash = HashMix(hash, f.EffectPresetCode);
                // A null effect id mixes in -1, so "no effect" hashes differently from effect 0.
                hash = HashMix(hash, f.SelectedEffectId ?? -1);
                hash = HashMixQuantized(hash, f.EffectDimmer);
                foreach (var mod in f.Modifiers)
                {
                    hash = HashMix(hash, mod.Id);
                    hash = HashMixQuantized(hash, mod.Value);
                }
                // The terminator marks where each fixture ends, so the same modifier values split
                // across fixtures differently give a different sequence.
                hash = HashMix(hash, -1); // per-fixture terminator
            }
            foreach (var code in model.ActiveAmbientPresetCodes)
            {
                hash = HashMix(hash, code);
            }
            hash = HashMixQuantized(hash, model.MasterDimmer);
            // Zone dimmers are sorted by key so the dictionary's enumeration order cannot change
            // the hash when the values are equal.
            foreach (var kv in model.ZoneDimmers.OrderBy(x => x.Key))
            {
                hash = HashMix(hash, kv.Key);
                hash = HashMixQuantized(hash, kv.Value);
            }
            return hash;
        }

        /// <summary>
        /// These are plain auto-properties with no persistence, unlike InputPortType below.
        /// </summary>
        public int DefaultFadeDurationMS { get; set; }
        public int DefaultEffectFadeDurationMS { get; set; }
        public int DefaultCueFadeInDurationMS { get; set; }
        public int DefaultCueFadeOutDurationMS { get; set; }
        public int DefaultSoundFadeInDurationMS { get; set; }
        public int DefaultSoundFadeOutDurationMS { get; set; }
        public int? RecordInputTriggerId { get; set; }
        public bool LivePreview { get; set; }


        /// <summary>
        /// Input stream protocol. Persists to the OutputConfig when the value changes (or
        /// has not been marked as migrated yet) and updates the recorder's port type.
        /// </summary>
        public StreamPortTypes InputPortType
        {
            // The getter reads the current output config on every access, with no cached copy.
            get => configManager.CurrentOutputConfig.InputPortType;
            set
            {
                // If the value is unchanged and already migrated, nothing is saved. Otherwise the
                // config is saved once, even when only the migration flag is new.
                var outputConfig = configManager.CurrentOutputConfig;
                //Persist on change, or once to mark the value as migrated
                if (outputConfig.InputPortType != value || !outputConfig.InputPortTypeMigrated)
                {
                    outputConfig.InputPortType = value;
                    outputConfig.InputPortTypeMigrated = true;
                    configManager.SaveOutputConfig();
                }
                // The recorder's port type is set on every assignment, whether or not the config
                // was saved.
                recordManager.RecordPortType = value;
            }
        }

        /// <summary>
        /// Pushes the persisted routing config and the input mappings into the runtime
        /// <see cref="JalneTec.WelvaLio.StreamRouter"/>. Routing is stopped when it is
        /// disabled, unlicensed or the host runs as a satellite.
        /// </summary>
        public async Task ApplyRoutingConfig()
        {
            // Steps run in order: router settings, master dimmer, own source id and addresses,
            // input mappings, recording port type, input universes, then the start or stop
            // decision.
            var outputConfig = this.configManager.CurrentOutputConfig;

            var router = this.portOperationManager.StreamRouter;
            router.InputLossTimeoutMS = outputConfig.InputLossTimeoutMS;
            router.InputLossOperation = outputConfig.InputLossOperation;
            router.InputPriority = outputConfig.InputPriority;
            router.OverrideInputPriority = outputConfig.OverrideInputPriority;
            //Applied before StartRouting so the start picks up the current value
            ApplyRouterMasterDimmer();
            router.OwnAcnSourceId = this.configManager.CurrentHostConfig.AcnSourceId;
            router.OwnAddresses = outputManager.ListOwnAddresses();

            // The mappings are fetched fresh on every apply and turned into the router's mapping
            // form below.
            var inputMappings = await serverOperations.ListInputMappings();
            var mappings = InputMapping.GetInputMappings(inputMappings);

            //Reconcile the recording port type before the input universes are set
            ReconcileRecordingPortType(inputMappings);
            // The input universes are pushed before the licensing check, so they are set even when
            // routing ends up stopped.
            outputManager.SetInputUniverses(InputMapping.GetInputUniverses(inputMappings));

            var hasLicense = this.configManager.HasLightingLicense;

            // Routing stops if any one holds: routing is disabled, there is no lighting license,
            // the host runs as a satellite, or the SplitterMag feature is not licensed.
            if (!outputConfig.RoutingEnabled || !hasLicense || this.configManager.RunsAsSatellite || !LicenseTiers.IsLicensed(this.configManager, LicensedFeature.SplitterMag))
            {
                // The message is logged only when routing was running, so repeated applies while
                // stopped stay quiet.
                if (this.portOperationManager.RoutingEnabled)
                {
                    log.LogInformation("Stream routing disabled");
                }
                this.portOperationManager.StopRouting();
                //The mapping config is still pushed while the routing worker is off
                this.portOperationManager.SetInputMapping(mappings);
                // RecordPortType is taken from the config after ReconcileRecordingPortType has
                // run, so the value in the config at this point is the one used.
                this.recordManager.RecordPortType = outputConfig.InputPortType;
                return;
            }

            //Recorder targeting is independent of the routing worker
            this.recordManager.RecordPortType = outputConfig.InputPortType;

            // The previous running state is captured before starting, so the log below is at
            // Information level on a real start and at Debug level on a re-apply.
            var wasRunning = this.portOperationManager.RoutingEnabled;
            this.portOperationManager.SetInputMapping(mappings);
            // Routing starts with the current output mute state.
            this.portOperationManager.StartRouting(mappings, this.currentServerState.OutputMute);

            // With two protocols mapping 3 and 2 universes, the message shows both protocol names
            // joined by " + " and "5 universe(s)". " (forced)" is added when OverrideInputPriority
            // is set.
            log.Log(wasRunning ? LogLevel.Debug : LogLevel.Information,
                "Stream routing enabled: {Protocols}, {MappingCount} universe(s) mapped, recording {RecordProtocol}, " +
                "loss {LossTimeoutMS} ms -> {LossOperation}, priority {Priority}{Override}",
                string.Join(" + ", mappings.Keys),
                mappings.Sum(x => x.Value.Count),
                outputConfig.InputPortType,
                outputConfig.InputLossTimeoutMS,
                outputConfig.InputLossOperation,
                outputConfig.InputPriority,
                outputConfig.OverrideInputPriority ? " (forced)" : string.Empty);
        }

        /// <summary>
        /// The master dimmer value is copied into the router at call time, so later changes to the
        /// dimmer or to MasterDimmerAppliedToRouting take effect only when this runs again.
        /// ApplyRoutingConfig calls it on every apply.
        /// </summary>
        private void ApplyRouterMasterDimmer()
        {
            //When the master dimmer is not applied to routing, the router runs at full level
            this.portOperationManager.StreamRouter.MasterDimmer =
                this.configManager.CurrentOutputConfig.MasterDimmerAppliedToRouting
                    ? this.currentServerState.MasterDimmer
                    : 1d;
        }

        /// <summary>
        /// Both folders are read from the current host config on each access, so a config change is
        /// seen without a refresh.
        /// </summary>
        string CueFolder => configManager.CurrentHostConfig.CueFolder;
        string SoundFolder => configManager.CurrentHostConfig.SoundFolder;

        /// <summary>
        /// Consumers get currentStateChangedSubject through AsObservableWithValue rather than the
        /// subject itself, so they can subscribe but cannot push values.
        /// </summary>
        public Haukcode.Reactive.Linq.IObservableWithValue<CurrentServerState> CurrentStateChanged => currentStateChangedSubject.AsObservableWithValue<CurrentServerState>();
    }
}

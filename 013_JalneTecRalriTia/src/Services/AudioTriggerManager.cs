using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Turns five independent demand flags, a source choice and the device list into one running
    /// analysis or none. States move Idle -&gt; Listening, and Listening -&gt; Lost or Failed when
    /// capture stops or cannot start. Lost and Failed are retried by the timer and by device-change
    /// reconciles for as long as something demands analysis.
    /// </summary>
    public class AudioTriggerManager : IAudioTriggerManager, IDisposable
    {
        /// <summary>
        /// How long USB device changes must settle before the device list is reconciled.
        /// </summary>
        internal static readonly TimeSpan UsbSettleDelay = TimeSpan.FromSeconds(1);

        /// <summary>
        /// How often a wanted-but-stopped analysis is re-tried. Infinite disables the timer.
        /// </summary>
        internal static readonly TimeSpan RetryInterval = TimeSpan.FromSeconds(5);

        private readonly ILogger log;
        private readonly IAudioManager audioManager;
        private readonly bool defaultInputCannotCapture;

        private readonly IDisposable analysisSubscription;
        private readonly IDisposable hotplugSubscription;
        private readonly Timer retryTimer;
        private readonly Subject<AudioTriggerEvent> triggersSubject = new();
        private readonly Subject<bool> recordDevicesChangedSubject = new();

        /// <summary>Serializes decisions against everything that can change them: a demand
        /// flip, a Configure call and a device or retry callback all land on other threads.</summary>
        private readonly SemaphoreSlim applyLock = new(1, 1);

        /// <summary>The last demand change being applied.</summary>
        internal Task PendingApply { get; private set; } = Task.CompletedTask;

        // Demand state
        private AudioAnalysisSources source = AudioAnalysisSources.Playback;
        private string recordDeviceId;
        private volatile bool effectDemand;
        private volatile bool uiDemand;
        private volatile bool musicDemand;
        private volatile bool triggerDemand;
        private volatile bool musicModeDemand;

        /// <summary>Sticky kill switch: once set, analysis is never started again for the
        /// rest of the process lifetime.</summary>
        private volatile bool analysisDisabled;

        private volatile AudioTriggerStates state = AudioTriggerStates.Idle;
        private volatile string error;
        private volatile string activeInputDeviceId;
        private bool failureLogged;
        private bool waitingLogged;

        public bool InputLevelSet { get; set; }

        public AudioTriggerManager(ILogger<AudioTriggerManager> logger, IAudioManager audioManager, IIoManager ioManager)
            : this(logger, audioManager, ioManager.DevicePlug, PlatformEnvironment.Current.IsBalena, UsbSettleDelay, RetryInterval)
        {
        }

        /// <param name="devicePlug">Signals USB device changes.</param>
        /// <param name="defaultInputCannotCapture">True where the "default" input alias cannot
        /// record (Balena); it is then never listed or chosen.</param>
        internal AudioTriggerManager(ILogger logger, IAudioManager audioManager,
            IObservable<bool> devicePlug, bool defaultInputCannotCapture,
            TimeSpan settleDelay, TimeSpan retryInterval)
        {
            log = logger;
            this.audioManager = audioManager;
            this.defaultInputCannotCapture = defaultInputCannotCapture;

            // Only frames that carry an onset or a low onset become trigger events. Every other
            // frame reaches subscribers only through Frames.
            analysisSubscription = audioManager.AnalysisFrames
                .Subscribe(frame =>
                {
                    if (frame.OnsetDetected || frame.LowOnsetDetected)
                    {
                        triggersSubject.OnNext(new AudioTriggerEvent(
                            frame.OnsetStrength,
                            frame.Timestamp,
                            frame.OnsetDetected,
                            frame.LowOnsetDetected,
                            frame.LowOnsetStrength
                        ));
                    }
                });

            // Throttle collapses a burst of plug and unplug signals into one reconcile, fired once
            // the signals have been quiet for settleDelay. Task.Run keeps the reconcile, which
            // waits on applyLock, off the observable's thread.
            hotplugSubscription = devicePlug
                .Throttle(settleDelay)
                .Subscribe(_ => Task.Run(OnDevicesChangedAsync));

            // With an infinite interval no timer is created and retryTimer stays null, which is
            // why Dispose uses ?. here. Retries then happen only on device changes.
            if (retryInterval != Timeout.InfiniteTimeSpan)
            {
                // The returned task is dropped. RetryTickAsync catches and logs its own
                // exceptions.
                retryTimer = new Timer(_ => RetryTickAsync(), null, retryInterval, retryInterval);
            }
        }

        public IObservable<AudioTriggerEvent> Triggers => triggersSubject.AsObservable();
        public IObservable<bool> RecordDevicesChanged => recordDevicesChangedSubject.AsObservable();

        /// <summary>Every analysis frame.</summary>
        public IObservable<AudioAnalysisFrame> Frames => audioManager.AnalysisFrames;

        /// <summary>The configured analysis source - see Configure().</summary>
        public AudioAnalysisSources Source => source;

        /// <summary>What the <see cref="AudioAnalysisSources.RecordInput"/> analysis captures
        /// from: "AUTO" (use a connected device), "" (default input) or a specific
        /// device id. Where the default input cannot capture, null, "" and the default
        /// alias are reported as "AUTO".</summary>
        public string InputDeviceId
        {
            get
            {
                // Read once so the null/alias check and the returned value see the same id while
                // Configure may be replacing it.
                var id = recordDeviceId;
                if (defaultInputCannotCapture && (string.IsNullOrEmpty(id) || IsDefaultAliasId(id)))
                    return "AUTO";
                return id;
            }
        }

        /// <summary>Whether the "default" input alias can capture on this host.</summary>
        public bool DefaultInputAvailable => !defaultInputCannotCapture;

        /// <summary>The input device the running analysis went through: the chosen
        /// or Auto-picked device, or null for playback.</summary>
        public string ActiveInputDeviceId => activeInputDeviceId;
        public bool Listening => State == AudioTriggerStates.Listening;

        public AudioTriggerStates State
        {
            get
            {
                var current = state;
                // The engine can notice a dead capture before SyncEngineLossLocked runs. Reporting
                // Lost here shows that right away without waiting for the retry tick.
                if (current == AudioTriggerStates.Listening && audioManager.AnalysisState == AudioAnalysisStates.InputLost)
                {
                    return AudioTriggerStates.Lost;
                }
                return current;
            }
        }

        /// <summary>While the engine reports the running analysis lost, its own error is reported.</summary>
        public string Error
        {
            get
            {
                // Only a Lost derived from the engine, with the internal state still Listening,
                // takes the engine's message. A Lost set by this class keeps its own error, such
                // as a disconnect.
                if (State == AudioTriggerStates.Lost && state != AudioTriggerStates.Lost)
                {
                    return audioManager.AnalysisError;
                }
                return error;
            }
        }

        /// <summary>Sensitivity applied to the analysis.</summary>
        public double Sensitivity
        {
            get => audioManager.AnalysisSensitivity;
            set => audioManager.AnalysisSensitivity = value;
        }

        /// <summary>Input gain applied to the analysis.</summary>
        public double InputGain
        {
            get => audioManager.AnalysisInputGain;
            set => audioManager.AnalysisInputGain = value;
        }

        /// <summary>
        /// analysisDisabled overrides every demand, so no Set*Demand call can restart analysis
        /// after DisableAnalysis.
        /// </summary>
        private bool Required =>
            !analysisDisabled && (effectDemand || uiDemand || musicDemand || triggerDemand || musicModeDemand);

        /// <summary>Stops the analysis for good.</summary>
        public void DisableAnalysis()
        {
            if (analysisDisabled)
            {
                return;
            }
            analysisDisabled = true;
            // ApplyDemand then sees Required as false and stops any running analysis.
            PendingApply = Task.Run(ApplyDemand);
        }

        /// <summary>
        /// Every input device usable as an analysis source: "AUTO" first, then the record
        /// devices, without the default alias where it cannot capture.
        /// </summary>
        public IList<AudioDevice> GetInputDeviceChoices()
        {
            // Index -1 marks the synthetic Auto entry, which always comes first, ahead of the real
            // devices.
            var choices = new List<AudioDevice> { new AudioDevice { Index = -1, Id = "AUTO", Name = "Auto", Driver = string.Empty } };
            choices.AddRange(audioManager.GetRecordDevices().Where(d => !defaultInputCannotCapture || !IsDefaultAlias(d)));
            return choices;
        }

        /// <summary>At least one choice besides the Auto entry.</summary>
        public bool HasRecordDevice() =>
            GetInputDeviceChoices().Any(d => !string.Equals(d.Id, "AUTO", StringComparison.OrdinalIgnoreCase));

        /// <summary>Reconciles the running analysis against the freshly enumerated device
        /// list, then notifies subscribers that the device list changed.</summary>
        private async Task OnDevicesChangedAsync()
        {
            // Reconcile first so subscribers reacting to the change already see the adapted state.
            // The notification runs inside Task.Run, so its failure is logged here and not thrown.
            await ReconcileAsync();

            try
            {
                recordDevicesChangedSubject.OnNext(true);
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to notify the record device change: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// Sets the analysis source and record device and restarts the analysis when something needs it.
        /// </summary>
        /// <param name="newSource">The analysis source</param>
        /// <param name="newRecordDeviceId">Ignored for <see cref="AudioAnalysisSources.Playback"/></param>
        /// <returns>Whether an analysis is running when this returns, or true when nothing needs it</returns>
        public bool Configure(AudioAnalysisSources newSource, string newRecordDeviceId)
        {
            // A synchronous wait that blocks the calling thread until any apply, retry or
            // reconcile in progress has finished.
            applyLock.Wait();
            try
            {
                source = newSource;
                recordDeviceId = newRecordDeviceId;
                // When nothing needs analysis, only the configuration is stored and true is
                // returned. The next demand that starts analysis uses it.
                if (!Required)
                {
                    return true;
                }

                // Stop a running analysis first so the start picks the new configuration.
                if (audioManager.AnalysisRunning)
                {
                    audioManager.StopAnalysis();
                }

                // Resetting to Idle makes a successful start log as "started" instead of
                // "restored". Clearing failureLogged lets a failure of the new configuration warn
                // once.
                state = AudioTriggerStates.Idle;
                failureLogged = false;
                return TryStartLocked();
            }
            finally
            {
                applyLock.Release();
            }
        }

        public void SetDemand(bool required)
        {
            // An unchanged demand queues no work. PendingApply only tracks the last queued apply;
            // earlier ones still run and take the lock in turn.
            if (effectDemand == required)
            {
                return;
            }
            effectDemand = required;
            PendingApply = Task.Run(ApplyDemand);
        }

        public void SetUiDemand(bool required)
        {
            if (uiDemand == required)
            {
                return;
            }
            uiDemand = required;
            PendingApply = Task.Run(ApplyDemand);
        }

        public void SetMusicDemand(bool required)
        {
            if (musicDemand == required)
            {
                return;
            }
            musicDemand = required;
            PendingApply = Task.Run(ApplyDemand);
        }

        public void SetTriggerDemand(bool required)
        {
            if (triggerDemand == required)
            {
                return;
            }
            triggerDemand = required;
            PendingApply = Task.Run(ApplyDemand);
        }

        public Task<AudioInputCapture> CaptureInput(double seconds, CancellationToken cancellationToken) =>
            audioManager.CaptureAnalysisInput(seconds, cancellationToken);

        public void SetMusicModeDemand(bool required)
        {
            if (musicModeDemand == required)
            {
                return;
            }
            musicModeDemand = required;
            PendingApply = Task.Run(ApplyDemand);
        }

        private async Task ApplyDemand()
        {
            await applyLock.WaitAsync();
            try
            {
                var required = Required;
                // When analysis is required and the engine is running, nothing is done here. A
                // stalled Lost or Failed state is left to the retry timer and reconcile.
                if (required && !audioManager.AnalysisRunning)
                {
                    TryStartLocked();
                    return;
                }
                if (!required)
                {
                    if (audioManager.AnalysisRunning)
                    {
                        audioManager.StopAnalysis();
                        log.LogInformation("Audio trigger analysis stopped, no active effect, meter viewer, Follow Music or Music trigger needs it");
                    }
                    // Cleared even if nothing was running, so a stale Failed state or error does
                    // not outlive the demand.
                    state = AudioTriggerStates.Idle;
                    error = null;
                    activeInputDeviceId = null;
                    failureLogged = false;
                }
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to apply audio trigger demand: {Message}", ex.Message);
            }
            finally
            {
                applyLock.Release();
            }
        }

        /// <summary>Periodic tick; skipped while another decision holds the lock.</summary>
        internal async Task RetryTickAsync()
        {
            // A cheap check without the lock. WaitAsync(0) skips the tick when another decision
            // holds the lock; the next tick tries again.
            if (!Required)
            {
                return;
            }
            if (!await applyLock.WaitAsync(0))
            {
                return;
            }
            try
            {
                SyncEngineLossLocked();
                if (!NeedsRestartLocked())
                {
                    return;
                }

                // Playback needs no device list. CanRetry returns true for any source other than
                // Input before it looks at the list.
                var devices = source != AudioAnalysisSources.RecordInput ? new List<AudioDevice>() : audioManager.GetRecordDevices();
                if (!CanRetry(devices))
                {
                    // Logs the wait once per stall. TryStartLocked clears waitingLogged, so the
                    // next stall logs again.
                    if (!waitingLogged)
                    {
                        waitingLogged = true;
                        log.LogDebug("Audio trigger input {Device} not connected, waiting for it", InputDeviceId);
                    }
                    return;
                }

                log.LogDebug("Retrying audio trigger analysis ({Source}, {Device})", source, DescribeChoice());
                TryStartLocked();
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Audio trigger retry failed: {Message}", ex.Message);
            }
            finally
            {
                applyLock.Release();
            }
        }

        /// <summary>
        /// Adapts the running analysis to the current device list without disturbing it
        /// when nothing it relies on changed. Called on every USB device change.
        /// </summary>
        internal async Task ReconcileAsync()
        {
            if (!Required)
            {
                return;
            }
            await applyLock.WaitAsync();
            try
            {
                // Playback does not depend on USB devices, so device changes leave it alone.
                if (source != AudioAnalysisSources.RecordInput)
                {
                    return;
                }

                var devices = audioManager.GetRecordDevices();
                // Sync the engine's loss first so an input the engine already lost is treated as
                // Lost below.
                SyncEngineLossLocked();
                var active = activeInputDeviceId;

                // An active device that is no longer listed was disconnected; the analysis
                // is restarted once it is back.
                if (state == AudioTriggerStates.Listening && active != null
                    && !devices.Any(d => d.Id == active))
                {
                    // Setting failureLogged means a later failed restart logs at debug level
                    // instead of warning again.
                    state = AudioTriggerStates.Lost;
                    error = "The input device was disconnected";
                    failureLogged = true;
                    // A warning is logged only when the engine still reports Running, that is when
                    // the unplug is noticed here first. Otherwise the engine already flagged the
                    // loss.
                    if (audioManager.AnalysisState == AudioAnalysisStates.Running)
                    {
                        log.LogWarning("Audio input {Device} disconnected; levels fall to zero until it returns", active);
                    }
                    else
                    {
                        log.LogDebug("Audio input {Device} no longer listed", active);
                    }
                }

                // The restart is tried right away when the needed device is present again, without
                // waiting for the next retry tick.
                if (NeedsRestartLocked() && CanRetry(devices))
                {
                    log.LogDebug("USB device list changed, restarting audio trigger analysis ({Device})", DescribeChoice());
                    TryStartLocked();
                }
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to reconcile the audio trigger input: {Message}", ex.Message);
            }
            finally
            {
                applyLock.Release();
            }
        }

        private bool NeedsRestartLocked()
        {
            var current = state;
            // Besides Lost and Failed, a Listening state with the engine no longer running counts
            // as stalled.
            return current == AudioTriggerStates.Lost
                || current == AudioTriggerStates.Failed
                || (state == AudioTriggerStates.Listening && !audioManager.AnalysisRunning);
        }

        /// <summary>Turns an analysis the engine reports lost into the Lost state the
        /// retry loop watches.</summary>
        private void SyncEngineLossLocked()
        {
            if (state == AudioTriggerStates.Listening
                && audioManager.AnalysisState == AudioAnalysisStates.InputLost)
            {
                state = AudioTriggerStates.Lost;
                // The fallback message applies when the engine reports the loss without an error
                // text.
                error = audioManager.AnalysisError ?? "No data from the input device";
                failureLogged = true;
                log.LogDebug("Audio trigger input {Device} lost, waiting for it to return", activeInputDeviceId);
            }
        }

        /// <summary>Could a start be worthwhile right now? Auto needs an eligible device to
        /// pick; a specific input needs that device to be listed.</summary>
        private bool CanRetry(IList<AudioDevice> devices)
        {
            if (source != AudioAnalysisSources.RecordInput)
            {
                return true;
            }
            var id = InputDeviceId;
            if (string.IsNullOrEmpty(id))
            {
                return true; // The default input has no presence to watch for.
            }
            if (id == "AUTO")
            {
                return GetAutoCandidates(devices).Count > 0;
            }
            return devices.Any(d => d.Id == id);
        }

        /// <summary>
        /// Starts the analysis on what is currently connected; callers hold
        /// <see cref="applyLock"/>. Auto walks the eligible devices and takes the first
        /// that opens; a fixed input only tries that device.
        /// </summary>
        private bool TryStartLocked()
        {
            waitingLogged = false;
            // Decides between the "restored" and "started" log messages below.
            var wasStalled = state is AudioTriggerStates.Lost or AudioTriggerStates.Failed;
            string started = null;
            string candidateError = null;
            bool ok;

            if (source == AudioAnalysisSources.Playback)
            {
                ok = audioManager.StartAnalysis(AudioAnalysisSources.Playback, null);
            }
            else
            {
                var id = InputDeviceId;
                if (id == "AUTO")
                {
                    // Auto tries the candidates in listed order. A device that fails to open is
                    // skipped, and the first one that opens is kept.
                    ok = false;
                    var candidates = GetAutoCandidates(audioManager.GetRecordDevices());
                    if (candidates.Count == 0)
                    {
                        // This message takes priority over the engine's error, which may still
                        // describe an earlier attempt.
                        candidateError = "No input device is connected";
                    }
                    foreach (var candidate in candidates)
                    {
                        if (audioManager.StartAnalysis(AudioAnalysisSources.RecordInput, candidate.Id))
                        {
                            ok = true;
                            started = candidate.Id;
                            break;
                        }
                        log.LogDebug("Auto input: {Device} did not open ({Error})", candidate.Id, audioManager.AnalysisError);
                    }
                }
                else
                {
                    ok = audioManager.StartAnalysis(AudioAnalysisSources.RecordInput, id);
                    // For a fixed input, the id is recorded as active only if the start succeeds.
                    started = id;
                }
            }

            if (ok)
            {
                state = AudioTriggerStates.Listening;
                error = null;
                activeInputDeviceId = started;
                failureLogged = false;
                if (wasStalled)
                {
                    log.LogInformation("Audio input restored, audio trigger analysis running ({Source}, {Device})", source, started ?? DescribeChoice());
                }
                else
                {
                    log.LogInformation("Audio trigger analysis started ({Source}, {Device})", source, started ?? DescribeChoice());
                }
                return true;
            }

            error = candidateError ?? audioManager.AnalysisError ?? "Unable to start audio analysis on this source";
            // A Lost state is kept as it is so the disconnect error reason and the device id
            // survive for the next retry. NeedsRestartLocked treats Lost and Failed alike.
            if (state != AudioTriggerStates.Lost)
            {
                state = AudioTriggerStates.Failed;
                activeInputDeviceId = null;
            }
            // Only the first failure of a stall is a warning. Repeats within the same stall are
            // logged at debug level.
            if (!failureLogged)
            {
                failureLogged = true;
                log.LogWarning("Unable to start audio trigger analysis ({Source}, {Device}): {Error}. Retrying while it is needed",
                    source, DescribeChoice(), error);
            }
            else
            {
                log.LogDebug("Audio trigger analysis still unavailable ({Source}, {Device}): {Error}", source, DescribeChoice(), error);
            }
            return false;
        }

        private string DescribeChoice()
        {
            if (source == AudioAnalysisSources.Playback)
            {
                return "playback";
            }
            var id = InputDeviceId;
            // null and "" both mean the default input. Any other value is shown as the raw device
            // id.
            return id switch { null or "" => "default input", "AUTO" => "Auto", _ => id };
        }

        /// <summary>
        /// The devices Auto may pick, in the listed order: every device with an id that is
        /// neither the default alias nor a loopback device.
        /// </summary>
        internal static List<AudioDevice> GetAutoCandidates(IEnumerable<AudioDevice> devices)
        {
            // The listed order is kept, so Auto prefers devices listed earlier. Devices with no id
            // cannot be passed to StartAnalysis and are dropped.
            return devices
                .Where(d => !string.IsNullOrEmpty(d.Id) && !IsDefaultAlias(d) && !d.IsLoopback)
                .ToList();
        }

        internal static bool IsDefaultAlias(AudioDevice device)
        {
            // A device counts as the alias by its id or by its driver name, compared
            // case-insensitively in both cases.
            return IsDefaultAliasId(device.Id) || string.Equals(device.Driver, "default", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsDefaultAliasId(string id) => string.Equals(id, "Default", StringComparison.OrdinalIgnoreCase);

        public void Dispose()
        {
            // Timer and subscriptions are disposed first so no new callbacks start before the
            // subjects and the lock are disposed.
            retryTimer?.Dispose();
            hotplugSubscription.Dispose();
            analysisSubscription.Dispose();
            triggersSubject.Dispose();
            recordDevicesChangedSubject.Dispose();
            applyLock.Dispose();
        }
    }
}

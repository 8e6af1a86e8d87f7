using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Jint;
using Jint.Native;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using System.Reactive.Linq;

namespace JalneTec.RalriTia.Services
{
    /*
     * Scripts run automatically (not just from the UI "Run" button): a registry of
     * ScriptEventTypes -> script codes is rebuilt when the library changes and events
     * fire with a code. Cue start and finish are observed by diffing playing cues off the
     * engine's OperationStatus stream.
     */
    /*
     * A synchronous transform script for a channel value.
     * Cached per script code so the value flow doesn't re-fetch and re-parse the script on
     * every change; the whole cache is dropped whenever the scripts are updated.
     */
    public partial class ScriptManager : IScriptManager
    {
        /// <summary>
        /// Transform script that rewrites the output value of a channel.
        /// Runs synchronously, so it must stay deterministic and fast.
        /// Args: value (normalized 0-1 number), payload (string). Return the
        /// new normalized value. Non-number returns keep the original value.
        /// </summary>
        private class TransformEntry
        {
            public Engine Engine { get; init; } = default!;
            public Prepared<Acornima.Ast.Script> Prepared { get; init; } = default!;
        }

        private class RunEntry
        {
            public ScriptRunStatus Status { get; init; } = default!;
            public CancellationTokenSource? Cts { get; set; }
        }

        private const int MaxLogLines = 100;

        // Policy ceilings layered under the per-script configured limits.
        private static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(30);
        private static readonly TimeSpan MaxTimeout = TimeSpan.FromMinutes(10);
        private const long MemoryLimitBytes = 4_000_000;
        private const int MaxStatements = 500_000;
        private const int MaxRecursionDepth = 64;

        private readonly ILogger<ScriptManager> log;
        private readonly IServiceProvider serviceProvider;
        private readonly object lockObject = new object();
        private readonly Dictionary<int, RunEntry> runs = new Dictionary<int, RunEntry>();

        // Transform script cache: script code -> prepared script. Invalidated on script updates.
        private readonly object transformLock = new object();
        private readonly Dictionary<string, TransformEntry?> transformCache =
            new Dictionary<string, TransformEntry?>(StringComparer.OrdinalIgnoreCase);
        private IDisposable? transformInvalidation;

        // Auto-trigger registry: event type -> script codes, plus the previous playing-cue
        // snapshot used for Start/Finish diffing.
        private readonly object eventLock = new object();
        private Dictionary<ScriptEventTypes, List<string>>? eventRegistry;
        private Dictionary<int, string> lastPlayingCues = new Dictionary<int, string>();
        private bool eventRegistryDirty;
        private bool eventsInitialized;

        public ScriptManager(ILogger<ScriptManager> log, IServiceProvider serviceProvider)
        {
            this.log = log;
            this.serviceProvider = serviceProvider;
        }

        public async Task Initialize()
        {
            await RebuildEventRegistry();

            // Storage updates only mark the registry dirty. The rebuild is deferred to the next
            // FireEvent, so a burst of updates costs one ListScripts call.
            serviceProvider.GetRequiredService<IStorageManager>().ScriptsUpdated.Subscribe(_ =>
            {
                lock (eventLock) { eventRegistryDirty = true; }
            });

            // Cue Start/Finish detection: diff the playing set off every status snapshot.
            serviceProvider.GetRequiredService<PortOperationManager>().OperationStatus
                .Subscribe(DiffPlayingCues);

            // Set last: FireEvent returns immediately until the registry and both subscriptions
            // exist. The flag is a plain bool written without the lock.
            eventsInitialized = true;
            log.LogDebug("Script event registry initialized");
        }

        /// <summary>
        /// Fires an automatic trigger. Async so the (cached) registry refresh and
        /// subscriber invocation never happen on the caller's thread.
        /// </summary>
        public void FireEvent(ScriptEventTypes eventType, string? code = null)
        {
            if (!eventsInitialized)
                return;

            // Dispatch runs on the thread pool, so callers such as the OperationStatus subscriber
            // never wait on storage or script lookup. Exceptions are caught and logged inside, so
            // a failed dispatch never surfaces as an unobserved task fault.
            Task.Run(async () =>
            {
                try
                {
                    bool dirty;
                    List<string> codes;
                    lock (eventLock)
                    {
                        dirty = eventRegistryDirty;
                    }

                    // The dirty flag is read under the lock, but the rebuild runs outside it,
                    // because it awaits storage. Two concurrent events may both rebuild, and the
                    // last registry assigned wins.
                    if (dirty)
                        await RebuildEventRegistry();

                    lock (eventLock)
                    {
                        if (eventRegistry == null || !eventRegistry.TryGetValue(eventType, out codes!))
                            return;

                        // Copy the code list while holding the lock. A rebuild swaps in a new
                        // dictionary, and iterating the shared list outside the lock would race
                        // with it.
                        codes = codes.ToList();
                    }

                    // Scripts are queued one after another in registry order. A script that is
                    // already running drops this invocation rather than queueing it.
                    foreach (var scriptCode in codes)
                        await QueueRunByCode(scriptCode, new ScriptInvocation
                        {
                            Source = "EVENT",
                            EventName = eventType.ToString().ToUpper(),
                            EventCode = code
                        });
                }
                catch (Exception ex)
                {
                    log.LogWarning("Failed to dispatch script event {EventType}: {Error}", eventType, ex.Message);
                }
            });
        }

        private async Task RebuildEventRegistry()
        {
            var scripts = await serviceProvider.GetRequiredService<IStorageManager>().ListScripts();

            var registry = new Dictionary<ScriptEventTypes, List<string>>();
            foreach (var script in scripts)
            {
                // Disabled scripts never enter the registry, and QueueRunByCode checks Enabled
                // again at run time. A script disabled since the last rebuild is therefore still
                // skipped.
                if (!script.Enabled)
                    continue;

                foreach (var eventType in script.RunOn)
                {
                    if (!registry.TryGetValue(eventType, out var eventCodes))
                    {
                        eventCodes = new List<string>();
                        registry.Add(eventType, eventCodes);
                    }

                    // A script listing the same event twice in RunOn is added twice, and the
                    // second queued run is dropped as already running.
                    eventCodes.Add(script.Code);
                }
            }

            lock (eventLock)
            {
                eventRegistry = registry;
                eventRegistryDirty = false;
            }
        }

        private void DiffPlayingCues(OperationStatus status)
        {
            // Top-level CUES only: children (tracks/points) ride inside their parent cue's
            // event and would otherwise fire CUE_START/CUE_FINISH several times over.
            var current = new Dictionary<int, string>();
            foreach (var playingData in status.Playing.Values)
            {
                if (playingData.Type == PlayingDataTypes.Cue && !playingData.Child)
                    current[playingData.InternalId] = playingData.Code;
            }

            Dictionary<int, string> previous;
            lock (eventLock)
            {
                // Swap snapshots under the lock so that two overlapping status callbacks each diff
                // against a distinct previous set. The diff itself runs unlocked on locals.
                previous = lastPlayingCues;
                lastPlayingCues = current;
            }

            // Cues are keyed by InternalId, not Code, so two instances of the same cue code are
            // tracked separately. An id present now but absent before is a start, and one present
            // before but absent now is a finish.
            foreach (var playing in current)
            {
                if (!previous.ContainsKey(playing.Key))
                    FireEvent(ScriptEventTypes.CUE_START, playing.Value);
            }

            foreach (var playing in previous)
            {
                if (!current.ContainsKey(playing.Key))
                    FireEvent(ScriptEventTypes.CUE_FINISH, playing.Value);
            }
        }

        public async Task QueueRunByCode(string code, ScriptInvocation invocation)
        {
            if (string.IsNullOrEmpty(code))
            {
                log.LogWarning("Script trigger action has no code");
                return;
            }

            var script = await serviceProvider.GetRequiredService<IStorageManager>().GetScriptByCode(code);
            if (script == null)
            {
                log.LogWarning("Script with code {ScriptCode} doesn't exist", code);
                return;
            }

            if (!script.Enabled)
            {
                log.LogDebug("Script {ScriptCode} is disabled, skipping run", code);
                return;
            }

            StartRun(script, invocation);
        }

        public async Task<ScriptRunStatus?> QueueRunById(int scriptId, ScriptInvocation invocation)
        {
            var script = await serviceProvider.GetRequiredService<IStorageManager>().GetScript(scriptId);
            // StartRun returns false when a run is already in progress. In that case no status is
            // returned, even though one exists.
            if (!StartRun(script, invocation))
                return null;
            return GetStatus(scriptId);
        }

        public ScriptRunStatus? GetStatus(int scriptId)
        {
            lock (lockObject)
            {
                return runs.TryGetValue(scriptId, out var entry) ? CloneStatus(entry.Status) : null;
            }
        }

        public bool CancelRun(int scriptId)
        {
            lock (lockObject)
            {
                if (runs.TryGetValue(scriptId, out var entry) && entry.Status.IsRunning && entry.Cts != null)
                {
                    log.LogDebug("Canceling script {ScriptCode} run", entry.Status.Code);
                    entry.Cts.Cancel();
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Marks the script running and executes it on a dedicated long-running thread.
        /// One invocation per script at a time — extras are dropped, not queued.
        /// </summary>
        /// <returns>True if the run was started, false if one is already in progress.</returns>
        private bool StartRun(Script script, ScriptInvocation invocation)
        {
            RunEntry entry;
            CancellationTokenSource cts;
            lock (lockObject)
            {
                // The entry is created once per script id and reused across runs. Its status
                // object is mutated in place, which is why GetStatus hands out clones.
                if (!runs.TryGetValue(script.ScriptId, out entry!))
                {
                    entry = new RunEntry { Status = new ScriptRunStatus { ScriptId = script.ScriptId, Code = script.Code } };
                    runs.Add(script.ScriptId, entry);
                }

                // The check and the set of IsRunning happen under the same lock, so only one
                // concurrent caller can start a given script.
                if (entry.Status.IsRunning)
                {
                    log.LogDebug("Script {ScriptCode} is already running, dropping invocation from {Source}",
                        script.Code, invocation.Source);
                    return false;
                }

                // A fresh token source per run means cancelling one run never affects the next.
                // CancelRun reads entry.Cts under lockObject.
                cts = new CancellationTokenSource();
                entry.Cts = cts;
                entry.Status.Code = script.Code;
                entry.Status.IsRunning = true;
                entry.Status.LastRunStartedUtc = DateTimeOffset.UtcNow;
                entry.Status.LastRunEndedUtc = null;
                entry.Status.LastRunSuccess = null;
                entry.Status.LastError = null;
                entry.Status.LastLog = new List<string>();
            }

            // LongRunning gives the script a dedicated thread, so a run lasting up to the
            // 10-minute ceiling does not tie up a thread-pool worker.
            Task.Factory.StartNew(() => RunScript(script, invocation, entry, cts),
                CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);

            return true;
        }

        /// <summary>
        /// One run in a sandboxed engine with the <c>dmx</c> API and the <c>ctx</c> context. The
        /// outcome, error and end time are written to the run's status.
        /// </summary>
        private void RunScript(Script script, ScriptInvocation invocation, RunEntry entry, CancellationTokenSource cts)
        {
            var timeout = GetTimeout(script);
            bool success = false;
            string? error = null;
            try
            {
                var engine = CreateEngine(timeout, cts.Token);
                engine.SetValue("dmx", new ScriptApi(serviceProvider, line => AddLogLine(entry, script.Code, line),
                    DateTime.UtcNow + timeout, cts.Token, script.ScriptId));
                engine.SetValue("ctx", BuildContext(invocation));
                engine.Execute(script.Source);
                success = true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                log.LogWarning("Script {ScriptCode} failed: {Error}", script.Code, ex.Message);
            }
            finally
            {
                lock (lockObject)
                {
                    entry.Status.IsRunning = false;
                    entry.Status.LastRunEndedUtc = DateTimeOffset.UtcNow;
                    entry.Status.LastRunSuccess = success;
                    entry.Status.LastError = error;
                    if (entry.Cts == cts)
                        entry.Cts = null;
                }
                cts.Dispose();
            }
        }

        /// <summary>
        /// Runs the cached transform script over one channel value.
        /// Returns null when there is no transform script, it returns nothing usable, or it
        /// throws — all of which mean "pass the original value through unchanged".
        /// </summary>
        public double? TransformValue(string code, double value, string? payload)
        {
            // One lock covers the cache lookup, the build and the evaluation. Calls are serialized
            // because each cached engine has its value and payload globals rebound on every call.
            lock (transformLock)
            {
                // Subscribed lazily on first use, not in Initialize, so transforms clear their
                // cache even when called before Initialize.
                EnsureTransformInvalidation();

                // A cached null entry short-circuits later calls for that code. Missing, disabled
                // or broken scripts are looked up and logged only once until scripts are updated.
                if (!transformCache.TryGetValue(code, out var entry))
                {
                    entry = BuildTransformEntry(code);
                    transformCache[code] = entry;
                }

                if (entry == null)
                    return null;

                try
                {
                    var result = EvaluateTransform(entry.Engine, entry.Prepared, value, payload);
                    if (result == null)
                        log.LogDebug("Transform script {ScriptCode} returned a non-number", code);
                    return result;
                }
                catch (Exception ex)
                {
                    log.LogDebug("Transform script {ScriptCode} failed: {Error}", code, ex.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// One transform call: binds value/payload, runs the prepared script, and clamps the
        /// returned number into the channel's normalized 0-1 range. Non-numbers -> null.
        /// </summary>
        public static double? EvaluateTransform(Engine engine, in Prepared<Acornima.Ast.Script> prepared,
            double value, string? payload)
        {
            // The globals are reassigned before every evaluation. Each engine is reused across
            // calls, so values left from an earlier call remain visible to the script.
            engine.SetValue("value", value);
            engine.SetValue("payload", (object?)payload);

            JsValue result = engine.Evaluate(prepared);
            if (!result.IsNumber())
                return null;

            // Out-of-range numbers are clamped, not rejected. For example, a return of 1.4 gives 1
            // and a return of -0.2 gives 0. NaN is still a number and passes through Math.Clamp
            // unchanged.
            return Math.Clamp(result.AsNumber(), 0d, 1d);
        }

        /// <summary>
        /// Fixed-context engine for one transform call. A per-value callback has to be cheap,
        /// so the ceilings are deliberately much tighter than the script run budgets.
        /// </summary>
        public static Engine CreateTransformEngine()
        {
            return new Engine(options => options
                .Strict()
                .LimitMemory(1_000_000)
                .TimeoutInterval(TimeSpan.FromMilliseconds(50))
                .LimitRecursion(16)
                .MaxStatements(10_000));
        }

        private void EnsureTransformInvalidation()
        {
            if (transformInvalidation != null)
                return;

            var storage = serviceProvider.GetRequiredService<IStorageManager>();
            transformInvalidation = storage.ScriptsUpdated.Subscribe(_ =>
            {
                lock (transformLock)
                {
                    transformCache.Clear();
                }
            });
        }

        /// <summary>
        /// Blocking lookup + parse for one transform script. Null means "use the
        /// original value": missing, disabled or unparseable scripts all take that path, and
        /// the parse failure is cached so a broken script isn't re-logged every value.
        /// </summary>
        private TransformEntry? BuildTransformEntry(string code)
        {
            var storage = serviceProvider.GetRequiredService<IStorageManager>();
            // Blocks on the async lookup while transformLock is held. Every other transform call
            // waits until the lookup finishes.
            var script = storage.GetScriptByCode(code).GetAwaiter().GetResult();

            if (script == null || !script.Enabled)
            {
                log.LogWarning("Transform script {ScriptCode} doesn't exist or is disabled", code);
                return null;
            }

            try
            {
                return new TransformEntry
                {
                    Engine = CreateTransformEngine(),
                    Prepared = Engine.PrepareScript(script.Source)
                };
            }
            catch (Exception ex)
            {
                log.LogWarning("Transform script {ScriptCode} failed to parse: {Error}", code, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds a sandboxed Jint engine: strict mode and hard ceilings on
        /// memory, runtime, statement count and recursion depth, bound to the given cancellation token.
        /// </summary>
        public static Engine CreateEngine(TimeSpan timeout,
            CancellationToken cancellationToken)
        {
            return new Engine(options => options
                .Strict()
                .LimitMemory(MemoryLimitBytes)
                .TimeoutInterval(timeout)
                .MaxStatements(MaxStatements)
                .LimitRecursion(MaxRecursionDepth)
                .CancellationToken(cancellationToken)
                .CatchClrExceptions(ex =>
                    // cancellation and timeout are not handed to the script; they stop the run
                    !(ex is OperationCanceledException ||
                    ex is TimeoutException)));
        }

        private Dictionary<string, object?> BuildContext(ScriptInvocation invocation)
        {
            var now = GetLocalNow();
            return new Dictionary<string, object?>
            {
                ["trigger"] = new Dictionary<string, object?>
                {
                    ["source"] = invocation.Source,
                    ["code"] = invocation.TriggerCode
                },
                ["event"] = invocation.EventName == null ? null : new Dictionary<string, object?>
                {
                    ["name"] = invocation.EventName,
                    ["code"] = invocation.EventCode
                },
                ["payload"] = invocation.Payload,
                ["now"] = new Dictionary<string, object?>
                {
                    ["hour"] = now.Hour,
                    ["minute"] = now.Minute,
                    ["minutesSinceMidnight"] = now.Hour * 60 + now.Minute,
                    ["weekday"] = now.DayOfWeek.ToString().ToUpper(),
                    ["iso"] = now.ToString("s")
                }
            };
        }

        private DateTime GetLocalNow()
        {
            var configManager = serviceProvider.GetRequiredService<IConfigManager>();

            // The configured display time zone takes precedence, so "now" in script context
            // matches what the UI shows. Without one, the host's local clock is used.
            if (configManager.CurrentHostConfig.DisplayTimeZoneInfo != null)
                return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, configManager.CurrentHostConfig.DisplayTimeZoneInfo);

            return DateTime.Now;
        }

        private void AddLogLine(RunEntry entry, string scriptCode, string line)
        {
            log.LogDebug("Script {ScriptCode}: {Line}", scriptCode, line);
            lock (lockObject)
            {
                // The log is a ring of the last MaxLogLines entries. Line 101 evicts line 1, so
                // the UI sees at most 100 lines.
                if (entry.Status.LastLog.Count >= MaxLogLines)
                    entry.Status.LastLog.RemoveAt(0);
                entry.Status.LastLog.Add(line);
            }
        }

        private static TimeSpan GetTimeout(Script script)
        {
            // Null, zero or negative values all mean "use the default" of 30 seconds. A request of
            // 900 seconds is cut to 600.
            if (script.TimeoutSeconds == null || script.TimeoutSeconds <= 0)
                return DefaultTimeout;

            TimeSpan timeout = TimeSpan.FromSeconds(script.TimeoutSeconds.Value);

            // a script may request more time, but never beyond the hard ceiling
            return timeout > MaxTimeout ? MaxTimeout : timeout;
        }

        private static ScriptRunStatus CloneStatus(ScriptRunStatus source)
        {
            return new ScriptRunStatus
            {
                ScriptId = source.ScriptId,
                Code = source.Code,
                IsRunning = source.IsRunning,
                LastRunStartedUtc = source.LastRunStartedUtc,
                LastRunEndedUtc = source.LastRunEndedUtc,
                LastRunSuccess = source.LastRunSuccess,
                LastError = source.LastError,
                LastLog = source.LastLog.ToList()
            };
        }
    }
}

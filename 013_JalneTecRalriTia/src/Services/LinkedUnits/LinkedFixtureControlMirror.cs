/*
 * Keeps a local copy of the Main Unit's fixtures and their control state, and raises Changed
 * whenever that copy changes. A full list is fetched by LoadAsync on every connect and whenever a
 * pushed status carries a fixture-set signature that differs from the loaded one. Statuses whose
 * signature matches are applied in place. lockObject guards entries, loadedSignature and
 * lastStatus. loadLock makes loads run one at a time. Local edits go through ApplyLocal, and
 * releases are sent to the server without waiting for the result.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services.LinkedUnits
{
    public sealed class LinkedFixtureControlMirror : IFixtureControlSource, IDisposable
    {
        private readonly ILogger log;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Guards entries, loadedSignature and lastStatus. Readers and ApplyStatus take it only for
        /// short, synchronous work.
        /// </summary>
        private readonly object lockObject = new();
        private readonly Subject<Unit> changed = new();
        private readonly List<IDisposable> subscriptions = [];
        /// <summary>
        /// A semaphore rather than lock because LoadAsync awaits the server while holding it, so
        /// overlapping loads queue here.
        /// </summary>
        private readonly SemaphoreSlim loadLock = new(1, 1);

        /// <summary>
        /// Replaced as a whole dictionary by LoadAsync rather than edited, so a reader under
        /// lockObject sees either the old set or the new one.
        /// </summary>
        private Dictionary<int, (FixtureInstance instance, FixtureControlData data)> entries = [];
        /// <summary>
        /// Signature of the fixture set currently in entries, compared against each incoming
        /// status.
        /// </summary>
        private long loadedSignature;
        /// <summary>
        /// Latest pushed status, kept even when stale so a load that finishes later can apply it.
        /// </summary>
        private LinkedUnitFixtureControlStatus? lastStatus;

        public LinkedFixtureControlMirror(
            ILogger<LinkedFixtureControlMirror> logger,
            ILinkedUnitClientTransport transport,
            IServiceProvider serviceProvider)
        {
            log = logger;
            this.serviceProvider = serviceProvider;

            // Concat runs the per-connect loads one after another rather than overlapping them.
            subscriptions.Add(transport.Connected
                .Where(x => x == true)
                .Select(_ => Observable.FromAsync(() => LoadAsync("linked")))
                .Concat()
                .Subscribe());

            subscriptions.Add(transport.FixtureControlStatusUpdated.Subscribe(ApplyStatus));
        }

        public IObservable<Unit> Changed => changed.AsObservable();

        public IList<(FixtureInstance Instance, FixtureControlData Data)> GetAllFixtureControlDataWithInstances()
        {
            lock (lockObject)
            {
                var values = entries.Values;
                IList<(FixtureInstance instance, FixtureControlData data)> all =
                    [.. values.OrderBy(x => x.instance.FixtureInstanceId)];
                return all;
            }
        }

        public FixtureControlData? GetFixtureControlData(int fixtureInstanceId)
        {
            lock (lockObject)
            {
                return entries.TryGetValue(fixtureInstanceId, out (FixtureInstance instance, FixtureControlData data) entry)
                    ? entry.data
                    : null;
            }
        }

        public void ReleaseFixtureControl(IEnumerable<int> fixtureInstanceIds)
        {
            // Materialized on the caller's thread so the sequence is enumerated once, before the
            // background task starts.
            int[] ids = [.. fixtureInstanceIds];
            if (ids.Length == 0)
            {
                return;
            }

            // Fire-and-forget, so the caller never sees a failure; errors are only logged as
            // warnings.
            _ = Task.Run(async () =>
            {
                try
                {
                    IServerOperations server = serviceProvider.GetRequiredService<IServerOperations>();
                    await server.ReleaseFixtureControl(ids);
                }
                catch (Exception ex)
                {
                    log.LogWarning(ex,
                        "Releasing fixtures {FixtureIds} on the Main Unit failed: {Message}",
                        ids, ex.Message);
                }
            });
        }

        public void ApplyLocal(int fixtureInstanceId, FixtureModifier modifier)
        {
            lock (lockObject)
            {
                // An id not in the loaded set is ignored and no Changed event is raised.
                if (!entries.TryGetValue(fixtureInstanceId, out (FixtureInstance instance, FixtureControlData data) entry))
                {
                    return;
                }

                // Stores a copy, so later changes to the caller's modifier do not reach the
                // mirror.
                entry.data.Modifier = new FixtureModifier(modifier);
                entry.data.ModifierControlledBy = ControlledBy.Linked;
            }

            changed.OnNext(Unit.Default);
        }

        public void ApplyStatus(LinkedUnitFixtureControlStatus status)
        {
            bool stale;

            lock (lockObject)
            {
                lastStatus = status;
                // A signature mismatch means the fixture set itself changed, so the per-fixture
                // values can't be matched to entries.
                stale = status.Signature != loadedSignature;
                if (!stale)
                {
                    ApplyStatusLocked(status);
                }
            }

            if (stale)
            {
                // No Changed is raised here; LoadAsync raises it once the reload completes and has
                // applied lastStatus.
                _ = LoadAsync("the Main Unit's fixtures changed");
            }
            else
            {
                changed.OnNext(Unit.Default);
            }
        }

        public async Task LoadAsync(string reason)
        {
            await loadLock.WaitAsync();
            try
            {
                IServerOperations server = serviceProvider.GetRequiredService<IServerOperations>();
                // A null result from the server is treated as an empty fixture list.
                IList<FixtureControlEntry> fixtures = await server.ListFixtureControlData() ?? [];

                // Built outside the lock so the server call and personality parsing do not block
                // readers.
                Dictionary<int, (FixtureInstance instance, FixtureControlData data)> entries = [];
                foreach (FixtureControlEntry fixture in fixtures)
                {
                    try
                    {
                        // A personality that fails to parse is logged, and the fixture is still
                        // added.
                        fixture.Data.Personality?.PopulateFunctions();
                    }
                    catch (Exception ex)
                    {
                        log.LogDebug(ex,
                            "Fixture {Code} from the Main Unit has a personality that cannot be read: {Message}",
                            fixture.Instance.Code, ex.Message);
                    }

                    entries[fixture.Instance.FixtureInstanceId] = (fixture.Instance, fixture.Data);
                }

                lock (lockObject)
                {
                    this.entries = entries;
                    // Computed the same way as the Main Unit's status signature, so a matching
                    // lastStatus can be applied straight away.
                    loadedSignature = LinkedUnitFixtureStatus.Signature(entries.Values.Select(x => x.instance));

                    if (lastStatus != null && lastStatus.Signature == loadedSignature)
                    {
                        ApplyStatusLocked(lastStatus);
                    }
                }

                log.LogDebug("Loaded {Count} fixtures from the Main Unit ({Reason})", entries.Count, reason);
                changed.OnNext(Unit.Default);
            }
            catch (Exception ex)
            {
                // On failure the previous entries and signature stay in place, and Changed is not
                // raised.
                log.LogDebug(ex, "Could not load the Main Unit's fixtures ({Reason}): {Message}", reason, ex.Message);
            }
            finally
            {
                loadLock.Release();
            }
        }

        /// <summary>
        /// Caller must hold lockObject. Status fixtures whose id is not in entries are skipped.
        /// </summary>
        private void ApplyStatusLocked(LinkedUnitFixtureControlStatus status)
        {
            foreach (LinkedUnitFixtureStatus fixture in status.Fixtures)
            {
                if (entries.TryGetValue(fixture.FixtureInstanceId, out (FixtureInstance instance, FixtureControlData data) entry))
                {
                    fixture.ApplyTo(entry.data);
                }
            }
        }

        public void Dispose()
        {
            // Subscriptions are disposed first so no connect or status callback reaches the
            // subject or semaphore after they are disposed.
            foreach (IDisposable subscription in subscriptions)
            {
                subscription.Dispose();
            }
            changed.Dispose();
            loadLock.Dispose();
        }
    }
}

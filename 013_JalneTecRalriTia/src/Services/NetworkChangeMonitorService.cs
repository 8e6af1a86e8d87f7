using System.Net.NetworkInformation;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Background service that monitors network address changes and reconfigures the outputs
    /// when the network has settled.
    /// Uses Rx.NET Throttle() to coalesce rapid-fire address change events.
    /// </summary>
    public sealed class NetworkChangeMonitorService : IHostedService, IDisposable
    {
        private readonly ILogger<NetworkChangeMonitorService> log;
        private readonly IConfigManager configManager;
        private readonly MdnsService mdnsService;
        private IDisposable? subscription;
        private readonly Subject<Unit> networkChanged = new();

        /// <summary>
        /// Waits until the network has been stable for 5 seconds or 30 seconds
        /// have passed since the first change in a burst before reconfiguring.
        /// </summary>
        internal static readonly TimeSpan SettleDelay = TimeSpan.FromSeconds(5);
        internal static readonly TimeSpan MaxSettleDelay = TimeSpan.FromSeconds(30);

        public NetworkChangeMonitorService(
            ILogger<NetworkChangeMonitorService> logger,
            IConfigManager configManager,
            MdnsService mdnsService)
        {
            log = logger;
            this.configManager = configManager;
            this.mdnsService = mdnsService;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            // The settled handler runs on the thread pool, not on the thread that raised the change.
            subscription = WhenSettled(networkChanged, DefaultScheduler.Instance)
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(OnNetworkSettled);
            // The handler is attached after the pipeline exists, so no early event is lost before
            // the subscription.
            NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;
            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            // Detached before the subscription is disposed, so no event is pushed into a pipeline
            // being torn down.
            NetworkChange.NetworkAddressChanged -= OnNetworkAddressChanged;
            subscription?.Dispose();
            subscription = null;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Groups address-change events into bursts: the group completes after
        /// <see cref="SettleDelay"/> of silence, or after <see cref="MaxSettleDelay"/> from its
        /// first event, whichever comes first. Each group yields a single count of its events.
        /// </summary>
        internal static IObservable<int> WhenSettled(IObservable<Unit> changes, IScheduler scheduler)
        {
            return changes
                .GroupByUntil(
                    _ => true,
                    burst => burst.Throttle(SettleDelay, scheduler).Merge(
                                 Observable.Timer(MaxSettleDelay, scheduler).Select(_ => Unit.Default)))
                .SelectMany(burst => burst.Count());
        }

        private void OnNetworkAddressChanged(object? sender, EventArgs e)
        {
            networkChanged.OnNext(Unit.Default);
        }

        private void OnNetworkSettled(int eventCount)
        {
            // Exceptions are swallowed so a failed reconfigure does not end the Rx subscription
            // and stop later bursts.
            try
            {
                log.LogDebug("Network settled or max wait reached after {EventCount} address change events, checking if outputs need to be reconfigured", eventCount);
                configManager.ReconfigureIfNetworkChanged();

                // Retry the mDNS advertisements that are still pending.
                mdnsService.RetryPendingAdvertisements();
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to reconfigure after network change: {Message}", ex.Message);
            }
        }

        public void Dispose()
        {
            subscription?.Dispose();
            // The subject is disposed after the subscription so no observer is left on a disposed
            // subject.
            networkChanged.Dispose();
        }
    }
}

/*
 * Pushes server changes to connected linked units through a SignalR hub. StartServer subscribes to
 * change streams from storage, port operations, the fader, music mode, fixtures and control
 * values; each is shaped by throttle, buffer or filter, and each emission starts a Task.Run that
 * broadcasts a serialized message through SendToAll. Full server state goes another way: its
 * subscription only sets stateChanged, and a long-running loop waits on that event, sends the
 * state, then pauses for Debounce. The cts token is shared by that loop and every send, and
 * DisposeAsync cancels it, disposes the subscriptions, then awaits the loop.
 */
using System.Collections.Concurrent;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Reactive.Linq;

namespace JalneTec.RalriTia.Services.LinkedUnits
{
    /// <summary>
    /// The Linked Unit link host that runs with the web server: linked units connect to this server
    /// over its web address rather than to a port of their own. Sends current state on every change
    /// and forwards digital output requests to the connected linked unit.
    /// </summary>
    internal sealed class LinkedUnitWebHost : ILinkedUnitServerHost, IAsyncDisposable
    {
        /// <summary>
        /// Debounce interval: changes made in quick succession are sent together.
        /// </summary>
        private static readonly TimeSpan Debounce = TimeSpan.FromMilliseconds(200);

        private readonly ILogger<LinkedUnitWebHost> log;
        private readonly IHubContext<LinkedUnitHub> hubContext;
        private readonly IStorageManager storageManager;
        private readonly LinkedUnitRegistry registry;
        private readonly PortOperationManager portOperationManager;
        private readonly IPlaybackFaderController playbackFaderController;
        private readonly IMusicModeManager musicModeManager;
        private readonly IFixtureManager fixtureManager;
        private readonly IServiceProvider serviceProvider;
        private Task stateSender;
        private IDisposable stateSubscription;
        private IDisposable playbackSubscription;
        private IDisposable playbackFaderSubscription;
        private IDisposable musicModeSubscription;
        private IDisposable fixtureSubscription;
        private IDisposable controlValueSubscription;
        private IDisposable controlValueSetSubscription;
        private IDisposable contentSubscription;
        /// <summary>
        /// Throttle passes on only the last value of a burst, so every content kind is queued here
        /// first; the subscriber drains the queue so kinds reported earlier in the window are not
        /// lost.
        /// </summary>
        private readonly ConcurrentQueue<string> pendingContentKinds = new ConcurrentQueue<string>();
        /// <summary>
        /// A manual reset event stays set until the sender loop resets it, so any number of state
        /// changes between two passes lead to one send.
        /// </summary>
        private readonly ManualResetEvent stateChanged = new ManualResetEvent(false);
        /// <summary>
        /// Cancelled only in DisposeAsync; it ends the sender loop and is passed to every SendAsync
        /// so sends in progress stop on disposal.
        /// </summary>
        private readonly CancellationTokenSource cts = new CancellationTokenSource();

        public LinkedUnitWebHost(ILogger<LinkedUnitWebHost> logger, IHubContext<LinkedUnitHub> hubContext,
            IStorageManager storageManager, LinkedUnitRegistry registry, PortOperationManager portOperationManager,
            IPlaybackFaderController playbackFaderController, IMusicModeManager musicModeManager,
            IFixtureManager fixtureManager, IServiceProvider serviceProvider)
        {
            this.fixtureManager = fixtureManager;
            this.serviceProvider = serviceProvider;
            log = logger;
            this.hubContext = hubContext;
            this.storageManager = storageManager;
            this.registry = registry;
            this.portOperationManager = portOperationManager;
            this.playbackFaderController = playbackFaderController;
            this.musicModeManager = musicModeManager;
        }

        public bool IsServerRunning { get; private set; }

        public Task<bool> StartServer()
        {
            // A second call while running returns true without subscribing again, so no stream
            // gets a duplicate subscription.
            if (IsServerRunning)
            {
                return Task.FromResult(true);
            }
            // The storage notification only sets the event; the actual send runs on the
            // stateSender loop.
            stateSubscription = storageManager.CurrentStateChanged.Subscribe(_ => stateChanged.Set());
            // Throttle waits for 100 ms without a new status and passes on only the last one;
            // Task.Run moves the hub sends off the observable's thread.
            playbackSubscription = portOperationManager.OperationStatus.Throttle(TimeSpan.FromMilliseconds(100))
                .Subscribe(status => Task.Run(() => SendToAll("PlaybackStatus",
                    LinkedUnitWire.Serialize(LinkedUnitPlaybackStatus.From(status)))));
            // Fader changes are not throttled, and the payload reads CurrentStatus when the task
            // runs rather than using the event value.
            playbackFaderSubscription = playbackFaderController.StatusChanged
                .Subscribe(_changed => Task.Run(() => SendToAll("PlaybackFaderStatus",
                    LinkedUnitWire.Serialize(playbackFaderController.CurrentStatus))));
            musicModeSubscription = musicModeManager.StatusChanged.Throttle(TimeSpan.FromMilliseconds(100))
                .Subscribe(status => Task.Run(() => SendToAll("MusicModeStatus",
                    LinkedUnitWire.Serialize(status))));
            // The registry count is checked as each event arrives, so fixture data is not gathered
            // while no unit is connected.
            fixtureSubscription = storageManager.FixtureControlStateChanged.Where(_ => registry.Count > 0)
                .Subscribe(_changed => Task.Run(() => SendToAll("FixtureControlStatus",
                    LinkedUnitWire.Serialize(LinkedUnitFixtureControlStatus.From(fixtureManager.GetAllFixtureControlDataWithInstances())))));
            // Resolved from the service provider when the server starts, not in the constructor.
            var controlValues = serviceProvider.GetRequiredService<IControlValueManager>();
            // Updates are gathered into 50 ms batches, empty batches are dropped, and each batch
            // is grouped by Code ignoring case and merged, so each code goes out once per batch.
            // For example, A with origin x, then a with origin y, then B, gives two statuses: a
            // with origins [x, y], and B.
            controlValueSubscription = controlValues.ControlValueUpdated.Where(_ => registry.Count > 0)
                .Buffer(TimeSpan.FromMilliseconds(50)).Where(changed => changed.Count > 0)
                .Subscribe(changed => Task.Run(() => SendToAll("ControlValueStatus",
                    LinkedUnitWire.Serialize(LinkedUnitControlValueStatuses.From(changed.GroupBy(x => x.Code, StringComparer.OrdinalIgnoreCase).Select(MergeStatuses), false)))));
            // After 750 ms with no further bulk update, the full list from GetStatuses is sent
            // with true as the second argument, instead of only the changed entries.
            controlValueSetSubscription = storageManager.ControlValuesUpdated.Throttle(TimeSpan.FromMilliseconds(750)).Where(_ => registry.Count > 0)
                .Subscribe(_changed => Task.Run(() => SendToAll("ControlValueStatus",
                    LinkedUnitWire.Serialize(LinkedUnitControlValueStatuses.From(controlValues.GetStatuses(), true)))));
            contentSubscription = storageManager.ContentChanged.Do(kind => pendingContentKinds.Enqueue(kind))
                .Throttle(TimeSpan.FromMilliseconds(300))
                .Subscribe(_kind =>
                {
                    // Drains everything queued so far; a kind queued while draining lands in this
                    // batch or the next one.
                    var kinds = new List<string>();
                    while (pendingContentKinds.TryDequeue(out var queued))
                    {
                        kinds.Add(queued);
                    }
                    // Distinct uses the default case-sensitive comparer, so queued "a", "b", "a"
                    // is sent as ["a", "b"].
                    Task.Run(() => SendToAll("ContentChanged", kinds.Distinct().ToArray()));
                });
            // StartNew with an async delegate returns a nested task; Unwrap gives the task for the
            // whole loop so DisposeAsync can await its end. LongRunning asks for a dedicated
            // thread for the blocking waits.
            stateSender = Task.Factory.StartNew(StateSenderCallback, CancellationToken.None,
                TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
            IsServerRunning = true;
            log.LogDebug("Linked Units host started: Satellite Units connect through the web server");
            return Task.FromResult(true);
        }

        /// <summary>
        /// Every field but Origins comes from the last status in the group, which is the latest
        /// because Buffer keeps arrival order and GroupBy keeps source order within a group.
        /// GroupBy yields no empty groups, so the list always has at least one item.
        /// </summary>
        private static ControlValueStatus MergeStatuses(IEnumerable<ControlValueStatus> statuses)
        {
            var list = statuses.ToList();
            var last = list[list.Count - 1];
            if (list.Count == 1)
            {
                return last;
            }
            return new ControlValueStatus
            {
                Code = last.Code,
                Kind = last.Kind,
                Value = last.Value,
                ChoiceIndex = last.ChoiceIndex,
                ChoiceName = last.ChoiceName,
                Number = last.Number,
                Muted = last.Muted,
                HasValue = last.HasValue,
                // Union of origins, preserving first-seen order.
                Origins = list.SelectMany(x => x.Origins).Distinct(StringComparer.Ordinal).ToList()
            };
        }

        private async Task StateSenderCallback()
        {
            while (!cts.IsCancellationRequested)
            {
                try
                {
                    // The cancellation handle is in the array so disposal wakes the loop even when
                    // no state change comes.
                    WaitHandle.WaitAny(new WaitHandle[] { stateChanged, cts.Token.WaitHandle });
                    if (cts.IsCancellationRequested)
                    {
                        break;
                    }
                    // Reset comes before the send, so a change that arrives during the send sets
                    // the event again and causes another pass.
                    stateChanged.Reset();
                    await SendCurrentStateToConnectedClients();
                    // Waits Debounce (200 ms) after each send unless cancelled; changes made in
                    // that time go out together on the next pass.
                    cts.Token.WaitHandle.WaitOne(Debounce);
                }
                catch (Exception ex)
                {
                    // The error is logged and the loop goes on, so one failed pass does not stop
                    // later state sends.
                    log.LogError(ex, "Error sending state to Satellite Units: {Message}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Sends the current server state to every connected satellite unit, skipping the unit that last changed it.
        /// </summary>
        public async Task SendCurrentStateToConnectedClients()
        {
            if (registry.Count == 0)
            {
                return;
            }
            // The state is serialized once and the same JSON goes to every connection.
            var state = storageManager.CurrentServerState;
            var json = LinkedUnitWire.Serialize(state);
            foreach (var connection in registry.Connections)
            {
                // Skips the unit whose instance made the latest update, so its own change is not
                // echoed back; a null id means every unit gets the state.
                if (state.LastUpdateFromInstanceId != null && state.LastUpdateFromInstanceId == connection.InstanceId)
                {
                    continue;
                }
                try
                {
                    // Sends are awaited one after another; a failing connection is logged at debug
                    // level and the others still receive the state.
                    await hubContext.Clients.Client(connection.ConnectionId).SendAsync("CurrentServerState", json, cts.Token);
                }
                catch (Exception ex)
                {
                    log.LogDebug(ex, "Failed to send state to Satellite Unit {ApiId}: {Message}", connection.ApiId, ex.Message);
                }
            }
        }

        /// <summary>
        /// Asks the satellite unit under the given id to set the relay on a port of its own box.
        /// </summary>
        public async Task SendDigitalOutput(int satelliteUnitApiId, int port, bool on)
        {
            // When the unit is not connected, the request is dropped with only a debug log and the
            // caller is not told.
            var connection = registry.Get(satelliteUnitApiId);
            if (connection == null)
            {
                log.LogDebug("Satellite Unit {ApiId} is not connected: digital output {Port} not set", satelliteUnitApiId, port);
                return;
            }
            try
            {
                await hubContext.Clients.Client(connection.ConnectionId)
                    .SendAsync("DigitalOutput", LinkedUnitWire.Serialize(new LinkedUnitDigitalOutput { Port = port, On = on }), cts.Token);
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Failed to send digital output {Port} to Satellite Unit {ApiId}: {Message}", port, satelliteUnitApiId, ex.Message);
            }
        }

        /// <summary>
        /// Asks the satellite unit under the given id to show a panel on its own touch display.
        /// </summary>
        public async Task<bool> SendShowPanel(int satelliteUnitApiId, string panelCode, string pageId)
        {
            // Returns false when the unit is not connected or the send throws; true only after
            // SendAsync completes.
            var connection = registry.Get(satelliteUnitApiId);
            if (connection == null)
            {
                return false;
            }
            try
            {
                await hubContext.Clients.Client(connection.ConnectionId)
                    .SendAsync("ShowPanel", LinkedUnitWire.Serialize(new LinkedUnitShowPanel { Code = panelCode, PageId = pageId }), cts.Token);
                return true;
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Failed to ask Satellite Unit {ApiId} to show panel {PanelCode}: {Message}", satelliteUnitApiId, panelCode, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The payload is sent as given: a JSON string from LinkedUnitWire for most messages, or a
        /// string array for ContentChanged.
        /// </summary>
        private async Task SendToAll(string message, object payload)
        {
            if (registry.Count == 0)
            {
                return;
            }
            foreach (var connection in registry.Connections)
            {
                try
                {
                    // Connections are sent to one at a time, and a failure on one is logged
                    // without stopping the rest.
                    await hubContext.Clients.Client(connection.ConnectionId).SendAsync(message, payload, cts.Token);
                }
                catch (Exception ex)
                {
                    log.LogDebug(ex, "Failed to send {Message} to Satellite Unit {ApiId}: {Message2}", message, connection.ApiId, ex.Message);
                }
            }
        }

        public async ValueTask DisposeAsync()
        {
            // Cancellation comes first so the sender loop wakes and leaves and pending sends stop
            // before the subscriptions go.
            await cts.CancelAsync();
            stateSubscription?.Dispose();
            playbackSubscription?.Dispose();
            playbackFaderSubscription?.Dispose();
            musicModeSubscription?.Dispose();
            fixtureSubscription?.Dispose();
            controlValueSubscription?.Dispose();
            controlValueSetSubscription?.Dispose();
            contentSubscription?.Dispose();
            // stateSender is null when StartServer never ran. Awaiting it lets the loop finish,
            // and any exception from it is caught so disposal completes.
            if (stateSender != null)
            {
                try
                {
                    await stateSender;
                }
                catch
                {
                }
            }
        }
    }
}

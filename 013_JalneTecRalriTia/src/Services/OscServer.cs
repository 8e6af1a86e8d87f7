using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;
using SolmeTor.CoreOSC;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Receives OSC on one UDP duplex, hands each message to registered triggers and the built in
/// /jalnetec commands, and queues state feedback per sender for a background loop to flush. The
/// fields clients, masterData, the active sets and the routing configuration are guarded by
/// lockObject.
/// </summary>
public class OscServer : IDisposable
{
    private readonly ILogger log;

    public bool IsRunning { get; private set; }
    private Task receiveTask;
    /// <summary>If wanted the application can claim received OSC messages to be handled outside the normal trigger system. The input contains the Message, translate the message and contact the right services if possible. If a True is returned the message is not handled further, if a false is returned the normal handling continues</summary>
	public Func<IPEndPoint, OscMessage, bool> ClaimHandler { get; set; } = null;

    OscDuplex oscDuplex = null;

    private readonly object lockObject = new ();
    private readonly CancellationTokenSource shutdownCTS = new ();
    private readonly Dictionary<IPEndPoint, OscClient> clients = new ();
    /// <summary>
    /// Per address ownership. The first sender on an address owns it until it stays silent for
    /// longer than MasterTimeout. Messages from other senders on that address are dropped
    /// meanwhile. Keys ignore case, so /A and /a share one owner.
    /// </summary>
    private readonly Dictionary<string, OscAddressData> masterData = new (StringComparer.OrdinalIgnoreCase);
    private readonly Stopwatch masterDataPruned = Stopwatch.StartNew();
    /// <summary>
    /// Sender A sends at 0 ms and again at 900 ms, so it stays owner. B's message at 1500 ms is
    /// dropped, since A has been silent only 600 ms. B's message at 2000 ms takes over, since A has
    /// been silent 1100 ms.
    /// </summary>
    protected static TimeSpan MasterTimeout = TimeSpan.FromMilliseconds(1000);
    private static readonly TimeSpan EffectPollInterval = TimeSpan.FromMilliseconds(500);
    /// <summary>
    /// Always replaced as a whole and never changed in place. A reference taken under the lock can
    /// therefore be enumerated outside it. The same holds for activeEffectIds and
    /// activeEffectCodes.
    /// </summary>
    private HashSet<string> activeItems = new (StringComparer.Ordinal);
    private HashSet<int> activeEffectIds = new ();
    private HashSet<string> activeEffectCodes = new (StringComparer.Ordinal);
    private readonly Task stateSender;
    private readonly ManualResetEvent stateChanged = new (false);
    /// <summary>
    /// Static, so every server instance shares the same registrations. Keys are lower case to match
    /// the lower cased lookup in Receiver.
    /// </summary>
    private static readonly ConcurrentDictionary<string, List<(TriggerInstance instance, bool? forcedArgument, string startPayload, string stopPayload, bool valueMode)>> triggers = new ();
    private readonly PortOperationManager portOperationManager;
    private readonly IStorageManager storageManager;
    private readonly IIoManager ioManager;
    private readonly IFixtureManager fixtureManager;
    private readonly IServiceProvider serviceProvider;
    private IControlValueManager? controlValueManager;
    private bool anyOscClients = false;
    private bool anySourceStatusEnabled = false;
    private int? anySourceFeedbackPort = null;
    private readonly OscSubscriptionRegistry subscriptionRegistry;
    private readonly OscSenderFadeTimes senderFadeTimes = new ();
    private readonly OscSenderWakeGate wakeGate = new ();
    /// <summary>
    /// Read once here. Later licence changes don't alter which status the full set includes or
    /// whether effects are polled.
    /// </summary>
    private readonly bool hasLightingLicense;
    private Dictionary<string, (bool StatusEligible, int? FeedbackPort)> specificStatusClients = new (StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Stays at 24 hours until the first configuration load replaces it.
    /// </summary>
    private TimeSpan anySourceFeedbackTimeout = TimeSpan.FromHours(24);
    /// <summary>
    /// Staleness limit for senders which receive no status feedback. Eligible senders use
    /// anySourceFeedbackTimeout instead.
    /// </summary>
    private readonly TimeSpan ClientTimeout = TimeSpan.FromMinutes(5);
    public OscServer (
        ILogger<OscServer> logger, PortOperationManager portOperationManager, IStorageManager storageManager, IFixtureManager fixtureManager,
        IConfigManager configManager, IIoManager ioManager, IServiceProvider serviceProvider, OscSubscriptionRegistry subscriptionRegistry)
    {
        this.log = logger;
        this.portOperationManager = portOperationManager;
        this.storageManager = storageManager;
        this.fixtureManager = fixtureManager;
        this.ioManager = ioManager;
        this.serviceProvider = serviceProvider;
        this.subscriptionRegistry = subscriptionRegistry;
        this.hasLightingLicense = configManager.HasLightingLicense;

        if (configManager.HasLightingLicense)
        {
            // Without the licence nothing subscribes, so the dimmer, colour, status and item
            // addresses are never broadcast. Control values and direct replies still go out.
            this.storageManager.CurrentStateChanged
                .Select(async s =>
                {
                    // Nothing observes the task the async lambda returns. The broadcasts only
                    // queue data and catch their own exceptions, so nothing is sent or lost here.
                    await BroadcastToClients("/jalnetec/dimmer/master", (float)s.MasterDimmer);
                    await BroadcastToClients("/jalnetec/fixture/red", (float)s.FixtureControlRed);
                    await BroadcastToClients("/jalnetec/fixture/green", (float)s.FixtureControlGreen);
                    await BroadcastToClients("/jalnetec/fixture/blue", (float)s.FixtureControlBlue);
                })
                .Subscribe();

            this.portOperationManager.OperationStatus
                .Select(async s =>
                {
                    string stateText = string.Empty;
                    string cueCode = string.Empty;

                    if (configManager.HasLightingLicense)
                    {
                        stateText = GetStatusText(s);
                        cueCode = s.GetLastPlayingData(PlayingDataTypes.Cue)?.Code;
                    }

                    await BroadcastToClients("/jalnetec/status/text", stateText);
                    await BroadcastToClients("/jalnetec/status/cue", cueCode ?? string.Empty);
                    // Flags go out as int 1/0, while dimmer and colour values go out as float.
                    await BroadcastToClients("/jalnetec/status/playing", s.IsAnyPlaying == true ? 1 : 0);
                    await BroadcastToClients("/jalnetec/status/light", s.LightActive == true ? 1 : 0);
                    await BroadcastToClients("/jalnetec/status/sound", s.SoundActive == true ? 1 : 0);

                    await BroadcastItemStates(s);
                })
                .Subscribe();
        }
        // LongRunning keeps the blocking WaitAny off a pool thread. Unwrap makes stateSender
        // complete when the loop itself ends rather than at its first await.
        stateSender = Task.Factory.StartNew(StateSenderCallback, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
    }

    /// <summary>The human readable same as the top display - technically the same text and color when derived from HtmlStatusHelper</summary>
    internal static string? GetStatusText(OperationStatus s)
    {
        // When something is playing but no non fixture data exists, only fixture control is
        // active.
        var lastNonFixture = s.GetLastNonFixturePlayingData();
        switch (WebStatusModel.GetDisplayStatus(s))
        {
            case OperationStatuses.Playing:
                return lastNonFixture != null ? $"Playing '{lastNonFixture.Code}'" : "Fixture control";
            case OperationStatuses.Routing:
                return "Routing";
            case OperationStatuses.Recording:
                return "Recording";
            case OperationStatuses.RecorderActive:
                return "Recorder active";
            case OperationStatuses.Previewing:
                return "Previewing";
            case OperationStatuses.Stopped:
                return "Stopped";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Unlike SendAsync, this silently does nothing while no duplex exists, so state updates may
    /// call it at any time.
    /// </summary>
    public Task SendToClient(IPEndPoint ipEndPoint, string address, object value)
    {
        // The status delivery must not throw when you update state and the OSC server isn't actually running
        var duplex = oscDuplex;
        if (duplex == null)
            return Task.CompletedTask;
        return duplex.SendAsync(ipEndPoint, new OscMessage(address, value));
    }

    public Task SendAsync(IPEndPoint destination, string address, object[]? arguments)
    {
        var duplex = this.oscDuplex;
        if (duplex == null || IsRunning == false)
            throw new InvalidOperationException("The OSC listener is not running");

        return duplex.SendAsync(destination, new OscMessage(address, arguments ?? Array.Empty<object>()));
    }

    private Task BroadcastToClients(string address, float value)
    {
        // Skips the lock and the client loop entirely while nobody is connected.
        if (!this.anyOscClients)
            return Task.CompletedTask;

        return InternalBroadcastToClients(address, value);
    }

    /// <summary>Reports a Control Value change on its own /jalnetec/control/[code] address</summary>
    public Task BroadcastControlValue(string code, float value)
    {
        return BroadcastToClients($"/jalnetec/control/{code}", value);
    }

    /// <summary>The 1/0 state address of a Trigger target, like /jalnetec/cue/[code]</summary>
    internal static string GetItemAddress(string kind, string code) => $"/jalnetec/{kind}/{code}";

    /// <summary>Sends 1/0 state feedback for every item which started or stopped since the last update. Cue, preset, timeline and sound are read
    /// from the playing data, a preset being any active temporary preset, effects are polled since they aren't reported through the operation status</summary>
    private Task BroadcastItemStates(OperationStatus s)
    {
        // Only the reference is taken under the lock. The set is never mutated, so reading it
        // afterwards gives a consistent snapshot.
        HashSet<string> effectCodes;
        lock(lockObject)
            effectCodes = activeEffectCodes;

        var current = GetItemStateAddresses(s, effectCodes);

        HashSet<string> previous;
        lock(lockObject)
        {
            // Swapped under the lock so that each call computes its diff against the newest set,
            // not one another call has already replaced.
            previous = activeItems;
            activeItems = current;
        }

        List<Task> tasks = new ();
        // Only addresses that dropped out get a 0, while every current address is resent as 1.
        // With previous {cue/a, sound/b} and current {cue/a}, this sends sound/b 0 and cue/a 1.
        foreach(var address in previous)
            if (current.Contains(address) == false)
                tasks.Add(BroadcastToClients(address, 0));

        foreach(var address in current)
            tasks.Add(BroadcastToClients(address, 1));

        return Task.WhenAll(tasks);
    }

    /// <summary>The feedback addresses of every item which is active right now</summary>
    internal static HashSet<string> GetItemStateAddresses(OperationStatus s, IEnumerable<string> activeEffectCodes)
    {
        HashSet<string> addresses = new (StringComparer.Ordinal);
        // Entries without a code are skipped, and types other than cue, timeline and sound give no
        // address. Presets come from ActiveTempPresetCodes instead.
        foreach(var playing in s.Playing.Values)
        {
            if (string.IsNullOrEmpty(playing.Code))
                continue;

            string? kind = playing.Type switch
            {
                PlayingDataTypes.Cue => "cue",
                PlayingDataTypes.Timeline => "timeline",
                PlayingDataTypes.Sound => "sound",
                _ => null,
            };
            if (kind != null)
                addresses.Add(GetItemAddress(kind, playing.Code));
        }

        foreach(var code in s.ActiveTempPresetCodes)
            addresses.Add(GetItemAddress("preset", code));

        foreach(var code in activeEffectCodes)
            addresses.Add(GetItemAddress("effect", code));

        return addresses;
    }

    /// <summary>Effects are polled, they aren't reported through the push state so an effect which stops on its own end gets noticed here</summary>
    private async Task RefreshEffectStates()
    {
        // While no client is connected the poll stops. activeEffectIds then keeps its last value,
        // and the first poll after a client connects compares against that.
        if (!this.hasLightingLicense || !this.anyOscClients)
            return;

        var ids = this.fixtureManager.GetActiveEffectIds().ToHashSet();
        lock(lockObject)
        {
            // With an unchanged set the poll costs one id fetch and no storage query.
            if (ids.SetEquals(this.activeEffectIds) == true)
                return;
        }

        // Effects without a code can't be addressed, so they are left out. Ids missing from
        // ListEffects drop out too.
        var codes = (await storageManager.ListEffects()).Where(e => ids.Contains(e.EffectId) == true && string.IsNullOrEmpty(e.Code) == false).Select(e => e.Code!).ToHashSet(StringComparer.Ordinal);
        lock(lockObject)
        {
            this.activeEffectIds = ids;
            this.activeEffectCodes = codes;
        }

        await BroadcastItemStates(this.portOperationManager.OperationStatus.Value!);
    }

    /// <summary>Compiles the full set of status addresses and values a new matching client should know to build its UI. Kept independent of state
    /// so that it can be verified against the broadcast addresses</summary>
    internal static List<(string Address, object Value)> GetFullStatusSet(OperationStatus? status, IEnumerable<string> activeEffectCodes, CurrentServerState? state, IEnumerable<Models.ControlValueStatus> controlValues, double fadeMS)
    {
        // Active items are listed as 1 only. A client that has just connected has nothing to
        // clear, so inactive items are not listed. The fade time is always the last entry.
        List<(string, object)> result = new ();
        if (status != null)
        {
            result.Add(("/jalnetec/status/text", GetStatusText(status) ?? string.Empty));
            result.Add(("/jalnetec/status/cue", status.GetLastPlayingData(PlayingDataTypes.Cue)?.Code ?? string.Empty));
            result.Add(("/jalnetec/status/playing", status.IsAnyPlaying == true ? 1 : 0));
            result.Add(("/jalnetec/status/light", status.LightActive == true ? 1 : 0));
            result.Add(("/jalnetec/status/sound", status.SoundActive == true ? 1 : 0));

            foreach(var address in GetItemStateAddresses(status, activeEffectCodes))
                result.Add((address, 1));
        }

        if (state != null)
        {
            result.Add(("/jalnetec/dimmer/master", (float)state.MasterDimmer));
            result.Add(("/jalnetec/fixture/red", (float)state.FixtureControlRed));
            result.Add(("/jalnetec/fixture/green", (float)state.FixtureControlGreen));
            result.Add(("/jalnetec/fixture/blue", (float)state.FixtureControlBlue));
        }

        foreach(var control in controlValues)
        {
            if (control.HasValue == false)
                continue;

            string address = $"/jalnetec/control/{control.Code}";
            switch (control.Kind)
            {
                // LEVEL and TOGGLE report their value. SELECTOR reports the choice index and is
                // skipped without one. Other kinds report nothing.
                case "LEVEL":
                case "TOGGLE":
                    result.Add((address, (float)control.Value));
                    break;
                case "SELECTOR":
                    if (control.ChoiceIndex.HasValue == true)
                        result.Add((address, (float)control.ChoiceIndex.Value));
                    break;
            }
        }

        result.Add(("/jalnetec/fadetime", (float)fadeMS));
        return result;
    }

    /// <summary>Hello or status press requests, those get the full status from their own handling</summary>
    internal static bool IsStatusRequest(OscMessage message)
    {
        // A hello is a request with any argument. /jalnetec/status counts only as a press, so its
        // release with 0 doesn't resend the full set.
        if (string.Equals(message.Address, "/jalnetec/hello", StringComparison.OrdinalIgnoreCase) == true)
            return true;

        return string.Equals(message.Address, "/jalnetec/status", StringComparison.OrdinalIgnoreCase) == true && IsPress(message.Arguments);
    }

    /// <summary>Queues the full status of the server for one sender which receives status feedback</summary>
    private void SendFullStatusToSender(IPEndPoint endPoint)
    {
        // Only senders which receive status feedback get anything
        lock(lockObject)
        {
            // Checked early to avoid building the set for senders that get no feedback. It is
            // checked again below, since the client can be removed in between.
            if (this.clients.TryGetValue(endPoint, out var client) == false || client.StatusEligible == false)
                return;
        }

        IEnumerable<Models.ControlValueStatus> controlValues = Array.Empty<Models.ControlValueStatus>();
        try
        {
            // Resolved lazily with GetService. A missing registration or a failure leaves the list
            // empty, and the rest of the set is still sent.
            this.controlValueManager ??= this.serviceProvider.GetService<IControlValueManager>();
            if (this.controlValueManager != null)
                controlValues = this.controlValueManager.GetStatuses();
        }
        catch (Exception exc)
        {
            this.log.LogDebug(exc, "No Control Values for the OSC status set: {Message}", exc.Message);
        }

        // The sender's own fade time if it has sent one, otherwise the server wide default, the fade time is part of the full set because a
        // client which connects after the last fade time change would never see one otherwise
        double fadeMS = GetSenderFadeTime(endPoint)?.InternalValue ?? storageManager.DefaultFadeDurationMS;

        HashSet<string> effectCodes;
        lock(lockObject)
            effectCodes = activeEffectCodes;

        // Without the licence both are null, so only control values and the fade time are sent.
        var status = hasLightingLicense ? portOperationManager.OperationStatus.Value : null;
        var state = hasLightingLicense ? storageManager.CurrentStateChanged.Value : null;
        var statusSet = GetFullStatusSet(status, effectCodes, state, controlValues, fadeMS);

        lock(lockObject)
        {
            if (this.clients.TryGetValue(endPoint, out var client) == false)
                return;

            foreach(var value in statusSet)
            {
                // Addresses this sender currently owns are skipped, so its own control isn't
                // snapped back to the server's value.
                if (IsDrivenBy(value.Address, endPoint))
                    continue;

                // QueueData keeps one value per address. A broadcast of the same address before
                // the flush replaces this one.
                client.QueueData(value.Address, new object[] { value.Value });
            }
        }

        this.stateChanged.Set();
    }

    private Task BroadcastToClients(string address, int value)
    {
        if (!this.anyOscClients)
            return Task.CompletedTask;

        return InternalBroadcastToClients(address, value);
    }

    private Task BroadcastToClients(string address, string? value)
    {
        if (!this.anyOscClients)
            return Task.CompletedTask;

        return InternalBroadcastToClients(address, value);
    }

    /// <summary>True when the address is driven directly by a sender through Layer 1 (MASTER semantics), state feedback for it would snap that sender to an old value</summary>
    private bool IsDrivenBy(string address, IPEndPoint endPoint)
    {
        // The built in drive addresses run on MASTER ownership, but implicit 1/0 state must keep flowing to those senders
        // since it doesn't address anything
        if (GetBuiltInItem(address) != null)
            return false;

        // IsMaster also clears an owner whose time has run out.
        return this.masterData.TryGetValue(address, out var data) && data.IsMaster(endPoint);
    }

    /// <summary>Drops the addresses whose master has timed out, such an entry means the same as a missing one</summary>
    private void PruneMasterData()
    {
        // Runs at most once per MasterTimeout. Only the receive loop calls this, so the unlocked
        // stopwatch isn't shared.
        if (this.masterDataPruned.Elapsed < MasterTimeout)
            return;
        this.masterDataPruned.Restart();

        lock(lockObject)
        {
            // IsMaster(MasterEndPoint) is false when the owner is null or has just expired. ToList
            // lets entries be removed while iterating.
            foreach(var keyPair in this.masterData.Where(k => k.Value.IsMaster(k.Value.MasterEndPoint) == false).ToList())
                this.masterData.Remove(keyPair.Key);
        }
    }

    private Task InternalBroadcastToClients(string address, object value)
    {
        try
        {
            var staleEndPoints = new List<IPEndPoint>();
            lock(lockObject)
            {
                foreach(var keyPair in this.clients)
                {
                    // Stale clients are only collected here, because removing during the
                    // dictionary enumeration would throw.
                    if (IsSenderStale(keyPair.Key, keyPair.Value) == true)
                        staleEndPoints.Add(keyPair.Key);
                    else if (keyPair.Value.StatusEligible == true && IsDrivenBy(address, keyPair.Key) == false)
                    {
                        keyPair.Value.QueueData(address, new object[] { value });
                        // Set for each queued client, so the sender loop wakes as soon as there is
                        // anything to flush.
                        this.stateChanged.Set();
                    }
                }
            }

            if (staleEndPoints.Any())
            {
                lock(lockObject)
                {
                    foreach(var endPoint in staleEndPoints)
                    {
                        log.LogDebug("Removing OSC client {EndPoint}", endPoint);
                        clients.Remove(endPoint);
                    }
                }
            }

            // Recomputed after the removals, so broadcasts stop being queued once the last client
            // has gone stale.
            this.anyOscClients = clients.Any();
        }
        catch(Exception exc)
        {
            log.LogWarning(exc, "Failed to send to OSC client: {Message}", exc.Message);
        }

        // Always completes synchronously. The actual network send happens in StateSenderCallback.
        return Task.CompletedTask;
    }

    /// <summary>Once on startup, restores the persisted connected clients and reads the OSC client status configuration</summary>
    public async Task InitializeStatusRoutingAsync()
    {
        // A restart keeps the Layer 1 state feedback subscription of the connected clients
        var persisted = storageManager.LastPersistedConnectedOscClients;
        // Restored before the configuration is read, so that ApplyStatusConfig then recomputes
        // routing for the restored clients as well.
        if (persisted != null && persisted.Count > 0)
            RestoreConnectedClients(persisted);

        await RefreshClientConfigAsync();
    }

    /// <summary>Reloads the OSC client configuration from the database and recomputes the routing of
    /// all connected clients against the new configuration</summary>
    public async Task RefreshClientConfigAsync()
    {
        try
        {
            ApplyStatusConfig(await storageManager.ListOscClients());

            // The feedback gets eligible clients immediately without waiting for an operation status change
            this.portOperationManager.OperationStatus.OnNextCurrent();
            this.storageManager.CurrentStateChanged.OnNextCurrent();
        }
        catch (Exception exc)
        {
            log.LogWarning(exc, "Failed to refresh OSC client status config: {Message}", exc.Message);
        }
    }

    private void ApplyStatusConfig(IEnumerable<BusinessObject.OscClient> configuredClients)
    {
        // Built completely, then swapped in under the lock, so readers never see a half applied
        // configuration.
        var specific = new Dictionary<string, (bool StatusEligible, int? FeedbackPort)>(StringComparer.OrdinalIgnoreCase);
        bool anyAnySource = false;
        int? anySourcePort = null;
        TimeSpan anySourceTimeout = TimeSpan.FromHours(24);
        foreach(var client in configuredClients)
        {
            // When several enabled Any source entries exist, the last one in the list wins.
            if (client.AnySource == true)
            {
                // The enabled Any source entry drives the Layer 1 state feedback
                if (client.Enabled == true)
                {
                    // An enabled Any source entry sets the timeout even when it sends no status
                    // updates.
                    anySourceTimeout = HoursToTimeout(client.FeedbackTimeoutHours);
                    if (client.SendStatusUpdates == true)
                    {
                        anyAnySource = true;
                        anySourcePort = client.FeedbackPort;
                    }
                }
            }
            else if (string.IsNullOrWhiteSpace(client.SourceIp) == false)
            {
                // A disabled specific entry overrides any configured feedback so that one sender can be set to receive nothing
                specific[client.SourceIp] = (client.Enabled == true && client.SendStatusUpdates == true, client.FeedbackPort);
            }
        }

        lock(lockObject)
        {
            this.specificStatusClients = specific;
            this.anySourceStatusEnabled = anyAnySource;
            this.anySourceFeedbackPort = anySourcePort;
            this.anySourceFeedbackTimeout = anySourceTimeout;

            foreach(var client in this.clients.Values)
                RecomputeRouting(client);
        }
    }

    /// <summary>A non positive stored value means unlimited</summary>
    private static TimeSpan HoursToTimeout(int hours) => hours > 0 ? TimeSpan.FromHours(hours) : TimeSpan.MaxValue;

    /// <summary>Recomputes a connected client's status feedback routing from the current configuration. Must be called under lockObject</summary>
    private void RecomputeRouting(OscClient client)
    {
        // Precedence runs from a specific entry for this IP, to enabled Any source, to the
        // client's own subscription.
        string address = client.EndPoint.Address.ToString();
        bool statusEligible;
        int? port;
        if (this.specificStatusClients.TryGetValue(address, out var configured))
        {
            // A specific client entry wins even over Any source enabled for its IP
            statusEligible = configured.StatusEligible;
            port = configured.FeedbackPort;
        }
        else if (this.anySourceStatusEnabled == true)
        {
            statusEligible = true;
            port = this.anySourceFeedbackPort;
        }
        else
        {
            statusEligible = client.Subscribed;
            port = null;
        }

        client.StatusEligible = statusEligible;
        // The feedback port keeps the sender's IP. A sender on port 53000 with feedback port 9000
        // gets its replies on port 9000 of the same address.
        client.ReplyEndPoint = port.HasValue ? new IPEndPoint(client.EndPoint.Address, port.Value) : client.EndPoint;
    }

    /// <summary>Clients which have subscribed to status updates and aren't stale, used by the web UI client list</summary>
    public List<SubscribedSender> GetSubscribedSenders()
    {
        List<SubscribedSender> result = new ();
        lock(lockObject)
        {
            foreach(var keyPair in this.clients)
            {
                // Only senders that subscribed themselves are listed, even when configuration
                // makes others eligible.
                if (keyPair.Value.Subscribed == false || IsSenderStale(keyPair.Key, keyPair.Value) == true)
                    continue;

                result.Add(new SubscribedSender(keyPair.Value.Name, keyPair.Key.Address.ToString(), keyPair.Key.Port, keyPair.Value.LastMessage, keyPair.Value.StatusEligible));
            }
        }
        return result;
    }

    /// <summary>Clears every status subscription without disconnecting the clients. Returns the number of senders which were cleared</summary>
    public int ClearSubscribedSenders()
    {
        int cleared = 0;
        lock(lockObject)
        {
            foreach(var client in this.clients.Values)
            {
                if (client.Subscribed == false)
                    continue;

                // Routing is recomputed, so eligibility that comes from configuration stays in
                // place. Only the sender's own subscription is dropped.
                client.Subscribed = false;
                RecomputeRouting(client);
                cleared++;
            }
        }
        log.LogInformation("Cleared {Count} subscribed OSC sender(s)", cleared);
        return cleared;
    }

    private Milliseconds? GetSenderFadeTime(IPEndPoint endPoint)
    {
        return this.senderFadeTimes.Get(endPoint.Address, this.anySourceFeedbackTimeout);
    }

    private Task SendFadeTimeToSender(IPEndPoint endPoint)
    {
        double fadeMS = GetSenderFadeTime(endPoint)?.InternalValue ?? this.storageManager.DefaultFadeDurationMS;
        // Sent directly rather than queued, so the reply arrives without waiting for the next
        // flush. It goes out whether or not the sender is StatusEligible.
        return SendToClient(GetReplyEndPoint(endPoint), "/jalnetec/fadetime", (float)fadeMS);
    }

    /// <summary>True when the sender is routed through status feedback</summary>
    private bool ReceivesFeedback(IPEndPoint endPoint)
    {
        lock(lockObject)
        {
            return this.clients.TryGetValue(endPoint, out var client) && client.StatusEligible == true;
        }
    }

    /// <summary>Where feedback for a sender goes. Defaults to the endpoint the message was received on,
    /// unless the user has configured a specific client to use a feedback port or Any source enabled adds one</summary>
    private IPEndPoint GetReplyEndPoint(IPEndPoint endPoint)
    {
        lock(lockObject)
        {
            // Known clients always have a ReplyEndPoint from their constructor, so the fallback
            // applies only to senders not in the list.
            return this.clients.TryGetValue(endPoint, out var client) && client.ReplyEndPoint != null ? client.ReplyEndPoint : endPoint;
        }
    }

    /// <summary>The state feedback address of a trigger action, null when the action targets nothing which feedback can be about, like Off</summary>
    internal static (string Kind, string Code)? GetActionItem(TriggerActionBase action)
    {
        if (action == null || string.IsNullOrWhiteSpace(action.PlayCode))
            return null;

        string? kind = action.Type switch
        {
            TriggerActionTypes.Cue => "cue",
            TriggerActionTypes.Preset => "preset",
            TriggerActionTypes.Sound => "sound",
            TriggerActionTypes.Timeline => "timeline",
            _ => null,
        };
        return kind == null ? null : (kind, action.PlayCode);
    }

    /// <summary>Parses a built in trigger address into the item kind and code it would start, null for unknown addresses.
    /// An effect's code is the generator CodeName or `none`</summary>
    internal static (string Kind, string Code)? GetBuiltInItem(string address)
    {
        // Exactly three segments are required, so /jalnetec/cue/a/loop is not an item.
        // /jalnetec/Cue/abc gives ("cue", "abc"), with the kind lower cased and the code kept as
        // sent.
        string[] parts = address.Split("/", StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length != 3 || parts[0].Equals("jalnetec", StringComparison.OrdinalIgnoreCase) == false)
            return null;

        string id = parts[1].ToLower();
        if (id != "cue" && id != "preset" && id != "effect" && id != "timeline" && id != "sound")
            return null;

        // `none` stops the global effect and has no state of its own to report.
        if (id == "effect" && parts[2].Equals("none", StringComparison.OrdinalIgnoreCase) == true)
            return null;

        return (id, parts[2]);
    }

    /// <summary>True when an item is currently active. Effects aren't reported through the operation status and are checked apart</summary>
    internal static bool IsItemActive(OperationStatus s, string kind, string code)
    {
        // Effects always give false here, so the caller resolves them itself. Code comparison is
        // ordinal, so case must match exactly.
        PlayingDataTypes? type = kind switch { "cue" => PlayingDataTypes.Cue, "timeline" => PlayingDataTypes.Timeline, "sound" => PlayingDataTypes.Sound, _ => null };
        if (type.HasValue == true)
            return s.Playing.Values.Any(p => p.Type == type && string.Equals(p.Code, code, StringComparison.Ordinal) == true);

        return kind == "preset" && s.ActiveTempPresetCodes.Any(c => string.Equals(c, code, StringComparison.Ordinal) == true);
    }

    /// <summary>
    /// Builds the trigger display as replies back to the sender when a trigger's item is released.
    /// </summary>
    internal static List<(string Address, int State)> GetReleaseReplies(bool receivesFeedback, string address, object[] arguments, IEnumerable<(string Kind, string Code)> triggerItems, Func<string, string, bool> isActive)
    {
        List<(string, int)> result = new ();
        // Presses get no reply here. Their result reaches the sender through the normal state
        // broadcast.
        if (receivesFeedback == false || IsPress(arguments) == true)
            return result;

        // The trigger's own address and the item it starts, duplicates read just once
        List<(string Kind, string Code)> items = new ();
        var target = GetBuiltInItem(address);
        if (target != null)
            items.Add(target.Value);
        items.AddRange(triggerItems);

        HashSet<string> seen = new (StringComparer.Ordinal);
        foreach(var item in items)
        {
            string replyAddress = GetItemAddress(item.Kind, item.Code);
            // A press on /jalnetec/cue/a with a trigger that also starts cue a produces a single
            // cue/a reply.
            if (seen.Add(replyAddress) == false)
                continue;

            result.Add((replyAddress, isActive(item.Kind, item.Code) == true ? 1 : 0));
        }

        return result;
    }

    /// <summary>
    /// After a release the sender gets each item's actual state. Its button shows 1 again if the
    /// item is still running.
    /// </summary>
    private async Task ReplyToRelease(IPEndPoint endPoint, OscMessage message, IEnumerable<(string Kind, string Code)> triggerItems)
    {
        bool receivesFeedback = ReceivesFeedback(endPoint);
        if (receivesFeedback == false || IsPress(message.Arguments) == true)
            return;

        var status = portOperationManager.OperationStatus.Value!;
        bool effectActive = false;
        var target = GetBuiltInItem(message.Address);
        if (target != null && target.Value.Kind == "effect")
        {
            // Only a built in effect address needs this lookup, since GetActionItem never yields
            // an effect.
            var effect = await storageManager.GetEffectByCode(target.Value.Code);
            effectActive = effect != null && fixtureManager.IsEffectActive(effect.EffectId) == true;
        }

        var replies = GetReleaseReplies(receivesFeedback, message.Address, message.Arguments, triggerItems, (kind, code) => kind == "effect" ? effectActive : IsItemActive(status, kind, code));
        if (replies.Count == 0)
            return;

        var replyEndPoint = GetReplyEndPoint(endPoint);
        foreach(var reply in replies)
            await SendToClient(replyEndPoint, reply.Address, reply.State);
    }

    /// <summary>True when the message echoes DMX Core's own outgoing /jalnetec feedback, the feedback port of a peer unit instance was pointed at this port.
    /// Such messages looped back as new presses and toggled the local trigger state. Sticky per sender once seen</summary>
    private bool IsPeerFeedback(IPEndPoint endPoint, OscMessage message)
    {
        if (message.Address.StartsWith("/jalnetec/", StringComparison.OrdinalIgnoreCase) == false)
            return false;

        lock(lockObject)
        {
            if (this.clients.TryGetValue(endPoint, out var client) == false)
                return false;

            // Only the /jalnetec/status/[item] addresses mark a sender. Once marked, it stays
            // marked as long as its client entry exists.
            if (client.IsPeerUnit == false && IsStatusFeedback(message.Address) == true)
            {
                client.IsPeerUnit = true;
                this.log.LogWarning("OSC sender {EndPoint} sends DMX Core status feedback, so its /jalnetec messages are ignored. A feedback port must not point at another unit's OSC input", endPoint);
            }
            return client.IsPeerUnit;
        }
    }

    /// <summary>True for the /jalnetec/status/[item] addresses which this server sends as status feedback</summary>
    internal static bool IsStatusFeedback(string address)
    {
        string[] parts = address.Split("/", StringSplitOptions.RemoveEmptyEntries);
        return parts.Length == 3 && parts[0].Equals("jalnetec", StringComparison.OrdinalIgnoreCase) == true && parts[1].Equals("status", StringComparison.OrdinalIgnoreCase);
    }

    private void Subscribe(IPEndPoint endPoint, string? name)
    {
        lock(lockObject)
        {
            // The receive loop has already added the sender, so an unknown endpoint here means it
            // was removed in between.
            if (this.clients.TryGetValue(endPoint, out var client) == false)
                return;

            bool firstTime = client.Subscribed == false;
            if (string.IsNullOrWhiteSpace(name) == false && string.Equals(client.Name, name, StringComparison.Ordinal) == false)
            {
                client.Name = name;
                // A new name counts as a first subscription, so it is logged again.
                firstTime = true;
            }

            client.Subscribed = true;
            RecomputeRouting(client);
            if (firstTime == true)
                this.log.LogInformation("OSC client {Name}at {EndPoint} subscribed to status updates{Note}", client.Name != null ? $"'{client.Name}' " : string.Empty, endPoint, client.StatusEligible == true ? string.Empty : " (overridden by its configured OSC client)");
        }
    }

    private bool IsSenderStale(IPEndPoint endPoint, OscClient client)
    {
        // A sender which has a statically configured address stays around until that configuration is removed
        if (this.specificStatusClients.ContainsKey(endPoint.Address.ToString()))
            return false;

        // Eligible senders use the Any source timeout, which defaults to 24 hours. All others go
        // stale after 5 minutes of silence.
        return client.StatusEligible ? client.Age > this.anySourceFeedbackTimeout : client.Age > this.ClientTimeout;
    }

    /// <summary>Snapshot of the currently connected clients for persistence</summary>
    public List<BusinessObject.Storage.OscConnectedClient> GetConnectedForPersistence()
    {
        var result = new List<BusinessObject.Storage.OscConnectedClient>();
        lock(lockObject)
        {
            foreach(var keyPair in this.clients)
            {
                // A statically configured address is requested by the configuration rather than by its own sender
                if (keyPair.Value.Age > this.anySourceFeedbackTimeout || this.specificStatusClients.ContainsKey(keyPair.Key.Address.ToString()))
                    continue;

                result.Add(new BusinessObject.Storage.OscConnectedClient
                {
                    SourceIp = keyPair.Key.Address.ToString(),
                    SourcePort = keyPair.Key.Port,
                    LastSeenUtc = keyPair.Value.LastMessage.ToUniversalTime(),
                    Subscribed = keyPair.Value.Subscribed,
                    Name = keyPair.Value.Name,
                });
            }
        }
        return result;
    }

    /// <summary>Restores the connected state from a previously persisted snapshot so that the OSC receiver
    /// keeps working set across a restart. The Layer 1 state feedback subscription is restored too since the receiver goes down with the process</summary>
    public void RestoreConnectedClients(IEnumerable<BusinessObject.Storage.OscConnectedClient> persisted)
    {
        int restored = 0;
        lock(lockObject)
        {
            foreach(var record in persisted)
            {
                if (string.IsNullOrWhiteSpace(record.SourceIp) == true || IPAddress.TryParse(record.SourceIp, out var address) == false)
                    continue;
                var endPoint = new IPEndPoint(address, record.SourcePort);
                // A client already connected wins over its persisted record.
                if (this.clients.ContainsKey(endPoint) == true)
                    continue;

                // The persisted last seen time isn't read back, so a restored client's age starts
                // at the moment of restore.
                var client = new OscClient(endPoint)
                {
                    Subscribed = record.Subscribed,
                    Name = record.Name,
                };
                RecomputeRouting(client);
                this.clients[endPoint] = client;
                restored++;
            }
            // Only ever sets the flag. Clearing it happens on the next broadcast once clients go
            // stale.
            if (this.clients.Count > 0)
                this.anyOscClients = true;
        }
        log.LogInformation("Restored {Count} connected OSC client(s) from system state", restored);
    }

    private async Task StateSenderCallback()
    {
        while(shutdownCTS.IsCancellationRequested == false)
        {
            try
            {
                // Woken by a state change or the shutdown, otherwise the effect states are polled on the interval
                WaitHandle.WaitAny(new[] { this.stateChanged, this.shutdownCTS.Token.WaitHandle }, EffectPollInterval);
                if (this.shutdownCTS.IsCancellationRequested == true)
                    break;

                // Effect changes don't set the state by themselves, the poll runs either on the timeout or after any other status send
                await RefreshEffectStates();
                // WaitOne(0) only peeks. The event is manual reset, so peeking doesn't clear it.
                if (this.stateChanged.WaitOne(0) == false)
                    continue;

                // Reset before taking the snapshot, so a change that lands during the send
                // schedules another pass.
                this.stateChanged.Reset();

                List<OscClient> clients = new ();

                lock(lockObject)
                    clients.AddRange(this.clients.Values);

                foreach(var client in clients)
                    await client.SendData(this.oscDuplex);

                // A short pause so that a bulk data change gets batched
                this.shutdownCTS.Token.WaitHandle.WaitOne(500);
            }
            catch (Exception exc)
            {
                log.LogError(exc, "Error in StateSenderCallback: {Message}", exc.Message);
            }
        }
    }

    /// <summary>
    /// Returns false instead of throwing when the port is taken. The receive loop is started only
    /// after a successful bind.
    /// </summary>
    public bool Start(int port)
    {
        try
        {
            // Bind the UDP port so a conflict is reported to the caller rather than thrown
            this.oscDuplex = new OscDuplex(new IPEndPoint(IPAddress.Any, port), new IPEndPoint(IPAddress.Any, 0));
        }
        catch (SocketException exc)
        {
            log.LogWarning(exc, "Failed to bind OSC UDP listener on port {Port}: {Message}", port, exc.Message);
            this.oscDuplex = null;
            this.IsRunning = false;
            return false;
        }

        // Windows specific: disable new UDP error behavior: https://learn.microsoft.com/en-us/windows/win32/winsock/winsock-ioctls#sio_udp_connreset
        try
        {
            // Reaches a non public field of OscDuplex through reflection. Any failure, a missing
            // field or an unsupported IOControl included, is ignored and the listener still
            // starts.
            UdpClient udpClient = (UdpClient)typeof(OscDuplex).GetField("UdpClient", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(this.oscDuplex);
            const int SIO_UDP_CONNRESET = -1744830452; // 0x9800000C;
            const uint IOC_IN = 0x80000000;
            const uint IOC_VENDOR = 0x18000000;
            uint SIO_UDP_CONNRESET_uint = unchecked((uint)SIO_UDP_CONNRESET);
            uint dwIoControlCode = SIO_UDP_CONNRESET_uint | IOC_IN | IOC_VENDOR | 12;
            udpClient.Client.IOControl((int)dwIoControlCode, new byte[] { Convert.ToByte(false) }, null);
        }
        catch { }

        this.receiveTask = Task.Factory.StartNew(Receiver, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
        this.IsRunning = true;
        return true;
    }

    public void Dispose()
    {
        // Cancelled before disposing the duplex, so both loops see the cancellation at their next
        // check and leave instead of running again.
        this.shutdownCTS.Cancel();

        this.oscDuplex?.Dispose();
        this.receiveTask?.Wait();
        this.receiveTask?.Dispose();

        // The sender loop wakes through the token's wait handle, so this wait ends within one
        // cycle.
        this.stateSender?.Wait();
        this.stateSender?.Dispose();
    }

    public static void ClearTriggers()
    {
        triggers.Clear();
    }

    /// <summary>Handles OSC /[payload] addresses which are mapped from the Trigger class
    /// anything which applies to /[payload] must be mapped like below where "startPayload" could be
    /// /some/address 1
    /// "stopPayload" 
    /// /some/address 0
    /// "ForceStartArgument" set to true will be send with the above example regardless of the actual parameter given 
    /// <example>
    /// trigger.StartTrigger = addressValue;
    /// AddTrigger(eventTrigger.StartTrigger, triggerInstance, startPayload, stopPayload);
    /// </example>
    /// </summary>
    public static void AddTrigger(string address, string startPayload, string stopPayload, TriggerInstance inputTrigger)
    {
        // Whitespace is rejected like null.
        if (string.IsNullOrWhiteSpace(address))
            throw new ArgumentNullException();

        if (!address.StartsWith('/'))
            throw new ArgumentException("Must start with `/`");

        // /jalnetec/cue/[payload] {code}
        if (address.Contains("[payload]", StringComparison.OrdinalIgnoreCase))
        {
            if (!string.IsNullOrWhiteSpace(startPayload))
            {
                InternalAddPattern(address.Replace("[payload]", startPayload), inputTrigger, true, null, null);
            }

            if (!string.IsNullOrWhiteSpace(stopPayload))
            {
                InternalAddPattern(address.Replace("[payload]", stopPayload), inputTrigger, false, null, null);
            }
        }
        else
        {
            // Without the placeholder, both payloads are kept and matched later against the
            // message's argument text.
            InternalAddPattern(address, inputTrigger, null, startPayload, stopPayload);
        }
    }

    /// <summary>Registers an address which acts as a Value trigger rather than a button, the last float argument is injected
    /// as received value on the Value triggers of that instance. Used for OSC control data</summary>
    public static void AddValueTrigger(string address, TriggerInstance inputTrigger)
    {
        if (string.IsNullOrWhiteSpace(address))
            throw new ArgumentNullException(nameof(address));

        if (!address.StartsWith('/'))
            throw new ArgumentException("Must start with `/`");

        InternalAddPattern(address, inputTrigger, null, null, null, true);
    }

    private static void InternalAddPattern(string pattern, TriggerInstance inputTrigger, bool? forcedArgument, string? startPayload, string? stopPayload, bool valueMode = false)
    {
        // Keys are lower cased, so registrations differing only in case share one list.
        if (!triggers.TryGetValue(pattern.ToLower(), out var values))
        {
            values = new List<(TriggerInstance instance, bool? forcedArgument, string startPayload, string stopPayload, bool valueMode)>();
            triggers.TryAdd(pattern.ToLower(), values);
        }

        // Nothing removes duplicates. An instance registered twice on one address fires twice per
        // message.
        values.Add((inputTrigger, forcedArgument, startPayload, stopPayload, valueMode));
    }

    private string? GetPart(string[] parts, int index)
    {
        if (parts.Length > index)
            return parts[index].ToLower();
        return null;
    }

    /// <summary>First numeric or numeric carrying string argument, used for game controller axes which arrive as float where buttons arrive as 1/0</summary>
    internal static float? GetNumber(object? input)
    {
        // Long and double are narrowed to float, and bool maps to 1/0. Strings parse with the
        // invariant culture, so "0.5" works and "0,5" gives null. Any other type gives null.
        switch (input)
        {
            case float value:
                return value;
            case int value:
                return value;
            case double value:
                return (float)value;
            case long value:
                return value;
            case bool value:
                return value ? 1f : 0f;
            case string text:
                return float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var parsed) ? parsed : null;
        }
        return null;
    }

    internal static float? GetNumber(object[]? arguments)
    {
        if (arguments == null || arguments.Length == 0)
            return null;
        // Only the first argument counts, so /x 0 1 reads as 0.
        return GetNumber(arguments[0]);
    }

    /// <summary>True when the message is a press rather than a release or a state feedback message.
    /// Messages with no state value are presses since a client which sends those means I hit something</summary>
    internal static bool IsPress(object[]? arguments)
    {
        if (arguments == null || arguments.Length == 0)
            return true;

        // A bool argument is the press state itself.
        if (arguments[0] is bool boolValue)
            return boolValue;

        // Game controller axes report the value continuously, a zero is the release and anything else is another report while the control is held
        var number = GetNumber(arguments[0]);
        // Examples: 0 or "0" is a release, 0.3 is a press, and a text such as "abc" is also a
        // press.
        return number == null || number.Value != 0;
    }

    private async Task Receiver()
    {
        while(shutdownCTS.IsCancellationRequested == false)
        {
            try
            {
                var (result, endPoint) = await oscDuplex.ReceiveMessageExAsync();
                bool logMessage = true;
                // Pings are kept out of the debug log, the trigger debug report and address
                // ownership.
                if (result.Address == "/ping")
                    logMessage = false;

                lock(lockObject)
                {
                    // Any message, a ping included, turns an unknown endpoint into a client.
                    if (this.clients.TryGetValue(endPoint, out var client) == false)
                    {
                        client = new OscClient(endPoint);
                        RecomputeRouting(client);
                        this.clients.Add(endPoint, client);
                        this.anyOscClients = true;
                        this.log.LogInformation("Adding OSC client at {EndPoint}", endPoint);

                        // The OSC connection itself counts as state activity so that status overviews
                        // and log monitors refresh right when a client shows up rather than on the first state change
                        this.portOperationManager.OperationStatus.OnNextCurrent();
                        this.storageManager.CurrentStateChanged.OnNextCurrent();
                    }
                    client.Touch();
                }

                // A new or silent sender gets the full status, unless the message itself asks for it and is answered below
                if (this.wakeGate.MessageArrived(endPoint.Address) == true && IsStatusRequest(result) == false)
                    this.SendFullStatusToSender(endPoint);

                // HTTPless layer 1 support.
                // /ping keepalives are left out of the master ownership
                if (result.Address != "/ping")
                {
                    // Ownership is decided before the peer filter, the claim handler and the
                    // triggers. A non owner's message is dropped before anything reacts to it.
                    PruneMasterData();

                    OscAddressData data;
                    lock(lockObject)
                    {
                        if (masterData.TryGetValue(result.Address, out data) == false)
                        {
                            data = new OscAddressData();
                            masterData.Add(result.Address, data);
                        }
                    }

                    // An owner that has been silent past MasterTimeout loses the address, and the
                    // current sender takes it over.
                    if (data.BecameMaster.IsRunning == true && data.BecameMaster.Elapsed > MasterTimeout)
                    {
                        data.BecameMaster.Stop();
                        data.MasterEndPoint = null;
                    }

                    if (data.MasterEndPoint == null)
                        data.MasterEndPoint ??= endPoint;

                    if (data.MasterEndPoint.Equals(endPoint) == false)
                    {
                        log.LogDebug("We have a different master {MasterEndPoint} than what we received from {ReceivedEndPoint}", data.MasterEndPoint, endPoint);
                        // Drops the whole message, including the trigger debug report and any
                        // reply.
                        continue;
                    }
                    else
                    {
                        // Restarted on every message, so ownership lasts as long as the owner
                        // keeps sending within MasterTimeout.
                        data.BecameMaster.Restart();
                    }
                }

                if (logMessage)
                    this.log.LogDebug("OSC message {OscAddress} args: {@OscArgs} from {EndPoint}", result.Address, result.Arguments, endPoint);

                // DMX Core's own feedback bouncing through a port pointed back at our input, drop it before anything can react to it
                if (IsPeerFeedback(endPoint, result) == true)
                    continue;

                // Early exit, claim handled and no more handling for it
                try
                {
                    // A handler that throws is logged, and the message continues through normal
                    // handling.
                    if (ClaimHandler?.Invoke(endPoint, result) ?? false)
                        continue;
                }
                catch (Exception exc)
                {
                    log.LogWarning(exc, "OSC ClaimHandler threw for {Address} from {EndPoint}: {Message}", result.Address, endPoint, exc.Message);
                }

                // A true result means the registry consumed the message, so triggers and built in
                // commands don't see it.
                if (this.subscriptionRegistry.Dispatch(endPoint, result))
                    continue;

                // A numeric argument for Value triggers, arrives as float with TouchOSC and Wings Plus but other apps send ints or strings
                float? argument = null;
                string? argumentText = null;
                // Only single argument messages produce an argument. With none or several, both
                // argument and argumentText stay null. Double and long aren't read here, unlike in
                // GetNumber.
                if (result.Arguments != null && result.Arguments.Length == 1 && result.Arguments[0] is float floatArg)
                    argument = floatArg;
                else if (result.Arguments != null && result.Arguments.Length == 1 && result.Arguments[0] is int intArg)
                    argument = intArg;
                else if (result.Arguments != null && result.Arguments.Length == 1 && result.Arguments[0] is string textArg)
                {
                    argumentText = textArg;
                    if (float.TryParse(textArg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var parsed))
                        argument = parsed;
                }

                // Numbers are formatted with the invariant culture. A float 1.0 becomes "1" and
                // 0.5 becomes "0.5", which is the text the payloads are compared against.
                argumentText ??= argument?.ToString(System.Globalization.CultureInfo.InvariantCulture);

                // What the accepted triggers start, collected while handling so that a release can be reported back to the sender
                List<(string Kind, string Code)> triggerItems = new ();

                if (triggers.TryGetValue(result.Address.ToLower(), out var mostValues))
				{
                    foreach(var (instance, forcedArgument, startPayload, stopPayload, valueMode) in mostValues)
					{
						bool argumentTriggered = false;

                        // Only plain button triggers report their item for the release reply.
                        // Forced and value mode entries don't.
                        if (valueMode == false && forcedArgument.HasValue == false)
                        {
                            var activeItem = instance.ActiveItem;
                            if (activeItem.HasValue == true)
                                triggerItems.Add(activeItem.Value);
                        }

                        if (valueMode == true)
						{
                            // Value mode delivers the argument as received value without any payload or forced argument handling
                            if (string.IsNullOrWhiteSpace(argumentText) == false)
                            {
                                // Without argument text nothing fires, and the instance then only
                                // gets the false injection below.
                                await instance.Action(instance.Id, argumentText);
                                instance.InjectReceivedData.OnNext((true, argument));
                                argumentTriggered = true;
                            }
                        }
						else if (forcedArgument.HasValue)
						{
							await instance.Action(instance.Id, forcedArgument.Value);
							instance.InjectReceivedData.OnNext((forcedArgument.Value, argument));
							argumentTriggered = true;
						}
						else if (string.IsNullOrEmpty(startPayload) == true && string.IsNullOrEmpty(stopPayload) == true)
						{
							// No payload defined so the argument itself decides, TouchOSC sends 1 on press and 0 on release
							bool isTriggered = argument.GetValueOrDefault(1) == 1;
							// Only exactly 1 starts. No argument defaults to 1 and starts, while
							// 0, 0.5 or 2 all stop.
							await instance.Action(instance.Id, isTriggered);
							instance.InjectReceivedData.OnNext((isTriggered, argument));
							argumentTriggered = true;
						}
						else
						{
							// The comparison is ordinal and case sensitive. When start and stop
							// payloads are equal, both fire, start first.
							if (string.IsNullOrEmpty(startPayload) == false && string.Equals(startPayload, argumentText) == true)
							{
								await instance.Action(instance.Id, true);
								instance.InjectReceivedData.OnNext((true, argument));
								argumentTriggered = true;
							}

							if (string.IsNullOrEmpty(stopPayload) == false && string.Equals(stopPayload, argumentText) == true)
							{
								await instance.Action(instance.Id, false);
								instance.InjectReceivedData.OnNext((false, argument));
								argumentTriggered = true;
							}
						}

						// Unmatched messages still inject false with the argument, so the instance
						// sees every value received.
						if (argumentTriggered == false)
                            instance.InjectReceivedData.OnNext((false, argument));

                    }
				}

                if (logMessage)
                    this.storageManager.ReportInputTriggerDebugData(TriggerTypes.OSC, result);

                // Trigger releases are reported back to the sender when its channel is open, done after the actions are invoked so that non blocking
                // actions aren't delayed while the statuses settle
                await ReplyToRelease(endPoint, result, triggerItems);

                // Layer 1 wants /jalnetec/dimmer/master 0.4
                string[] parts = result.Address.Split("/", StringSplitOptions.RemoveEmptyEntries);
                // A bare /jalnetec or a one segment address ends here.
                if (parts.Length < 2)
                    continue;

                if (!parts[0].Equals("jalnetec", StringComparison.OrdinalIgnoreCase))
                    continue;

                // Taken from the first argument through GetNumber, which accepts more types than
                // the trigger argument above.
                bool press = IsPress(result.Arguments);
                var number = GetNumber(result.Arguments);
                switch (parts[1].ToLower()) 
                {
                    case "status":
                    {
                        // Sender asks for status feedback and the full status, answered to the sender's feedback destination
                        if (press == true)
                        {
                            Subscribe(endPoint, null);
                            this.SendFullStatusToSender(endPoint);
                        }
                        break;
                    }
                    case "hello":
                    {
                        // The sender's name and that it wants state feedback, the full status is sent right away
                        Subscribe(endPoint, result.Arguments?.FirstOrDefault() as string);
                        this.SendFullStatusToSender(endPoint);
                        break;
                    }
                    case "fadetime":
                    {
                        // Sets the fade time for this sender only, kept per IP, 0 returns to the system wide default
                        if (number == null)
                            break;

                        // Set returns null when the sender returns to the default, which the log
                        // shows as "default".
                        var fadeMS = this.senderFadeTimes.Set(endPoint.Address, number.Value);
                        this.log.LogDebug("OSC sender {Address} fade time {FadeTime}", endPoint.Address, fadeMS?.ToString() ?? "default");

                        // Immediately reporting the new effective value back so that the sender can detect it was set
                        await SendFadeTimeToSender(endPoint);
                        break;
                    }
                    case "blink":
                    {
                        // Layer 1 identification, blinks the unit
                        if (number == null)
                            break;
                        // Any non zero value starts blinking, and 0 stops it.
                        this.ioManager.SetBlink(number.Value != 0);
                        break;
                    }
                    case "effect":
                    {
                        // Global fixture effect by code or `none`, on a press only
                        if (press == false)
                            break;

                        // The code keeps the case it was sent with, while `none` matches in any
                        // case.
                        string? effectCode = parts.Length > 2 ? parts[2] : null;
                        if (string.Equals(effectCode, "none", StringComparison.OrdinalIgnoreCase) == true)
                        {
                            await this.storageManager.SetGlobalEffect(null);
                            break;
                        }

                        if (string.IsNullOrEmpty(effectCode) == true)
                            break;

                        var effect = await this.storageManager.GetEffectByCode(effectCode);
                        if (effect != null)
                            await this.storageManager.SetGlobalEffect(effect.EffectId);
                        else
                            log.LogWarning("OSC effect '{EffectCode}' not found", effectCode);
                        break;
                    }
                    case "dimmer":
                    {
                        // Layer 1 accepts dimmers with float 0-1
                        if (parts.Length < 3)
                            break;
                        string? command = GetPart(parts, 2);
                        switch(command)
                        {
                            case "master":
                                // Only the exact three segment form with a number sets the level.
                                // The value isn't clamped here.
                                if (parts.Length == 3 && number != null)
                                {
                                    storageManager.MasterDimmer = number.Value;
                                }
                                break;
                            case "zone":
                                if (parts.Length == 4 && number != null)
                                {
                                    // GetPart lower cases, so the zone code arrives in lower case.
                                    var zone = storageManager.GetZoneFromCode(GetPart(parts, 3)!);
                                    if (zone == null)
                                        break;
                                    storageManager.SetZoneDimmer(zone.ZoneId, number.Value);
                                }
                                break;
                        }

                        if (command != "master")
                            break;

                        // Fading the master dimmer /jalnetec/dimmer/master/fadeto [value 0-1] [duration in ms]
                        if (parts.Length != 4 || result.Arguments.Length != 2 || GetPart(parts, 3) != "fadeto")
                            break;

                        var target = GetNumber(result.Arguments[0]);
                        var fadeMS = GetNumber(result.Arguments[1]);
                        if (target == null || fadeMS == null)
                            break;

                        await storageManager.FadeMasterDimmer(new Milliseconds(fadeMS.Value), target.Value);
                        break;
                    }
                    case "control":
                    {
                        // Control Value by code: /up, /down, /step [amount], /toggle or an absolute value
                        if (parts.Length < 3)
                            break;
                        if (this.controlValueManager == null)
                            this.controlValueManager = this.serviceProvider.GetRequiredService<IControlValueManager>();
                        // The action is lower cased, while the code in parts[2] keeps its case.
                        string? action = GetPart(parts, 3);
                        if (action == "up" || action == "down")
                        {
                            if (press == false)
                                break;
                            await this.controlValueManager.Nudge(parts[2], action == "up", "OSC");
                        }
                        else if (action == "step")
                        {
                            // Relative nudge by an exact amount controlled by the sender
                            if (number == null || number.Value == 0)
                                break;
                            // A zero amount is ignored. Any other amount is passed on, always with
                            // direction up.
                            await this.controlValueManager.Nudge(parts[2], true, "OSC", number.Value);
                        }
                        else if (action == "toggle")
                        {
                            if (press == false)
                                break;
                            await this.controlValueManager.Toggle(parts[2], "OSC");
                        }
                        else
                        {
                            // Absolute set by number, LEVEL ranges take a float e.g. 67.5 while other kinds take an integer choice index
                            if (parts.Length != 3 || number == null)
                                break;
                            // /jalnetec/control/volume 67.5 sets 67.5. A fourth segment not listed
                            // above matches nothing and is ignored.
                            await this.controlValueManager.SetValue(parts[2], number.Value, "OSC");
                        }
                        break;
                    }
                    case "preset":
                    {
                        // Preset code control e.g. /jalnetec/preset/[code], or /jalnetec/preset/[code]/fade [duration in ms]
                        if (parts.Length < 3)
                            break;
                        string code = parts[2];
                        string? action = GetPart(parts, 3);
                        // A release without an action is ignored. The fade form runs whatever the
                        // press state.
                        if (action == null && press == true)
                        {
                            var preset = await storageManager.GetPresetByCode(code);
                            if (preset == null)
                                break;
                            await storageManager.FadeToPreset(preset.PresetId, this.GetSenderFadeTime(endPoint));
                        }
                        else if (action == "fade" && number != null)
                        {
                            var preset = await storageManager.GetPresetByCode(code);
                            if (preset == null)
                                break;
                            // /jalnetec/preset/warm/fade 1500 fades over 1500 ms. Negative
                            // durations become 0.
                            await storageManager.FadeToPreset(preset.PresetId, Milliseconds.FromMS(Math.Max(0, number.Value)));
                        }
                        break;
                    }
                    case "cue":
                    {
                        // Cue code control e.g. /jalnetec/cue/[code], or /jalnetec/cue/[code]/loop [integer loop count]
                        if (parts.Length < 3)
                            break;
                        string code = parts[2];
                        string? action = GetPart(parts, 3);
                        if (action == null && press == true)
                        {
                            var cue = await storageManager.GetCueByCode(code);
                            if (cue == null)
                                break;
                            await storageManager.PlayCue(cue.CueId);
                        }
                        else if (action == "loop" && number != null)
                        {
                            var cue = await storageManager.GetCueByCode(code);
                            if (cue == null)
                                break;
                            // The loop count is truncated, so 2.7 plays 2 loops.
                            await storageManager.PlayCue(cue.CueId, (int)number.Value);
                        }
                        break;
                    }
                    case "timeline":
                    {
                        // Timeline code control e.g. /jalnetec/timeline/[code]
                        if (parts.Length != 3 || press != true)
                            break;
                        var timeline = await storageManager.GetTimelineByCode(parts[2]);
                        if (timeline == null)
                            break;
                        await storageManager.PlayTimeline(timeline.TimelineId);
                        break;
                    }
                    case "sound":
                    {
                        // Sound code control e.g. /jalnetec/sound/[code]
                        if (parts.Length != 3 || press != true)
                            break;
                        var sound = await storageManager.GetSoundByCode(parts[2]);
                        if (sound == null)
                            break;
                        await storageManager.PlaySound(sound.SoundId);
                        break;
                    }
                    case "cuecontrol":
                    {
                        // Stop whatever is playing through the Cue player
                        if (parts.Length < 3 || press != true || GetPart(parts, 2) != "stop")
                            break;
                        await storageManager.StopFilePlayback(false);
                        break;
                    }
                    case "config":
                    {
                        // Configuration setting e.g. /jalnetec/config/fadeduration [value in ms]
                        if (parts.Length < 3 || number == null || GetPart(parts, 2) != "fadeduration")
                            break;
                        // Truncated to whole milliseconds, so 1500.9 becomes 1500.
                        storageManager.DefaultFadeDurationMS = (int)number.Value;
                        break;
                    }
                    case "fixture":
                    {
                        if (parts.Length < 3)
                            break;

                        // Three segment forms such as /jalnetec/fixture/red 0.5 set the global
                        // colour. Four segment forms continue below.
                        if (number != null)
                        {
                            string? command = GetPart(parts, 2);
                            switch(command)
                            {
                                case "red":
                                    storageManager.FixtureControlRed = number.Value;
                                    break;
                                case "green":
                                    storageManager.FixtureControlGreen = number.Value;
                                    break;
                                case "blue":
                                    storageManager.FixtureControlBlue = number.Value;
                                    break;
                            }
                        }

                        if (parts.Length < 4)
                            break;

                        if (number == null)
                            break;


                        // GetPart lower cases, so the fixture code arrives in lower case.
                        var fixture = storageManager.GetFixtureInstanceFromCode(GetPart(parts, 2)!);

                        if (fixture == null)
                            break;

                        var data = fixtureManager.GetFixtureControlData(fixture.FixtureInstanceId);

                        // Without a modifier, no per fixture value can be applied.
                        if (data.Modifier == null)
                            break;

                        switch(GetPart(parts, 3))
                        {
                            case "dimmer":
                                data.Modifier.Intensity = (double)number!.Value;
                                break;
                            case "red":
                                data.Modifier.Red = (double)number!.Value;
                                break;
                            case "green":
                                data.Modifier.Green = (double)number!.Value;
                                break;
                            case "blue":
                                data.Modifier.Blue = (double)number!.Value;
                                break;
                            case "white":
                                data.Modifier.White = (double)number!.Value;
                                break;
                        }
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                // Throwing an exception that caused the cancellation is also ok
                if (exc is not OperationCanceledException)
                    log.LogWarning(exc, "Error in OSC receiver: {Message}", exc.Message);
            }
        }
    }

    /// <summary>
    /// Produces "/a/b = 1,0.5" for a message with two arguments and just "/a/b = " for none. Any
    /// other object gives null.
    /// </summary>
    public static string? GetStateText(object data)
    {
        if (data is OscMessage message)
        {
            var text = string.Empty;
            if (message.Arguments != null)
                text = string.Join(",", message.Arguments);
            return $"{message.Address} = {text}";
        }
        return null;
    }

    /// <summary>
    /// One per sender endpoint. The send queue has its own lock, while the other properties are
    /// guarded by the server's lockObject.
    /// </summary>
    public class OscClient
    {
        public DateTime LastMessage { get; set; }
        public IPEndPoint EndPoint { get; }
        /// <summary>Where this sender's state feedback goes, either its own endpoint or a configured feedback port on the same address</summary>
        public IPEndPoint ReplyEndPoint { get; set; }
        /// <summary>True when the sender receives /jalnetec state feedback, either by sending /jalnetec/hello or /jalnetec/status
        /// or by a matching client entry in the database</summary>
        public bool StatusEligible { get; set; }
        /// <summary>True when the client has sent /jalnetec/hello or /jalnetec/status which enables status updates for it</summary>
        public bool Subscribed { get; set; }
        /// <summary>Display name the client reported in its hello, if any</summary>
        public string Name { get; set; }
        /// <summary>True when the sender echoes DMX Core's own /jalnetec status feedback, every /jalnetec message from it is ignored. Sticky once seen since
        /// the processing already reacted to the first looped packets</summary>
        public bool IsPeerUnit { get; set; }
        /// <summary>
        /// Guards only sendQueue, so queueing never waits on the server lock.
        /// </summary>
        private readonly object lockObject = new ();
        public OscClient(IPEndPoint endPoint) 
        {
            // Local time. Persistence converts it to UTC.
            LastMessage = DateTime.Now;
            EndPoint = endPoint;
            ReplyEndPoint = endPoint;
        }
        public void Touch()
        {
            LastMessage = DateTime.Now;
        }

        public TimeSpan Age => DateTime.Now - LastMessage;

        public void QueueData(string address, object[] data)
        {
            lock(lockObject)
            {
                // Latest value per address wins. Three dimmer changes before one flush send only
                // the last.
                sendQueue[address] = data;
            }
        }

        private readonly Dictionary<string, object[]> sendQueue = new ();

        public async Task SendData(OscDuplex client)
        {
            // Must have a list here or the lock won't compile
            List<(string, object[])> sending = new ();
            lock(lockObject)
            {
                // Copied and cleared under the lock, then sent outside it. QueueData is never
                // blocked by the network, and data queued meanwhile goes into the next batch.
                foreach(var keyPair in sendQueue)
                {
                    sending.Add((keyPair.Key, keyPair.Value));
                }
                this.sendQueue.Clear();
            }

            foreach(var item in sending)
            {
                // ReplyEndPoint is read at send time, so a routing change applies to data already
                // queued.
                await client.SendAsync(ReplyEndPoint, new OscMessage(item.Item1, item.Item2));
            }
        }
    }

    /// <summary>
    /// Owner of one OSC address. A stopped stopwatch means no owner yet or an owner that has
    /// expired.
    /// </summary>
    public class OscAddressData
    {
        public Stopwatch BecameMaster { get; set; } = new ();
        public IPEndPoint MasterEndPoint { get; set; }

        public bool IsMaster(IPEndPoint endPoint)
        {
			// The expiry check also clears the owner, so a check that fails alters the state.
			if (this.BecameMaster.IsRunning && this.BecameMaster.Elapsed > OscServer.MasterTimeout)
			{
				this.BecameMaster.Stop();
				this.MasterEndPoint = null;
			}
			return this.MasterEndPoint != null && this.MasterEndPoint.Equals(endPoint);
        }
    }

    /// <summary>A display snapshot of an OSC sender which has subscribed to status updates, used by the web UI client list</summary>
    public record SubscribedSender(string? Name, string SourceIp, int SourcePort, DateTime LastSeen, bool Receiving);
}

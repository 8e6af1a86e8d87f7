/*
 * Sets up JWT bearer validation and a SignalR hub through which web clients drive lighting
 * controls and subscribe to live data. The options class decodes a signing key from the current
 * host configuration. It also hooks message receipt so that a JWT can come from the query string
 * on SignalR and VNC paths, or be skipped when the API-key handler should take the request. The
 * hub forwards authorized control calls to the injected services and maps join and leave calls to
 * SignalR groups. Static per-connection sets tell the statistics, effect-live and audio services
 * how much demand there is, and disconnect cleanup removes a connection from each of them.
 */
using System.Collections.Concurrent;
using JalneTec.RalriTia.WebModel;
using JalneTec.RalriTia.Authentication;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Panels;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Both Configure overloads end in the named one, which does not use the name, so every scheme it
/// is applied to gets the same settings.
/// </summary>
public class ConfigureJwtBearerOptions : IConfigureNamedOptions<JwtBearerOptions>
{
    private readonly IConfigManager configManager;

    public ConfigureJwtBearerOptions(IConfigManager configManager)
    {
        this.configManager = configManager;
    }

    public void Configure(JwtBearerOptions options)
    {
        Configure(JwtBearerDefaults.AuthenticationScheme, options);
    }

    public void Configure(string name, JwtBearerOptions options)
    {
        // The key is decoded each time options are built, so a malformed Base64 key throws
        // FormatException here rather than on a request.
        byte[] keyBytes = Convert.FromBase64String(configManager.CurrentHostConfig!.JwtKey!);

        options.SaveToken = true;
        // Only token lifetime and the signing key are validated; issuer and audience checks are
        // off.
        options.TokenValidationParameters = new Microsoft.IdentityModel.Tokens.TokenValidationParameters
        {
            ValidateIssuer = false,
            ValidateAudience = false,
            ValidateLifetime = true,
            ValidateIssuerSigningKey = true,
            ValidIssuer = "DMX Core",
            ValidAudience = "DMX Core 100",
            IssuerSigningKey = new Microsoft.IdentityModel.Tokens.SymmetricSecurityKey(keyBytes)
        };

        options.Events = new JwtBearerEvents
        {
            OnMessageReceived = context =>
            {
                PathString requestPath = context.HttpContext.Request.Path;
                // When the API-key handler claims the request, NoResult makes this scheme return
                // no result instead of failing, leaving authentication to the other handler.
                if (ApiKeyAuthenticationHandler.ShouldSkipJwtBearer(requestPath,
                        context.Request.Headers.Authorization.ToString()))
                {
                    context.NoResult();
                    return Task.CompletedTask;
                }

                // Browser WebSocket and server-sent-event transports cannot set headers, so
                // SignalR puts the token in access_token; it is taken only under the two prefixes,
                // and elsewhere the header is used.
                string? accessToken = context.Request.Query["access_token"];
                if (!string.IsNullOrEmpty(accessToken))
                {
                    // StartsWithSegments matches whole path segments: "/api/signalr/negotiate"
                    // matches, but "/api/signalrx" does not.
                    if (requestPath.StartsWithSegments("/api/signalr") || requestPath.StartsWithSegments("/api/vnc"))
                        context.Token = accessToken;
                }

                return Task.CompletedTask;
            }
        };
    }
}

/// <summary>
/// Hub methods marked Authorize need an authenticated user; the join, leave and panel methods have
/// no per-method requirement.
/// </summary>
public class ConnectionHub : Hub
    {
        public const string MetronomeGroup = "metronome";
        public const string AudioAnalysisGroup = "audioanalysis";
        public const string MusicSignalsGroup = "musicsignals";
        public const string TimecodeGroup = "timecode";
        public const string TimecodeStreamsGroup = "timecode-streams";
        public const string StatisticsGroup = "statistics";
        public const string EffectLiveGroup = "effectlive";
        /// <summary>
        /// These dictionaries are static because SignalR creates a new hub instance for each
        /// invocation. They are used as sets keyed by connection id, and their byte values are
        /// never read.
        /// </summary>
        private static readonly ConcurrentDictionary<string, byte> audioAnalysisWatchers = new();
        private static readonly ConcurrentDictionary<string, byte> musicSignalWatchers = new();
        private static readonly ConcurrentDictionary<string, byte> statisticsWatchers = new();
        private static readonly ConcurrentDictionary<string, byte> effectLiveWatchers = new();
        /// <summary>
        /// Connection id maps to a case-insensitive map from panel code to the watch handle that
        /// must be disposed when the panel is left or the connection ends.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, IDisposable>> panelWatches = new();

        private readonly Microsoft.Extensions.Logging.ILogger log;
        private readonly IStorageManager storageManager;
        private readonly IAudioTriggerManager audioTriggerManager;
        private readonly IFixtureControlWebService fixtureControlWebService;
        private readonly ITimecodeClock timecodeClock;
        private readonly IControlValueManager controlValueManager;
        private readonly IScenePanelService scenePanelService;
        private readonly DmxStatisticsService statisticsService;
        private readonly EffectLiveBroadcaster effectLiveBroadcaster;

        public ConnectionHub(Microsoft.Extensions.Logging.ILogger<ConnectionHub> logger, IStorageManager storageManager,
            IAudioTriggerManager audioTriggerManager, IFixtureControlWebService fixtureControlWebService,
            ITimecodeClock timecodeClock, IControlValueManager controlValueManager,
            IScenePanelService scenePanelService, DmxStatisticsService statisticsService,
            EffectLiveBroadcaster effectLiveBroadcaster)
        {
            this.log = logger;
            this.storageManager = storageManager;
            this.audioTriggerManager = audioTriggerManager;
            this.fixtureControlWebService = fixtureControlWebService;
            this.timecodeClock = timecodeClock;
            this.controlValueManager = controlValueManager;
            this.scenePanelService = scenePanelService;
            this.statisticsService = statisticsService;
            this.effectLiveBroadcaster = effectLiveBroadcaster;
        }

        [Authorize]
        public Task ScenePanelAdjust(JalneTec.RalriTia.WebModel.ScenePanelAdjustRequest request)
        {
            log.LogTrace("SignalR ScenePanelAdjust preset={PresetId} color={HasColor} dimmer={Dimmer} fadeMs={FadeMs}",
                request.PresetId, request.Color != null, request.Dimmer, request.FadeMs);
            return scenePanelService.AdjustAsync(request);
        }

        [Authorize]
        public Task SetControlValueLevel(string code, double value, int? fadeMs = null)
        {
            log.LogTrace("SignalR SetControlValueLevel code={Code} value={Value} fadeMs={FadeMs}", code, value, fadeMs);
            // A null, zero or negative fadeMs sets the level at once, while fadeMs 500 ramps over
            // 500 ms; both calls tag the change with the "WEB" source.
            if (fadeMs.HasValue && fadeMs.Value > 0)
                return controlValueManager.RampLevel(code, value, fadeMs.Value, "WEB");
            return controlValueManager.SetLevel(code, value, "WEB");
        }

        public async Task<bool> JoinPanel(string code)
        {
            // An invalid code returns false without a storage lookup. IsVisibleTo may receive a
            // null user when the caller is anonymous or not a "USR" user.
            Panel? panel = PanelDocumentValidator.IsValidCode(code) ? await storageManager.GetPanelByCode(code) : null;
            if (panel == null || !panel.IsVisibleTo(await GetHubUser()))
                return false;

            // The inner map is created the first time a connection joins a panel.
            ConcurrentDictionary<string, IDisposable> watches = panelWatches.GetOrAdd(Context.ConnectionId,
                _ => new ConcurrentDictionary<string, IDisposable>(StringComparer.OrdinalIgnoreCase));
            // A repeat join for the same panel, in any letter case, reuses the existing watch
            // instead of opening another one.
            if (!watches.ContainsKey(panel.Code))
            {
                // The panel-state service is resolved from the connection's HTTP request services,
                // so this line assumes an HTTP context is present.
                PanelWatch? watch = await Context.GetHttpContext()!.RequestServices.GetRequiredService<IPanelStateService>().WatchAsync(panel.Code);
                if (watch == null)
                    return false;
                // If a concurrent join stored a watch first, this watch is disposed so that only
                // one stays registered per connection and panel.
                if (!watches.TryAdd(panel.Code, watch))
                    watch.Dispose();
            }

            // The group is joined even when the watch already existed, so repeat joins return
            // true.
            await Groups.AddToGroupAsync(Context.ConnectionId, PanelStateService.GroupOf(panel.Code));
            return true;
        }

        public async Task LeavePanel(string code)
        {
            // Group removal runs even when no watch was stored, so leaving a panel that was never
            // joined is harmless.
            if (panelWatches.TryGetValue(Context.ConnectionId, out var watches) && watches.TryRemove(code, out var watch))
                watch.Dispose();
            await Groups.RemoveFromGroupAsync(Context.ConnectionId, PanelStateService.GroupOf(code));
        }

        /// <summary>
        /// Only authenticated names of the form "USR" plus an integer resolve to a user: "USR42"
        /// loads user 42, while "USR", "USRabc" or "admin" give null.
        /// </summary>
        private async Task<User?> GetHubUser()
        {
            string? userName = Context.User?.Identity?.IsAuthenticated == true ? Context.User.Identity!.Name : null;
            return userName != null && userName.StartsWith("USR", StringComparison.Ordinal)
                   && int.TryParse(userName.AsSpan(3), out int userId)
                ? await storageManager.GetUser(userId)
                : null;
        }

        public override async Task OnConnectedAsync()
        {
            // Every new connection prompts the storage manager to push a web-client update.
            storageManager.TriggerWebClientUpdate();
            await base.OnConnectedAsync();
        }

        public override async Task OnDisconnectedAsync(Exception? exception)
        {
            // All panel watches for the connection are disposed before the demand sets are cleaned
            // up.
            if (panelWatches.TryRemove(Context.ConnectionId, out var watches))
            {
                foreach (var watch in watches.Values)
                    watch.Dispose();
            }

            // Both removals are separate statements, so both sets are cleared before demand is
            // recomputed once.
            bool hadAudioAnalysis = audioAnalysisWatchers.TryRemove(Context.ConnectionId, out _);
            bool hadMusicSignals = musicSignalWatchers.TryRemove(Context.ConnectionId, out _);
            if (hadAudioAnalysis || hadMusicSignals)
                ApplyUiDemand();
            if (statisticsWatchers.TryRemove(Context.ConnectionId, out _))
                statisticsService.SetWatcherCount(statisticsWatchers.Count);
            if (effectLiveWatchers.TryRemove(Context.ConnectionId, out _))
                effectLiveBroadcaster.SetWatcherCount(effectLiveWatchers.Count);
            await base.OnDisconnectedAsync(exception);
        }

        public async Task JoinStatisticsUpdates()
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, StatisticsGroup);
            // Setting through the indexer is idempotent, so a repeated join does not raise the
            // watcher count.
            statisticsWatchers[Context.ConnectionId] = 1;
            statisticsService.SetWatcherCount(statisticsWatchers.Count);
            // The caller gets a snapshot right away instead of waiting for the next group
            // broadcast.
            var snapshot = await statisticsService.GetResponseAsync(false);
            await Clients.Caller.SendAsync("DmxStatistics", snapshot);
        }

        public async Task LeaveStatisticsUpdates()
        {
            await Groups.RemoveFromGroupAsync(Context.ConnectionId, StatisticsGroup);
            if (statisticsWatchers.TryRemove(Context.ConnectionId, out _))
                statisticsService.SetWatcherCount(statisticsWatchers.Count);
        }

        public async Task JoinEffectLiveUpdates()
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, EffectLiveGroup);
            effectLiveWatchers[Context.ConnectionId] = 1;
            effectLiveBroadcaster.SetWatcherCount(effectLiveWatchers.Count);
        }

        public async Task LeaveEffectLiveUpdates()
        {
            await Groups.RemoveFromGroupAsync(Context.ConnectionId, EffectLiveGroup);
            if (effectLiveWatchers.TryRemove(Context.ConnectionId, out _))
                effectLiveBroadcaster.SetWatcherCount(effectLiveWatchers.Count);
        }

        /// <summary>
        /// Metronome, timecode and plain music-signal subscriptions only change group membership
        /// and are not counted as watchers.
        /// </summary>
        public Task JoinMetronomeUpdates() => Groups.AddToGroupAsync(Context.ConnectionId, MetronomeGroup);

        public Task LeaveMetronomeUpdates() => Groups.RemoveFromGroupAsync(Context.ConnectionId, MetronomeGroup);

        public async Task JoinAudioAnalysisUpdates()
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, AudioAnalysisGroup);
            audioAnalysisWatchers[Context.ConnectionId] = 1;
            ApplyUiDemand();
        }

        public async Task LeaveAudioAnalysisUpdates()
        {
            await Groups.RemoveFromGroupAsync(Context.ConnectionId, AudioAnalysisGroup);
            if (audioAnalysisWatchers.TryRemove(Context.ConnectionId, out _))
                ApplyUiDemand();
        }

        /// <summary>
        /// This join adds no demand entry; only the WithDemand variants and disconnect change
        /// musicSignalWatchers.
        /// </summary>
        public Task JoinMusicSignalUpdates() => Groups.AddToGroupAsync(Context.ConnectionId, MusicSignalsGroup);

        public Task LeaveMusicSignalUpdates() => Groups.RemoveFromGroupAsync(Context.ConnectionId, MusicSignalsGroup);

        public async Task JoinMusicSignalUpdatesWithDemand()
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, MusicSignalsGroup);
            musicSignalWatchers[Context.ConnectionId] = 1;
            ApplyUiDemand();
        }

        public async Task LeaveMusicSignalUpdatesWithDemand()
        {
            await Groups.RemoveFromGroupAsync(Context.ConnectionId, MusicSignalsGroup);
            if (musicSignalWatchers.TryRemove(Context.ConnectionId, out _))
                ApplyUiDemand();
        }

        /// <summary>
        /// Demand stays true while at least one connection watches either feed. For example, with
        /// one audio watcher and no music watchers it is true, and after that watcher leaves it
        /// turns false.
        /// </summary>
        private void ApplyUiDemand()
            => audioTriggerManager.SetUiDemand(!audioAnalysisWatchers.IsEmpty || !musicSignalWatchers.IsEmpty);

        public async Task JoinTimecodeUpdates()
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, TimecodeGroup);
            // The caller receives the current clock snapshot at once so its display starts without
            // waiting.
            await Clients.Caller.SendAsync("TimecodeStatus", timecodeClock.Snapshot);
        }

        public Task LeaveTimecodeUpdates() => Groups.RemoveFromGroupAsync(Context.ConnectionId, TimecodeGroup);

        public async Task JoinTimecodeStreamUpdates()
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, TimecodeStreamsGroup);
            await Clients.Caller.SendAsync("TimecodeStreams", timecodeClock.GetStreams());
        }

        public Task LeaveTimecodeStreamUpdates() => Groups.RemoveFromGroupAsync(Context.ConnectionId, TimecodeStreamsGroup);

        [Authorize]
        public Task<JalneTec.RalriTia.WebModel.FixtureControlModeResult> SetFixtureModifier(
            JalneTec.RalriTia.WebModel.FixtureControlRequest request)
        {
            // Each modifier is written as id=value with up to three decimals, so 0.5 shows as
            // "0.5" and 0.12345 as "0.123"; null modifiers log as an empty list.
            string values = request.Modifiers == null
                ? ""
                : string.Join(", ", request.Modifiers.Select(m => $"{m.Id}={m.Value:0.###}"));
            log.LogTrace("SignalR SetFixtureModifier fixture={FixtureInstanceId} fadeMs={FadeMs} [{Values}]",
                request.FixtureInstanceId, request.FadeMs, values);
            return fixtureControlWebService.ApplyFixtureModifierAsync(request);
        }

        [Authorize]
        public Task<IList<JalneTec.RalriTia.WebModel.FixtureControlModeResult>> SetFixtureModifiers(
            JalneTec.RalriTia.WebModel.FixtureControlBatchRequest request)
        {
            // A null fixture list is logged as a count of 0; the request itself is passed on
            // unchanged.
            log.LogTrace("SignalR SetFixtureModifiers fixtures={Count} fadeMs={FadeMs}",
                request.Fixtures?.Count ?? 0, request.FadeMs);
            return fixtureControlWebService.ApplyFixtureModifiersAsync(request);
        }

        [Authorize]
        public Task SetMasterDimmer(double value, int? fadeMs = null)
        {
            log.LogTrace("SignalR SetMasterDimmer value={Value} fadeMs={FadeMs}", value, fadeMs);
            // fadeMs is passed through as given, and the service decides how to treat null or
            // zero, unlike SetControlValueLevel, which makes that choice itself.
            return fixtureControlWebService.SetMasterDimmerAsync(value, fadeMs);
        }

        [Authorize]
        public Task SetZoneDimmer(int zoneId, double value, int? fadeMs = null)
        {
            log.LogTrace("SignalR SetZoneDimmer zoneId={ZoneId} value={Value} fadeMs={FadeMs}", zoneId, value, fadeMs);
            return fixtureControlWebService.SetZoneDimmerAsync(zoneId, value, fadeMs);
        }
    }

using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Decides whether the music parts of the DJ console UI should be hidden. The server computes
    /// the result and pushes it through this contract on the SignalR connection hub.
    /// 
    /// The music parts hide when ...
    /// - ... the DJ console is not licensed, or
    /// - ... the music feature is forced off (Setup > Core > Music interface = Disabled), or
    /// - ... Setup > Core is set to Auto and neither a record device exists, Music Mode was ever
    ///   turned on, nor a Music Show is defined.
    /// On a Unit they hide when no Music Show is defined.
    /// In all other cases they are shown.
    /// </summary>
    public class MusicFeatureVisibility : IMusicFeatureVisibility, IHostedService, IDisposable
    {
        public const string SignalRName = "MusicFeatureVisibility";

        private readonly ILogger log;
        private readonly IServiceProvider serviceProvider;
        private readonly IConfigManager configManager;
        private readonly IAudioTriggerManager audioTriggerManager;
        private readonly IHubContext<ConnectionHub> hubContext;
        private readonly BehaviorSubject<bool> hiddenSubject;
        private readonly SemaphoreSlim refreshLock = new SemaphoreSlim(1, 1);
        private readonly List<IDisposable> subscriptions = new List<IDisposable>();

        private bool hasRecordDevice;
        private bool hasMusicShow;

        /// <summary>
        /// Computes whether the music UI is hidden for the current inputs.
        /// </summary>
        public static bool Compute(HostConfig.MusicFeatureModes mode, bool hasRecordDevice, bool musicModeUsed, bool hasMusicShow)
        {
            switch (mode)
            {
                case HostConfig.MusicFeatureModes.Show: return false;
                case HostConfig.MusicFeatureModes.Hide: return true;
                // Auto and any other mode hide only when all three signs of music use are missing.
                default: return !hasRecordDevice && !musicModeUsed && !hasMusicShow;
            }
        }


        // A Unit hides its music UI only when no Music Show is defined.
        public static bool ComputeForSatellite(bool mainUnitHasMusicShow)
        {
            return !mainUnitHasMusicShow;
        }

        public MusicFeatureVisibility(ILogger<MusicFeatureVisibility> logger, IServiceProvider serviceProvider,
                                      IConfigManager configManager, IAudioTriggerManager audioTriggerManager,
                                      IHubContext<ConnectionHub> hubContext = null)
        {
            log = logger;
            this.serviceProvider = serviceProvider;
            this.configManager = configManager;
            this.audioTriggerManager = audioTriggerManager;
            this.hubContext = hubContext;
            // The start value is a guess from the setting alone: hidden only when music is forced
            // off. StartAsync replaces it with the full decision through its first refresh.
            hiddenSubject = new BehaviorSubject<bool>(configManager.CurrentHostConfig.MusicFeature == HostConfig.MusicFeatureModes.Hide);
        }

        public bool Hidden
        {
            get { return hiddenSubject.Value; }
        }

        public IObservable<bool> HiddenChanged
        {
            // Skip(1) drops the value the BehaviorSubject replays on subscription, so subscribers
            // see only real changes and not the current state.
            get { return hiddenSubject.Skip(1).AsObservable(); }
        }

        /// <summary>
        /// Re-computes the visibility. Safe to call from the SignalR hub method.
        /// </summary>
        public Task RefreshAsync()
        {
            return SafeRefreshAsync(enumerateDevices: true);
        }

        /// <summary>
        /// Music Mode was turned on at least once: from now on the automatic mode keeps the
        /// music UI shown.
        /// </summary>
        private void MarkMusicModeUsed()
        {
            if (configManager.RunsAsSatellite) return; // A Unit never turns Music Mode on
            HostConfig hostConfig = configManager.CurrentHostConfig;
            // The flag is written only once. After that, a saved config is never rewritten for
            // later Music Mode switches.
            if (hostConfig.MusicModeUsed) return;
            try
            {
                hostConfig.MusicModeUsed = true;
                configManager.SaveHostConfig();
                log.LogDebug("Music Mode turned on for the first time; Auto keeps the music UI shown from now on");
            }
            catch (Exception ex)
            {
                // A failed save is logged and swallowed, so Music Mode keeps working. The
                // in-memory flag may already be true even though it was not saved.
                log.LogWarning(ex, "Failed to record that Music Mode was used: {Message}", ex.Message);
            }
        }

        private async Task SafeRefreshAsync(bool enumerateDevices)
        {
            try
            {
                // Refreshes run one at a time. Several event sources can fire together, and
                // without the lock two refreshes could interleave their writes to hasRecordDevice
                // and hasMusicShow and the compare-and-publish step.
                await refreshLock.WaitAsync();
              try
              {
                // Recording devices are only enumerated when the device list could have changed
                if (enumerateDevices) hasRecordDevice = audioTriggerManager.HasRecordDevice();
                // The storage manager is optional. Without it hasMusicShow keeps its last value,
                // which starts as false.
                IStorageManager storageManager = serviceProvider.GetService<IStorageManager>();
                if (storageManager != null)
                {
                    IList<MusicShow> musicShows = await storageManager.ListMusicShows();
                    // An empty list counts as no Music Show. With the setting on Auto this can
                    // hide the music UI.
                    hasMusicShow = musicShows.Count > 0;
                }
                HostConfig hostConfig = configManager.CurrentHostConfig;
                // The satellite check comes first: a Unit does not require an activated license
                bool hidden = configManager.RunsAsSatellite
                    ? ComputeForSatellite(hasMusicShow)
                    : !LicenseTiers.IsLicensed(configManager, LicensedFeature.DJConsole) ||
                      Compute(hostConfig.MusicFeature, hasRecordDevice, hostConfig.MusicModeUsed, hasMusicShow);
                // Only a change of the decision is logged, published and sent to clients. A
                // refresh that yields the same value returns here, before the send below, so
                // repeated events do not flood the SignalR clients.
                if (hidden == hiddenSubject.Value) return;
                log.LogDebug("Music UI now {State} (setting {Mode}, record device {Device}, Music Mode used {Used}, Music Show {Show})",
                    hidden ? "hidden" : "shown", hostConfig.MusicFeature, hasRecordDevice, hostConfig.MusicModeUsed, hasMusicShow);
                hiddenSubject.OnNext(hidden);
              }
              finally
              {
                // The lock is released before the send to clients, so a slow SignalR send never
                // blocks the next refresh. The value sent is read again from Hidden, so it may
                // already hold a newer result from a later refresh.
                refreshLock.Release();
              }
                // Tell the connected clients now
                if (hubContext != null)
                    await hubContext.Clients.All.SendAsync(SignalRName, new Models.SingleValue<bool>(Hidden));
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to refresh the music UI visibility: {Message}", ex.Message);
            }
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            // The handlers discard the returned task. SafeRefreshAsync catches every exception
            // itself, so no fault goes unobserved. Only the device event re-enumerates record
            // devices; the others reuse the cached hasRecordDevice.
            subscriptions.Add(configManager.ConfigUpdated.Subscribe(_ => SafeRefreshAsync(enumerateDevices: false)));
            subscriptions.Add(configManager.LicenseActivated.Subscribe(_ => SafeRefreshAsync(enumerateDevices: false)));
            subscriptions.Add(audioTriggerManager.RecordDevicesChanged.Subscribe(_ => SafeRefreshAsync(enumerateDevices: true)));
            IStorageManager storageManager = serviceProvider.GetService<IStorageManager>();
            if (storageManager != null)
                subscriptions.Add(storageManager.MusicShowsUpdated.Subscribe(_ => SafeRefreshAsync(enumerateDevices: false)));
            IMusicModeManager musicModeManager = serviceProvider.GetService<IMusicModeManager>();
            if (musicModeManager != null)
                subscriptions.Add(musicModeManager.StatusChanged.Where(s => s.On).Subscribe(status => MarkMusicModeUsed()));
            // StartAsync completes only after the first full refresh, including device
            // enumeration.
            return SafeRefreshAsync(enumerateDevices: true);
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            DisposeSubscriptions();
            return Task.CompletedTask;
        }

        private void DisposeSubscriptions()
        {
            // Clear lets a second call, from StopAsync followed by Dispose, do nothing.
            foreach (IDisposable subscription in subscriptions) subscription.Dispose();
            subscriptions.Clear();
        }

        public void Dispose()
        {
            DisposeSubscriptions();
            hiddenSubject.Dispose();
            refreshLock.Dispose();
        }
    }
}

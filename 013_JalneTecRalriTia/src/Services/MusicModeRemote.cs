using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.WebModel;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// The IMusicModeManager used by Linked Units. It does not own any music mode state - it
    /// forwards the operations to the Main Unit over the existing server operation calls and
    /// exposes the Main Unit's pushed music mode status.
    /// </summary>
    public sealed class MusicModeRemote : IMusicModeManager
    {
        private readonly ILogger log;
        private readonly IServerOperations serverOperations;
        private readonly IConfigManager configManager;
        /// <summary>
        /// Pushes every status change, including the reset that follows a connection loss, so
        /// subscribers never need to poll GetStatus.
        /// </summary>
        private readonly Subject<MusicModeStatusModel> statusChanged = new();
        /// <summary>
        /// Volatile so that IsOn, ShowCode and GetStatus read the latest reference from any thread.
        /// Never null, because SetStatus swaps null for an empty status.
        /// </summary>
        private volatile MusicModeStatusModel status = new();

        public MusicModeRemote(
            ILogger<MusicModeRemote> logger,
            IServerOperations serverOperations,
            IConfigManager configManager,
            ILinkedUnitClientTransport connectionTransport)
        {
            log = logger;
            this.serverOperations = serverOperations;
            this.configManager = configManager;

            // Status arrives only when the Main Unit pushes it. Until the first push, this unit
            // reports the empty status.
            connectionTransport.MusicModeStatusUpdated.Subscribe(SetStatus);

            // A connection loss resets the remote status, so the control UI never shows music mode
            // as on while the Main Unit may already be off.
            connectionTransport.Connected
                .Where(connected => connected != true)
                .Subscribe(_ => SetStatus(new MusicModeStatusModel()));
        }

        /// <summary>
        /// The status last pushed by the Main Unit (or the empty status after a connection loss).
        /// </summary>
        public bool IsOn => status.On;

        /// <summary>
        /// The show code last pushed by the Main Unit.
        /// </summary>
        public string ShowCode => status.ShowCode;

        public IObservable<MusicModeStatusModel> StatusChanged => statusChanged.AsObservable();

        public MusicModeStatusModel GetStatus() => status;

        public Task TurnOnAsync(string showCode = null) => Send(() => serverOperations.MusicModeTurnOn(showCode));

        /// <summary>
        /// TurnOff takes no argument, so the method group can be passed to Send as is.
        /// </summary>
        public Task TurnOffAsync() => Send(serverOperations.MusicModeTurnOff);

        public Task ToggleAsync(string showCode = null) => Send(() => serverOperations.MusicModeToggle(showCode));

        public Task SelectAsync(string showCode) => Send(() => serverOperations.MusicModeSelect(showCode));

        public async Task<MusicShow> SetStyleAsync(string showCode, double? brightness, double? excitement, double? background, bool save)
        {
            // Returns null instead of a completed no-op when this unit does not route to the Main
            // Unit, so callers must handle a null show.
            if (!configManager.RoutesToMainUnit)
                return null;
            return await serverOperations.MusicModeSetStyle(showCode, brightness, excitement, background, save);
        }

        public Task StartBlinderAsync(string colorHex, double brightness, int fadeInMs) =>
            Send(() => serverOperations.MusicStartBlinder(colorHex, brightness, fadeInMs));

        public Task StopBlinderAsync(int fadeOutMs) =>
            Send(() => serverOperations.MusicStopBlinder(fadeOutMs));

        public Task StartStrobeAsync(string zoneCode, double rateHz, StrobeShapes shape) =>
            Send(() => serverOperations.MusicStartStrobe(zoneCode, rateHz, shape));

        /// <summary>
        /// Returns before the remote call completes. A failure is only logged at debug level and is
        /// never raised to the caller.
        /// </summary>
        public void StopStrobe()
        {
            // Stopping a strobe from downbeat handling must never block the beat pipeline behind a
            // remote operation; run it in the background.
            Task.Run(async () =>
            {
                try
                {
                    await Send(serverOperations.MusicStopStrobe);
                }
                catch (System.Exception ex)
                {
                    log.LogDebug(ex, "Stop Strobe did not reach the Main Unit: {Message}", ex.Message);
                }
            });
        }

        /// <summary>
        /// Setup steps, saved state and restore belong to the Main Unit. This unit reports no
        /// steps, an empty saved state and a restore that does nothing.
        /// </summary>
        public Task<IReadOnlyList<MusicSetupStep>> GetSetupStepsAsync()
            => Task.FromResult<IReadOnlyList<MusicSetupStep>>(System.Array.Empty<MusicSetupStep>());

        public MusicModeSavedState GetSavedState() => new(false, null, null, 0);

        public Task RestoreAsync(MusicModeSavedState state) => Task.CompletedTask;

        /// <summary>
        /// Updates the field before notifying, so a subscriber that reads GetStatus inside OnNext
        /// sees the new value.
        /// </summary>
        internal void SetStatus(MusicModeStatusModel value)
        {
            status = value ?? new MusicModeStatusModel();
            statusChanged.OnNext(status);
        }

        /// <summary>
        /// Every forwarded command becomes a completed no-op when this unit does not route to the
        /// Main Unit. Exceptions from the operation reach the caller through the returned task.
        /// </summary>
        private Task Send(System.Func<Task> operation)
        {
            if (!configManager.RoutesToMainUnit)
                return Task.CompletedTask;
            return operation();
        }
    }
}

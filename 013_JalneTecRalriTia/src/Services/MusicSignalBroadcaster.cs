/*
 * Pushes the music signal manager's state and event streams to clients in the "musicsignals"
 * SignalR group, one message per item. StartAsync subscribes to both streams and keeps the two
 * subscriptions, and StopAsync disposes them, so forwarding stops until the next start. Each item
 * becomes an anonymous payload with upper-cased enum names and rounded numbers. Sends are started
 * without being awaited, so a slow send does not hold up the publishing stream, and a failing send
 * does not end the subscription.
 */
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Controllers;
using JalneTec.RalriTia.Interfaces;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Background service that forwards the published music states and music events to the
    /// musicsignals SignalR group.
    ///
    /// CHANNEL CONTRACT: the field names, enum names, and the <c>"musicsignals"</c>
    /// group name are what an external client compiles against. Changing any of them, or removing
    /// a member, is a breaking protocol change.
    /// </summary>
    public class MusicSignalBroadcaster : IHostedService
    {
        private readonly ILogger log;
        private readonly IMusicSignalManager musicSignalManager;
        private readonly IHubContext<ConnectionHub> hubContext;
        private IDisposable statesSubscription;
        private IDisposable eventsSubscription;

        public MusicSignalBroadcaster(ILogger<MusicSignalBroadcaster> logger, IMusicSignalManager musicSignalManager, IHubContext<ConnectionHub> hubContext)
        {
            this.log = logger;
            this.musicSignalManager = musicSignalManager;
            this.hubContext = hubContext;
        }

        /// <inheritdoc />
        public Task StartAsync(CancellationToken cancellationToken)
        {
            // The returned tasks are discarded, so OnNext returns as soon as a send starts and
            // sends for consecutive items may overlap; the exceptions are caught inside each task,
            // so none go unobserved.
            statesSubscription = musicSignalManager.States.Subscribe(state => _ = BroadcastState(state));
            eventsSubscription = musicSignalManager.Events.Subscribe(ev => _ = BroadcastEvent(ev));
            log.LogInformation("MusicSignalBroadcaster started - forwarding music signals to SignalR group '{Group}'", "musicsignals");
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public Task StopAsync(CancellationToken cancellationToken)
        {
            // Nulling each field after disposal makes a second StopAsync, or one without a prior
            // StartAsync, do nothing.
            statesSubscription?.Dispose();
            statesSubscription = null;
            eventsSubscription?.Dispose();
            eventsSubscription = null;
            return Task.CompletedTask;
        }

        private async Task BroadcastState(JalneTec.RalriTia.BusinessObject.MusicState state)
        {
            try
            {
                // Activity is rounded to 3 decimals and BeatLevel, taken from Level, to 6, so an
                // activity of 0.123456 goes out as 0.123; enum values go out as upper-cased names,
                // e.g. the Silence band as "SILENCE".
                await hubContext.Clients.Group("musicsignals")
                    .SendAsync(
                        "MusicState",
                        new
                        {
                            Activity = Math.Round(state.Activity, 3),
                            EnergyBand = state.EnergyBand.ToString().ToUpper(),
                            State = state.State.ToString().ToUpper(),
                            Listening = state.Listening,
                            BeatLevel = Math.Round(state.Level, 6),
                            Beat = WebsiteController.ToMusicBeatModel(state.Beat)
                        });
            }
            catch (Exception ex)
            {
                // A failure is only logged: the subscription keeps running and the next state is
                // sent normally.
                log.LogWarning(ex, "Failed to broadcast music state");
            }
        }

        private async Task BroadcastEvent(JalneTec.RalriTia.BusinessObject.MusicEvent ev)
        {
            try
            {
                // The timestamp goes out as Unix milliseconds, so clients receive a plain number
                // rather than a date string.
                await hubContext.Clients.Group("musicsignals")
                    .SendAsync(
                        "MusicEvent",
                        new
                        {
                            Event = ev.Kind.ToString().ToUpper(),
                            Activity = Math.Round(ev.Activity, 3),
                            Timestamp = ev.Timestamp.ToUnixTimeMilliseconds()
                        });
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to broadcast music event");
            }
        }
    }
}

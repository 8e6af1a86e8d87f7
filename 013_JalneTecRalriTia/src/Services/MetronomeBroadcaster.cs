/*
 * Hosted service that forwards metronome down beats to the SignalR group "metronome". StartAsync
 * subscribes to the beat stream and StopAsync disposes that subscription. Each beat numbered 1 is
 * handed to BroadcastBeat, which may wait until the beat's air time. It then sends a MetronomeBeat
 * message carrying the beat number, BPM, a Unix-millisecond timestamp, and the upper-cased source
 * and follow state.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Services
{
    public class MetronomeBroadcaster : IHostedService
    {
        private readonly ILogger log;
        private readonly IMetronomeManager metronomeManager;
        private readonly IHubContext<ConnectionHub> hubContext;
        private IDisposable? subscription;

        public MetronomeBroadcaster(
            ILogger<MetronomeBroadcaster> logger,
            IMetronomeManager metronomeManager,
            IHubContext<ConnectionHub> hubContext)
        {
            log = logger;
            this.metronomeManager = metronomeManager;
            this.hubContext = hubContext;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            // Only broadcast on beat 1 (Down beats) - this is the main "tick" clients need
            subscription = metronomeManager.Beats
                .Subscribe(beat =>
                {
                    if (beat.BeatNumber != 1)
                        return;
                    // Not awaited, so a delay waiting for air time never blocks the beat stream.
                    // Each broadcast runs on its own.
                    _ = BroadcastBeat(beat);
                });

            log.LogInformation("MetronomeBroadcaster started - forwarding beats to SignalR group '{Group}'", "metronome");
            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            // Safe to call before StartAsync or more than once, because the subscription is
            // null-checked and then cleared.
            subscription?.Dispose();
            subscription = null;
            return Task.CompletedTask;
        }

        private async Task BroadcastBeat(BeatEvent beat)
        {
            try
            {
                // When an AirTimestamp is stamped, hold the broadcast until that
                // moment so the web flasher lands in phase with sound and light.
                if (beat.AirTimestamp != 0L)
                {
                    // Converts the Stopwatch tick difference to milliseconds: for example, 20,000
                    // ticks at a frequency of 10,000,000 gives 2 ms.
                    double airDelayMs = (beat.AirTimestamp - System.Diagnostics.Stopwatch.GetTimestamp())
                        * 1000.0 / System.Diagnostics.Stopwatch.Frequency;

                    // Air times less than a millisecond ahead, or already past (negative delay),
                    // send immediately.
                    if (airDelayMs > 1.0)
                        await Task.Delay(TimeSpan.FromMilliseconds(airDelayMs));
                }

                // Broadcast to the metronome group as an anonymous object.
                await hubContext.Clients.Group("metronome")
                    .SendAsync("MetronomeBeat", new {
                        beat.BeatNumber,
                        beat.Bpm,
                        Timestamp = beat.Timestamp.ToUnixTimeMilliseconds(),
                        Source = metronomeManager.Source.ToString().ToUpper(),
                        FollowState = metronomeManager.FollowState.ToString().ToUpper()
                    });
            }
            catch (Exception ex)
            {
                // Failures are logged here because the fire-and-forget caller never observes this
                // task's exceptions.
                log.LogWarning(ex, "Failed to broadcast metronome beat");
            }
        }
    }
}

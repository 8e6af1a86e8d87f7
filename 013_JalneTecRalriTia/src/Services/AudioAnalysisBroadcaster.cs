/*
 * Forwards audio analysis frames from the audio trigger manager to the SignalR group audioanalysis
 * while the host runs. StartAsync subscribes to the frame stream and StopAsync disposes that
 * subscription. Each frame passes through a throttle whose state lives in fields shared across
 * callbacks. Frames closer than the minimum interval to the last send are dropped unless they
 * carry an onset, and the highest input peak among dropped frames is carried into the next sent
 * frame. BroadcastFrame rounds the values and sends them together with the manager's current state
 * in upper case.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

public class AudioAnalysisBroadcaster : IHostedService
{
    private readonly ILogger                            log;
    private readonly IAudioTriggerManager               audioTriggerManager;
    private readonly IHubContext<ConnectionHub>         hubContext;
    private          IDisposable                        subscription;

    // The analysis rate can run faster than we want to repaint the browser, so pass out at most one frame
    // per interval; an onset frame always passes to avoid masking transients.
    private const    double                             MinSendIntervalMs = 75.0;
    /// <summary>
    /// Zero before the first send, so the first frame's elapsed time is measured from the Stopwatch
    /// origin.
    /// </summary>
    private          long                               lastSentTimestamp = 0;

    /// <summary>
    /// Holds the highest InputPeak seen since the last send, so a peak in a dropped frame still
    /// reaches the browser. For example, after a send at 0 ms with frames every 20 ms, the frames
    /// at 20, 40 and 60 ms are dropped. The frame at 80 ms is then sent with the largest peak of
    /// those four frames.
    /// </summary>
    private          double                             pendingInputPeak = 0.0;

    public AudioAnalysisBroadcaster(ILogger<AudioAnalysisBroadcaster> logger,
                                    IAudioTriggerManager              audioTriggerManager,
                                    IHubContext<ConnectionHub>        hubContext)
    {
        log                      = logger;
        this.audioTriggerManager = audioTriggerManager;
        this.hubContext          = hubContext;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        subscription = audioTriggerManager.Frames.Subscribe(frame =>
                {
                    var now = Stopwatch.GetTimestamp();
                    var elapsedMs = (now - lastSentTimestamp) * 1000.0 / Stopwatch.Frequency;

                    if (frame.InputPeak > pendingInputPeak)
                        pendingInputPeak = frame.InputPeak;

                    // An onset bypasses the interval and also restarts it, so a frame that closely
                    // follows an onset is dropped.
                    if (elapsedMs < MinSendIntervalMs && !frame.OnsetDetected)
                        return;

                    lastSentTimestamp = now;
                    var sentInputPeak = pendingInputPeak;
                    pendingInputPeak = 0.0;

                    // The returned task is not awaited, so the callback does not wait for the send
                    // to finish. Send failures are caught and logged inside BroadcastFrame.
                    BroadcastFrame(frame, sentInputPeak, audioTriggerManager.State.ToString().ToUpper());
                });

        log.LogInformation("AudioAnalysisBroadcaster started - forwarding analysis frames to SignalR group '{Group}'",
                           "audioanalysis");
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        subscription?.Dispose();
        // Cleared so that a second StopAsync call finds nothing to dispose.
        subscription = null;
        return Task.CompletedTask;
    }

    private async Task BroadcastFrame(AudioAnalysisFrame frame, double inputPeak, string state)
    {
        try
        {
            await hubContext.Clients.Group("audioanalysis")
                            .SendAsync("AudioAnalysisFrame",
                                       new
                                           {
                                                   rms          = Math.Round(frame.Rms,   3),
                                                   peak         = Math.Round(frame.Peak,  3),
                                                   bass         = Math.Round(frame.Bass,    3),
                                                   lowMid       = Math.Round(frame.LowMid,  3),
                                                   mid          = Math.Round(frame.Mid,      3),
                                                   highMid      = Math.Round(frame.HighMid,  3),
                                                   treble       = Math.Round(frame.Treble,   3),
                                                   air          = Math.Round(frame.Air,      3),
                                                   onset        = frame.OnsetDetected,
                                                   inputPeak    = Math.Round(inputPeak, 4),
                                                   state        = state
                                           });
        }
        catch (Exception e)
        {
            log.LogWarning(e, "Failed to broadcast audio analysis frame");
        }
    }
}

using System;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.Interfaces;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Streams the effect tester’s combined fixture looks to the clients watching them.
///
/// The data is shaped fixture by fixture in EffectLiveTap — per fixture, per
/// copy: colour, peak intensity and a flicker flag. The broadcaster does no
/// analysis and translates no channels.
///
/// Pushed, not polled: the timer only runs while someone watches, and nothing
/// is recorded or sent while nobody does.
/// </summary>
public class EffectLiveBroadcaster : IHostedService, IDisposable
{
    /// <summary>The single source of the SignalR message name — client and server both read this.</summary>
    public const string MessageName = "EffectLiveLooks";

    // Twenty frames a second while someone is watching.
    private const int IntervalMS = 50;

    private readonly Microsoft.Extensions.Logging.ILogger log;
    private readonly EffectLiveTap tap;
    private readonly IHubContext<ConnectionHub> hubContext;
    private System.Threading.Timer? timer;
    private int ticking;
    private bool lastSentLooks;
    private readonly object lockObject = new();

    public EffectLiveBroadcaster(Microsoft.Extensions.Logging.ILogger<EffectLiveBroadcaster> logger, IFixtureManager fixtureManager, IHubContext<ConnectionHub> hubContext)
    {
        log = logger;
        tap = fixtureManager.EffectLiveTap;
        this.hubContext = hubContext;
    }

    public System.Threading.Tasks.Task StartAsync(System.Threading.CancellationToken cancellationToken)
    {
        // The timer is created in SetWatcherCount — not here, so a server with
        // nobody watching never runs the sampler at all.
        return System.Threading.Tasks.Task.CompletedTask;
    }

    public System.Threading.Tasks.Task StopAsync(System.Threading.CancellationToken cancellationToken)
    {
        // Stopping the host goes through the same path as the last watcher leaving, which also
        // switches the tap off and clears it.
        SetWatcherCount(0);
        return System.Threading.Tasks.Task.CompletedTask;
    }

    public void Dispose()
    {
        timer?.Dispose();
    }

    /// <summary>
    /// Turns the timer on or off with the watcher count. The tap is switched
    /// too: with nobody watching there is nothing to record.
    /// </summary>
    public void SetWatcherCount(int count)
    {
        lock (lockObject)
        {
            bool active = count > 0;

            // Repeated calls with the same state do nothing, so a count going from 2 to 3 keeps
            // the running timer and its tap.
            if (active == (timer is not null))
            {
                return;
            }

            tap.Active = active;

            if (active)
            {
                // A new session starts as if the last frame was empty, so no empty frame goes out
                // before the first real looks.
                lastSentLooks = false;
                timer = new System.Threading.Timer(_ => Tick(), null, IntervalMS, IntervalMS);
                log.LogDebug("Effect live feed started");
            }
            else
            {
                timer?.Dispose();
                timer = null;
                log.LogDebug("Effect live feed stopped");
            }
        }
    }

    private void Tick()
    {
        // A tick still running when the timer fires again is skipped rather than overlapped, so
        // Drain is never entered twice at once.
        if (System.Threading.Interlocked.Exchange(ref ticking, 1) == 1)
        {
            return;
        }

        try
        {
            var looks = tap.Drain();
            // Nothing recorded and the previous tick sent nothing either: stay silent. Only the
            // first empty tick after real looks sends the lone version byte.
            if (looks is null && !lastSentLooks)
            {
                return;
            }

            lastSentLooks = looks is not null;
            // Send is not awaited; its own catch handles send failures, so the tick ends without
            // waiting for the clients.
            Send(looks ?? [EffectLiveTap.FormatVersion]);
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Effect live feed tick failed");
        }
        finally
        {
            System.Threading.Volatile.Write(ref ticking, 0);
        }
    }

    private async System.Threading.Tasks.Task Send(byte[] looks)
    {
        try
        {
            await hubContext.Clients.Group("effectlive").SendAsync(MessageName, looks);
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "Failed to send effect live looks");
        }
    }
}

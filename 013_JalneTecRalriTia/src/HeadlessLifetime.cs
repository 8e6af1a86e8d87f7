using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia;

/// <summary>
/// The lifetime of the server when it runs without a screen: the running states, and a shutdown
/// that runs once. Shutdown runs the registered events on a worker thread; the last of them
/// signals the shutdown event and calls Exit, which stops the host.
/// </summary>
public class HeadlessLifetime : ILifetimeControl
{
    private readonly ILogger log;
    private readonly IHostApplicationLifetime hostLifetime;
    private readonly BehaviorSubject<ILifetimeControl.RunningStates> runningState = new(ILifetimeControl.RunningStates.Unknown);
    private readonly List<Action> shutdownEvents = new();
    private readonly ManualResetEventSlim shutdownEvent = new(false);
    private int shutdownStarted;

    public HeadlessLifetime(ILogger<HeadlessLifetime> logger, IHostApplicationLifetime hostLifetime)
    {
        log = logger;
        this.hostLifetime = hostLifetime;
    }

    public IObservable<ILifetimeControl.RunningStates> RunningState => runningState.AsObservable();

    public ILifetimeControl.RunningStates CurrentRunningState => runningState.Value;

    public void SetRunningState(ILifetimeControl.RunningStates state) => runningState.OnNext(state);

    public void SetReadyState() => SetRunningState(ILifetimeControl.RunningStates.Ready);

    public void SetSystemShuttingDown() => SetRunningState(ILifetimeControl.RunningStates.Shutdown);

    public void RegisterShutdownEvent(Action shutdownEvent)
    {
        lock (shutdownEvents)
            shutdownEvents.Add(shutdownEvent);
    }

    public void Shutdown() => Shutdown("unspecified");

    public void Shutdown(string reason)
    {
        // Only the first call shuts down; later calls (Ctrl+C, SIGTERM, the host stopping) find it
        // under way.
        if (Interlocked.Exchange(ref shutdownStarted, 1) != 0)
            return;

        log.LogWarning("Shutdown requested: {Reason}", reason);
        Action[] events;
        lock (shutdownEvents)
            events = shutdownEvents.ToArray();

        _ = Task.Run(() =>
        {
            foreach (var shutdownAction in events)
            {
                try
                {
                    shutdownAction();
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Shutdown event failed: {Message}", ex.Message);
                }
            }

            // With no event registered (the start failed early) nothing else ends the process.
            if (events.Length == 0)
            {
                SetSystemShuttingDown();
                SetSystemShutdownEvent();
                Exit();
            }
        });
    }

    public void SetSystemShutdownEvent() => shutdownEvent.Set();

    /// <summary>Waits until the shutdown sequence has signalled its end, at most for the timeout.</summary>
    public bool WaitForShutdownEvent(TimeSpan timeout) => shutdownEvent.Wait(timeout);

    public bool ShutdownStarted => Volatile.Read(ref shutdownStarted) != 0;

    public void Exit() => hostLifetime.StopApplication();
}

using System;
using System.IO;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.RalriTia.Common;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

// Tells Balena, via a lock file under /tmp/balena, that an update must not be
// applied while a recording is running.
//
// The lock is held whenever the recorder is in the Waiting, Delaying or
// Recording state and released again as soon as it leaves those states.
public class BalenaUpdateLockService : IHostedService
{
    private const string LockDirectory = "/tmp/balena";

    private static readonly string LockPath = Path.Combine(LockDirectory, "updates.lock");

    // Marker written to the lock file so a file left by a previous run can be
    // told apart from one created by another process.
    private const string LockMarker = "jalnetec-recording";

    private readonly ILogger log;
    private readonly IRecordManager recordManager;
    private readonly object lockObject = new();

    private IDisposable? subscription;
    private bool isHeld;

    public BalenaUpdateLockService(ILogger<BalenaUpdateLockService> logger, IRecordManager recordManager)
    {
        log = logger;
        this.recordManager = recordManager;
    }

    public static bool IsLockPresent => File.Exists(LockPath);

    public Task StartAsync(CancellationToken cancellationToken)
    {
        // Without the directory no lock can be written, so the service stays idle and never
        // subscribes.
        if (!Directory.Exists(LockDirectory))
        {
            log.LogWarning("Balena lock directory {LockDirectory} not found, updates will not be deferred while recording", LockDirectory);
            return Task.CompletedTask;
        }

        // Runs before subscribing, so a leftover file of our own does not make the first TakeLock
        // see the lock as held by someone else.
        RemoveStaleLock();

        // Each state change re-reads the current value under the lock, so the value the
        // subscription pushes is not used and a late notification cannot undo a newer state.
        subscription = recordManager.CurrentState.Subscribe(_ => UpdateLock());
        // Applies the state the recorder already has at start-up, since a subscription alone may
        // not fire until the next change.
        UpdateLock();
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        subscription?.Dispose();
        subscription = null;

        // Taken so the release cannot interleave with an UpdateLock still running from a late
        // notification.
        lock (lockObject)
        {
            ReleaseLock();
        }
        return Task.CompletedTask;
    }

    private static bool ShouldHold(RecordStates state)
    {
        return state == RecordStates.PreviewActive
            || state == RecordStates.ConvertingRecording
            || state == RecordStates.Recording;
    }

    private void UpdateLock()
    {
        lock (lockObject)
        {
            RecordStates state = recordManager.CurrentState.Value;
            if (ShouldHold(state))
            {
                TakeLock(state);
            }
            else
            {
                ReleaseLock();
            }
        }
    }

    private void TakeLock(RecordStates state)
    {
        // Repeated Waiting, Delaying and Recording notifications must not try to create the file
        // again.
        if (isHeld)
        {
            return;
        }

        try
        {
            // FileMode.CreateNew fails if the lock file already exists, e.g.
            // when another process holds the lock.
            using (FileStream stream = new FileStream(LockPath, FileMode.CreateNew, FileAccess.Write))
            using (StreamWriter writer = new StreamWriter(stream))
            {
                writer.Write(LockMarker);
            }
            isHeld = true;
            log.LogInformation("Took the Balena update lock ({RecordState}), updates are deferred until the recording is saved", state);
        }
        catch (IOException) when (File.Exists(LockPath))
        {
            log.LogDebug("Balena update lock already held by someone else ({RecordState})", state);
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Unable to take the Balena update lock: {Message}", ex.Message);
        }
    }

    private void ReleaseLock()
    {
        if (!isHeld)
        {
            return;
        }

        try
        {
            File.Delete(LockPath);
            log.LogInformation("Released the Balena update lock");
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Unable to release the Balena update lock: {Message}", ex.Message);
        }
        // Cleared even when the delete fails, so a later TakeLock can try again rather than assume
        // the lock is still held.
        isHeld = false;
    }

    // Removes a lock file carrying our marker that was left behind by a
    // previous run.
    private void RemoveStaleLock()
    {
        try
        {
            // A file with any other content belongs to another process and is left alone.
            if (!File.Exists(LockPath) || File.ReadAllText(LockPath).Trim() != LockMarker)
            {
                return;
            }

            File.Delete(LockPath);
            log.LogInformation("Removed a stale Balena update lock left by a previous run");
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Unable to remove a stale Balena update lock: {Message}", ex.Message);
        }
    }
}

/*
 * Tears down a surface's RTP-MIDI or Network MIDI 2 session, sends a SysEx query and waits briefly
 * for a reply blob, and waits for the next OSC message from a configured client. The two refresh
 * methods mirror each other: they detach the session, token source and both subscriptions from the
 * surface, then dispose them one by one. The query and learn methods store a TaskCompletionSource
 * in shared state guarded by lockObject, where it can be completed elsewhere. They then race that
 * source against a timeout and clear their entry if the timeout wins.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using Haukcode.NetworkMidi2;
using Haukcode.RtpMidi;

namespace JalneTec.RalriTia.Services
{
    public partial class ControlSurfaceManager : IControlSurfaceManager, IAsyncDisposable
    {
        /// <summary>
        /// Despite its name, this only tears down; it never opens a new session. It runs in this
        /// order: unsubscribe the MIDI and state handlers, cancel the token, dispose the session,
        /// and dispose the token source last.
        /// </summary>
        private async Task RefreshRtpMidiSessionAsync(ActiveSurface surface)
        {
            if (surface.RtpSession != null)
            {
                log.LogInformation("ControlSurface '{Name}' ({Id}) tearing down RTP-MIDI session.", surface.Name, surface.ControlSurfaceId);
            }

            // Copying to locals and nulling the fields before the first await means the surface
            // shows no session from then on. A repeated call finds nulls and does nothing.
            var session = surface.RtpSession;
            var cts = surface.RtpSessionCts;
            var midiSub = surface.RtpMidiSubscription;
            var stateSub = surface.RtpStateSubscription;
            surface.RtpSession = null;
            surface.RtpSessionCts = null;
            surface.RtpMidiSubscription = null;
            surface.RtpStateSubscription = null;

            // Each step swallows its own exception, so one failing disposal cannot stop the
            // remaining cleanup.
            try
            {
                midiSub?.Dispose();
            }
            catch
            {
            }

            try
            {
                stateSub?.Dispose();
            }
            catch
            {
            }

            if (cts != null)
            {
                try
                {
                    // Cancelling before disposing the session lets work tied to that token stop
                    // first. The token source is disposed only after the session is gone.
                    await cts.CancelAsync();
                }
                catch
                {
                }
            }

            if (session != null)
            {
                try
                {
                    // An ObjectDisposedException is ignored silently. Any other failure is logged
                    // only at debug level and does not propagate.
                    await ((IAsyncDisposable)session).DisposeAsync();
                }
                catch (ObjectDisposedException)
                {
                }
                catch (Exception ex)
                {
                    log.LogDebug(ex, "RTP-MIDI session dispose for '{Name}' threw: {Message}", surface.Name, ex.Message);
                }
            }

            try
            {
                cts?.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same detach-then-dispose order and per-step exception swallowing as the RTP-MIDI
        /// version, applied to the Network MIDI 2 fields.
        /// </summary>
        private async Task RefreshNetworkMidi2SessionAsync(ActiveSurface surface)
        {
            if (surface.NetworkMidi2Session != null)
            {
                log.LogInformation("ControlSurface '{Name}' ({Id}) tearing down Network MIDI 2 session.", surface.Name, surface.ControlSurfaceId);
            }

            var session = surface.NetworkMidi2Session;
            var cts = surface.NetworkMidi2SessionCts;
            var midiSub = surface.NetworkMidi2Subscription;
            var stateSub = surface.NetworkMidi2StateSubscription;
            surface.NetworkMidi2Session = null;
            surface.NetworkMidi2SessionCts = null;
            surface.NetworkMidi2Subscription = null;
            surface.NetworkMidi2StateSubscription = null;

            try
            {
                midiSub?.Dispose();
            }
            catch
            {
            }

            try
            {
                stateSub?.Dispose();
            }
            catch
            {
            }

            if (cts != null)
            {
                try
                {
                    await cts.CancelAsync();
                }
                catch
                {
                }
            }

            if (session != null)
            {
                try
                {
                    await ((IAsyncDisposable)session).DisposeAsync();
                }
                catch (ObjectDisposedException)
                {
                }
                catch (Exception ex)
                {
                    log.LogDebug(ex, "Network MIDI 2 session dispose for '{Name}' threw: {Message}", surface.Name, ex.Message);
                }
            }

            try
            {
                cts?.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Akai Fire Program 1 request: sends the query and caches the response.
        /// </summary>
        private async Task QueryAkaiProgram1BlobAsync(ActiveSurface surface)
        {
            // RunContinuationsAsynchronously keeps whoever completes this source from running the
            // rest of this method inline on its own thread.
            var tcs = new TaskCompletionSource<byte[]?>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (lockObject)
            {
                // The source is stored before the query is sent, so a reply arriving immediately
                // finds it. Any earlier pending query on the surface is overwritten.
                surface.PendingAkaiQuery = tcs;
            }

            var discovery = new byte[] { 0x47, 0x7F, 0x4C, 0x03, 0x00, 0x01, 0x01, 0xF7 };
            try
            {
                // If sending throws, the pending slot is cleared and the cached blob is left
                // unchanged.
                SendSysEx(surface, discovery);
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "QueryAkaiProgram: failed to send query to '{Name}': {Message}", surface.Name, ex.Message);
                lock (lockObject)
                {
                    surface.PendingAkaiQuery = null;
                }
                return;
            }

            // The reply must arrive within 500 ms.
            using var timeout = new CancellationTokenSource(TimeSpan.FromMilliseconds(500));

            try
            {
                // TrySetCanceled does nothing if the source has already been completed. The
                // registration is removed when the try block exits.
                await using var registration = timeout.Token.Register(() => tcs.TrySetCanceled());
                var blob = await tcs.Task;
                surface.AkaiProgramCache = blob;
                log.LogInformation("QueryAkaiProgram: cached program 1 for surface '{Name}' ({Bytes} bytes).", surface.Name, surface.AkaiProgramCache.Length);
            }
            catch (OperationCanceledException)
            {
                // On timeout the pending slot is cleared under the lock, and AkaiProgramCache
                // keeps its previous value.
                log.LogWarning("QueryAkaiProgram: timed out waiting for program 1 response from '{Name}'.", surface.Name);
                lock (lockObject)
                {
                    surface.PendingAkaiQuery = null;
                }
            }
        }

        /// <summary>
        /// Learns the next OSC message received from the specified client.
        /// Only one learn per client at a time; a new call cancels any pending learn for that client.
        /// </summary>
        public async Task<OscLearnResult?> LearnOscNextAsync(int oscClientId, TimeSpan timeout, CancellationToken cancellationToken = default)
        {
            // The client must exist, be enabled, and either accept any source or have a non-blank
            // SourceIp. Otherwise null is returned and nothing is registered.
            var client = await storageManager.GetOscClient(oscClientId);
            if (client == null || !client.Enabled || (!client.AnySource && string.IsNullOrWhiteSpace(client.SourceIp)))
            {
                log.LogInformation("LearnOscNext: client {Id} not available (null, disabled, or missing SourceIp).", oscClientId);
                return null;
            }

            // Waits are keyed by source, not by client id. All any-source clients share the "*"
            // slot, so if clients 3 and 7 are both AnySource, a learn for 7 ends client 3's wait.
            var sourceKey = client.AnySource ? "*" : client.SourceIp;
            var learnTcs = new TaskCompletionSource<OscLearnResult?>(TaskCreationOptions.RunContinuationsAsynchronously);

            lock (lockObject)
            {
                if (pendingOscLearns.TryGetValue(sourceKey, out var existing))
                {
                    // The displaced waiter completes with a null result rather than a
                    // cancellation.
                    existing.TrySetResult(null);
                }
                pendingOscLearns[sourceKey] = learnTcs;
            }

            log.LogInformation("LearnOscNext: waiting for OSC from {Ip} (client '{Name}', timeout {Timeout})", sourceKey, client.Name, timeout);

            // Linking the tokens lets either the caller's token or the timeout end the wait.
            using var timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            timeoutCts.CancelAfter(timeout);

            try
            {
                await using var registration = timeoutCts.Token.Register(() => learnTcs.TrySetCanceled());
                return await learnTcs.Task;
            }
            catch (OperationCanceledException)
            {
                lock (lockObject)
                {
                    // The entry is removed only if it still holds this call's source, so a newer
                    // learn that replaced it stays registered.
                    if (pendingOscLearns.TryGetValue(sourceKey, out var p) && p == learnTcs)
                        pendingOscLearns.Remove(sourceKey);
                }
                return null;
            }
        }
    }
}

/*
 * Uploads audit rows newer than a stored watermark to the portal, in batches of up to 200 and at
 * most 50 batches per cycle. StartAsync loads the watermark from a JSON state file and starts the
 * loop without awaiting it. The loop waits two minutes, then runs a cycle every five minutes,
 * doubling that wait after failures. The watermark advances and is saved after each uploaded
 * batch, so a restart resumes after the last batch that went up. TryFlushAsync runs one cycle
 * outside the loop on the same watermark field, and StopAsync and Dispose cancel the shared token
 * source.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using JalneTec.RalriTia.DataAccess;
using JalneTec.CloudApi;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Uploads local audit entries to the portal in batches every few minutes, keeping a
    /// watermark of the last uploaded entry in a state file.
    /// </summary>
    public class AuditSyncService : IHostedService, IDisposable
    {
        /// <summary>
        /// Rows requested per ListAuditsAfter call; a batch shorter than this ends the cycle.
        /// </summary>
        private const int BatchSize = 200;
        /// <summary>Ceiling per cycle so a large initial sync spreads over several cycles.</summary>
        private const int MaxBatchesPerCycle = 50;
        /// <summary>
        /// Caps the backoff doubling: after 1, 2 and 3 or more failed cycles the wait is 10, 20 and
        /// 40 minutes.
        /// </summary>
        private const int MaxBackoffExponent = 3;

        /// <summary>Delay before the first sync after start.</summary>
        private static readonly TimeSpan StartupDelay = TimeSpan.FromMinutes(2);
        private static readonly TimeSpan SyncInterval = TimeSpan.FromMinutes(5);
        private static readonly TimeSpan InterBatchDelay = TimeSpan.FromMilliseconds(250);

        /// <summary>
        /// The state file holds one LastSyncedAuditId value, under the data folder's _system
        /// directory.
        /// </summary>
        private static string StateFile => Path.Combine(ConfigManager.DataFolder, "_system", "audit-sync.json");

        private readonly CancellationTokenSource serviceCts = new();
        private readonly ILogger<AuditSyncService> log;
        private readonly IDataManager dataManager;
        private readonly WebServiceClient webServiceClient;

        /// <summary>
        /// Highest AuditId already uploaded; each batch is read strictly after it.
        /// </summary>
        private int lastSyncedAuditId;
        private int consecutiveFailures;
        private bool disposed;

        public AuditSyncService(ILogger<AuditSyncService> logger, IDataManager dataManager, WebServiceClient webServiceClient)
        {
            log = logger;
            this.dataManager = dataManager;
            this.webServiceClient = webServiceClient;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            lastSyncedAuditId = LoadWatermark();
            // Not awaited, so host startup does not wait out the startup delay; the loop ends only
            // through serviceCts.
            _ = RunAsync(serviceCts.Token);
            return Task.CompletedTask;
        }

        public async Task StopAsync(CancellationToken cancellationToken)
        {
            await serviceCts.CancelAsync();
        }

        private async Task RunAsync(CancellationToken cancellationToken)
        {
            try
            {
                await Task.Delay(StartupDelay, cancellationToken);

                while (!cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        await SyncOnceAsync(cancellationToken);
                        // Any cycle that completes, including one with nothing to upload, resets
                        // the backoff.
                        consecutiveFailures = 0;
                    }
                    catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    catch (ApiException ex) when (ex.StatusCode == 404)
                    {
                        // Not registered on the portal yet.
                        log.LogDebug("Audit sync: device not registered on portal (404), will retry");
                        // Counting the 404 as a failure makes an unregistered device back off like
                        // any other error.
                        consecutiveFailures++;
                    }
                    catch (Exception ex)
                    {
                        log.LogDebug(ex, "Audit sync failed: {Message}", ex.Message);
                        consecutiveFailures++;
                    }

                    // Example: with consecutiveFailures 2 this waits 5 minutes times 2^2, which is
                    // 20 minutes.
                    await Task.Delay(SyncInterval * Math.Pow(2, Math.Min(consecutiveFailures, MaxBackoffExponent)), cancellationToken);
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Runs one sync cycle right away.
        /// </summary>
        public Task TryFlushAsync(CancellationToken cancellationToken = default) => SyncOnceAsync(cancellationToken);

        private async Task SyncOnceAsync(CancellationToken cancellationToken)
        {
            var maxId = await dataManager.GetMaxAuditId();

            // AuditId below watermark = database restored from backup; re-sync from scratch.
            if (maxId < lastSyncedAuditId)
            {
                log.LogWarning("Audit sync: local max AuditId {MaxId} is below watermark {Watermark} - database restored from backup, resetting watermark", maxId, lastSyncedAuditId);
                // With the watermark at 0, the batches below start again from the first audit row.
                SetWatermark(0);
            }

            // Nothing new since the last upload, so no API token is fetched.
            if (maxId == lastSyncedAuditId)
            {
                return;
            }

            var token = await webServiceClient.GetApiToken();

            for (var batchIndex = 0; batchIndex < MaxBatchesPerCycle; batchIndex++)
            {
                // Checked before each batch, so a stop ends a long sync between uploads.
                cancellationToken.ThrowIfCancellationRequested();

                var batch = await dataManager.ListAuditsAfter(lastSyncedAuditId, BatchSize);
                if (batch.Count == 0)
                {
                    break;
                }

                var entries = batch.Select(x => new AuditEntryModel
                {
                    AuditId = x.AuditId,
                    OccurredAt = x.Created,
                    Type = x.Type,
                    Source = x.Source,
                    UserId = x.UserId,
                    UserName = x.UserName,
                    Details = x.Details,
                    ClientIp = x.ClientIP
                }).ToList();

                var response = await webServiceClient.UploadAuditEntries(entries, token);

                // Runs only after the upload returns, so a throwing upload leaves the watermark
                // unchanged and the same batch is sent next cycle.
                SetWatermark(batch[^1].AuditId);

                log.LogDebug("Audit sync: uploaded {Count} entries through AuditId {Watermark} ({Accepted} new, {Duplicates} duplicates)",
                    batch.Count, lastSyncedAuditId, response.Accepted, response.Duplicates);

                // Fewer rows than requested means no more rows remain after the watermark.
                if (batch.Count < BatchSize)
                {
                    break;
                }

                // Only spaces out full batches; the cap of 50 batches bounds one cycle to 10,000
                // rows.
                await Task.Delay(InterBatchDelay, cancellationToken);
            }
        }

        private int LoadWatermark()
        {
            try
            {
                if (!File.Exists(StateFile))
                {
                    return 0;
                }

                // A file without the key yields 0, and an unreadable or corrupt file also falls
                // through to 0, which means a full re-sync.
                var state = JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(StateFile));
                return state?.GetValueOrDefault("LastSyncedAuditId") ?? 0;
            }
            catch
            {
                return 0;
            }
        }

        private void SetWatermark(int auditId)
        {
            // The in-memory value advances even if the write below fails, so only a later restart
            // would read the older stored value.
            lastSyncedAuditId = auditId;

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(StateFile));
                File.WriteAllText(StateFile, JsonConvert.SerializeObject(new { LastSyncedAuditId = auditId }));
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Audit sync: failed to persist watermark");
            }
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            // The disposed flag makes repeated Dispose calls return before touching the already
            // disposed token source.
            disposed = true;
            serviceCts.Cancel();
            serviceCts.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}

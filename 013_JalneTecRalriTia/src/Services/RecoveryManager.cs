using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Handles offline PIN reset requests.
    /// </summary>
    public class RecoveryManager : IRecoveryManager
    {
        /// <summary>
        /// Maximum wrong responses tolerated against one challenge before it's
        /// scrapped and a fresh one must be requested.
        /// </summary>
        private const int MaxAttemptsPerChallenge = 5;

        /// <summary>
        /// Pacing delay applied every time a response fails to verify, so a
        /// stuck or scripted client is throttled regardless of where the
        /// per-challenge counter has drifted (a stale <c>_system/pin-reset-challenge.json</c>,
        /// a parse race, etc.).
        /// </summary>
        private static readonly TimeSpan FailedAttemptDelay = TimeSpan.FromSeconds(2);

        private readonly ILogger log;
        private readonly IConfigManager configManager;
        private readonly IStorageManager storageManager;
        /// <summary>
        /// One permit serialises every read-modify-write of the challenge file, so two concurrent
        /// requests can't both count the same attempt or both create a challenge.
        /// </summary>
        private readonly SemaphoreSlim mutex = new SemaphoreSlim(1, 1);

        public RecoveryManager(
            ILogger<RecoveryManager> logger,
            IConfigManager configManager,
            IStorageManager storageManager)
        {
            log = logger;
            this.configManager = configManager;
            this.storageManager = storageManager;
        }

        private static string ChallengeFilename => Path.Combine(ApplicationPaths.DataFolder, "_system", "pin-reset-challenge.json");

        /// <summary>
        /// Recovery needs a configured secret; without one, CompleteReset returns NotAvailable
        /// before touching any challenge state.
        /// </summary>
        public bool IsAvailable => !string.IsNullOrEmpty(configManager.RecoverySecret);

        public string DeviceSerial => configManager.CurrentHardwareId;

        /// <summary>
        /// Returns the pending challenge, creating and storing a fresh one when none exists.
        /// </summary>
        public async Task<string> GetOrCreateChallenge()
        {
            await mutex.WaitAsync();
            try
            {
                // A missing or unparseable file both read as null, so a corrupt challenge is
                // silently replaced by a fresh one with the attempt count back at zero.
                ChallengeState? state = ReadState();
                if (state == null)
                {
                    state = new ChallengeState
                    {
                        Challenge = PinResetCode.CreateChallenge(),
                        Attempts = 0,
                        Created = DateTimeOffset.UtcNow,
                    };
                    WriteState(state);
                    log.LogWarning("Offline PIN reset challenge created: {Challenge}", state.Challenge);
                }
                return state.Challenge;
            }
            finally
            {
                mutex.Release();
            }
        }

        /// <summary>
        /// Order matters: the secret is checked first, then the challenge, then the response, and
        /// only a verified response may reset the admin login.
        /// </summary>
        public async Task<PinResetResults> CompleteReset(string responseCode, string newPin)
        {
            await mutex.WaitAsync();
            try
            {
                string? recoverySecret = configManager.RecoverySecret;
                if (string.IsNullOrEmpty(recoverySecret))
                {
                    return PinResetResults.NotAvailable;
                }

                ChallengeState? state = ReadState();
                if (state == null)
                {
                    return PinResetResults.BadChallenge;
                }

                // A null response is verified as an empty string rather than throwing. The secret
                // is stored as base64, so a malformed value throws here and the mutex is still
                // released by the finally block.
                bool valid = PinResetCode.VerifyResponse(
                    Convert.FromBase64String(recoverySecret), DeviceSerial, state.Challenge, responseCode ?? string.Empty);

                if (!valid)
                {
                    // The count is persisted before returning, so a client can't reset it by
                    // reconnecting; on the fifth failure the file is deleted instead and the next
                    // GetOrCreateChallenge issues a new challenge.
                    state.Attempts++;
                    if (state.Attempts >= MaxAttemptsPerChallenge)
                    {
                        File.Delete(ChallengeFilename);
                        log.LogWarning("Offline PIN reset challenge invalidated after {Attempts} failed attempts", state.Attempts);
                    }
                    else
                    {
                        WriteState(state);
                        log.LogWarning("Offline PIN reset response mismatch (attempt {Attempts}/{MaxAttempts})", state.Attempts, MaxAttemptsPerChallenge);
                    }
                    // The failure is audited on every mismatch, including the one that scraps the
                    // challenge.
                    await storageManager.AddAudit(AuditTypes.OfflinePinResetFailed);

                    // Pace failed reset attempts so a stuck or scripted client
                    // can't hammer the recovery endpoint at HTTP request rate
                    // regardless of the per-challenge counter's current value.
                    // The 2 s delay is small enough for a human typo to feel
                    // transparent, but caps the worst-case throughput at
                    // ~30 tries/min.
                    await Task.Delay(FailedAttemptDelay);

                    // BadChallenge tells the caller the old challenge is gone and a new one must
                    // be requested; BadResponse means it is still usable.
                    return state.Attempts >= MaxAttemptsPerChallenge
                        ? PinResetResults.BadChallenge
                        : PinResetResults.BadResponse;
                }

                bool ok = await storageManager.ResetAdminLogin(newPin, AuditSources.Recovery);
                if (!ok)
                {
                    // The challenge is kept here, so the same verified response can be retried
                    // once an enabled admin exists.
                    log.LogError("Offline PIN reset code verified but no enabled admin user found");
                    return PinResetResults.Failure;
                }

                // Deleting only after a successful reset makes each challenge single-use.
                File.Delete(ChallengeFilename);
                log.LogWarning("Offline PIN reset completed, admin login reset via portal challenge/response");
                return PinResetResults.Success;
            }
            finally
            {
                mutex.Release();
            }
        }

        private static ChallengeState? ReadState()
        {
            if (!File.Exists(ChallengeFilename))
            {
                return null;
            }
            try
            {
                return JsonConvert.DeserializeObject<ChallengeState>(File.ReadAllText(ChallengeFilename));
            }
            catch
            {
                return null;
            }
        }

        private static void WriteState(ChallengeState state)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ChallengeFilename)!);
            File.WriteAllText(ChallengeFilename, JsonConvert.SerializeObject(state, Formatting.Indented));
        }

        private class ChallengeState
        {
            public string? Challenge { get; set; }
            public int Attempts { get; set; }
            public DateTimeOffset Created { get; set; }
        }
    }
}

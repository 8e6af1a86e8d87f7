using Haukcode.SigNet;
using Haukcode.SigNet.Keys;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// This unit's Sig-Net identity and keys, kept in the settings folder: the TUID and the last
    /// session id in signet-state.json, and the root key derived from the onboarding passphrase,
    /// encrypted with the data protection key ring, in signet-keys.dat. Offboarding deletes the
    /// keys and keeps the identity.
    /// </summary>
    public class SigNetStateStore : ISessionIdStore
    {
        private const ushort ManufacturerId = 1860;
        private const string StateFileName = "signet-state.json";
        private const string KeysFileName = "signet-keys.dat";

        private readonly string folder;
        private readonly ILogger log;
        private readonly IDataProtector protector;
        private readonly object lockObject = new();
        private State state;

        public SigNetStateStore(string configFolder, ILogger log, string hardwareId, bool isBalena, Tuid? fixedTuid, IDataProtectionProvider dataProtection)
        {
            folder = configFolder;
            this.log = log;
            protector = dataProtection.CreateProtector("SigNet.RootKey");
            state = Read() ?? new State();
            if (fixedTuid is { } tuid)
            {
                state.Tuid = tuid.ToString();
            }
            else if (state.Tuid == null || !Tuid.TryParse(state.Tuid, out _))
            {
                // A static TUID from the hardware id keeps the identity over a reinstall; on
                // BalenaOS the data folder survives updates, so the stored one is kept there too.
                var hash = System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(hardwareId ?? Guid.NewGuid().ToString()));
                state.Tuid = Tuid.CreateStatic(ManufacturerId, BitConverter.ToUInt32(hash, 0) & ~Tuid.DynamicFlag).ToString();
                log.LogInformation("Sig-Net identity {Tuid} created{Balena}", state.Tuid, isBalena ? " on BalenaOS" : string.Empty);
            }
            Write();
        }

        public Tuid Tuid => Tuid.Parse(state.Tuid!);

        public bool IsOnboarded => File.Exists(Path.Combine(folder, KeysFileName));

        public PassphraseValidationResult Onboard(string passphrase)
        {
            var result = PassphraseValidator.Validate(passphrase);
            if (result != PassphraseValidationResult.Valid)
                return result;

            byte[] rootKey = KeyDerivation.DeriveRootKey(passphrase);
            try
            {
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(Path.Combine(folder, KeysFileName), protector.Protect(rootKey));
            }
            finally
            {
                Array.Clear(rootKey);
            }
            log.LogInformation("Sig-Net onboarded as {Tuid}", state.Tuid);
            return result;
        }

        /// <summary>The keys, or null while not onboarded.</summary>
        public SigNetKeys? LoadKeys()
        {
            var path = Path.Combine(folder, KeysFileName);
            if (!File.Exists(path))
                return null;
            byte[] rootKey = protector.Unprotect(File.ReadAllBytes(path));
            try
            {
                return SigNetKeys.FromRootKey(rootKey, Tuid);
            }
            finally
            {
                Array.Clear(rootKey);
            }
        }

        public void Offboard() => Offboard(folder, log);

        /// <summary>Deletes the keys in a settings folder, so the unit is no longer onboarded.</summary>
        public static void Offboard(string settingsFolder, ILogger log)
        {
            var path = Path.Combine(settingsFolder, KeysFileName);
            if (!File.Exists(path))
                return;
            File.Delete(path);
            log.LogInformation("Sig-Net keys removed");
        }

        public uint LoadSessionId()
        {
            lock (lockObject)
                return state.SessionId;
        }

        public void SaveSessionId(uint sessionId)
        {
            lock (lockObject)
            {
                state.SessionId = sessionId;
                Write();
            }
        }

        private State? Read()
        {
            try
            {
                var path = Path.Combine(folder, StateFileName);
                return File.Exists(path) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(path)) : null;
            }
            catch (Exception ex) when (ex is IOException or JsonException)
            {
                log.LogWarning(ex, "Sig-Net state could not be read: {Message}", ex.Message);
                return null;
            }
        }

        private void Write()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, StateFileName), JsonConvert.SerializeObject(state, Formatting.Indented));
        }

        private sealed class State
        {
            public string? Tuid { get; set; }
            public uint SessionId { get; set; }
        }
    }
}

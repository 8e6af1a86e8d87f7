namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Persisted SigNET network state. Key values are registry strings;
    /// <see cref="DeviceId"/> is the only nullable field: null means "not configured".
    /// </summary>
    public sealed class SigNetStateFile
    {
        /// <summary>
        /// Device ID. Null = unset.
        /// </summary>
        public uint? DeviceId { get; set; }

        /// <summary>Session ID. Defaults to 0, a real value, not "unset".</summary>
        public uint SessionId { get; set; }

        /// <summary>Passphrase, plaintext.</summary>
        public string? Passphrase { get; set; }

        /// <summary>Protected-key ciphertext registry value.</summary>
        public string? ProtectedKeys { get; set; }

        /// <summary>Sender Key registry value.</summary>
        public string? SenderKey { get; set; }

        /// <summary>Citizen Key registry value.</summary>
        public string? CitizenKey { get; set; }

        /// <summary>Manager Global Key registry value.</summary>
        public string? ManagerGlobalKey { get; set; }

        /// <summary>Manager Local Key registry value.</summary>
        public string? ManagerLocalKey { get; set; }
    }
}

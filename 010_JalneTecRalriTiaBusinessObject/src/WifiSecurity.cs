namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// How an adopted WiFi network is secured. Enterprise (802.1X) means the
    /// credentials were already provisioned on the device outside JalneTec, so
    /// switching back to them does not need to re-supply anything.
    /// </summary>
    public enum WifiSecurity
    {
        /// <summary>
        /// Open needs no credentials, the PSK and SAE variants need a passphrase, and Enterprise
        /// needs nothing re-supplied.
        /// </summary>
        Open,
        WpaPsk,
        Wpa3Sae,
        Enterprise,
    }
}

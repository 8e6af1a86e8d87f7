using System;

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines the response model for the managed unit's internet-passthrough status.
    /// </summary>
    public class InternetPassthroughStatusModel
    {

        /// <summary>
        ///   Gets or sets a value indicating whether the unit can run the passthrough helper (the Network package is installed).
        /// </summary>
        public bool Supported { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the, unit's internet passthrough is active.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        ///   Gets or sets the configured helper IP address, if known.
        /// </summary>
        public string HelperAddress { get; set; }

        /// <summary>
        ///   Gets or sets the configured helper's SOCKS port.
        /// </summary>
        public int HelperPort { get; set; }

        /// <summary>
        ///   Gets or sets when passthrough was last activated, if it's been activated.
        /// </summary>
        public DateTime? ActivatedUtc { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the helper's SOCKS5 server answered a probe.
        /// </summary>
        public bool HelperReachable { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether a known remote host answered anonymously through the helper.
        /// </summary>
        public bool InternetReachable { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the helper reports an established VPN.
        /// </summary>
        public bool VpnConnected { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the unit currently has usable internet; i.e. no passthrough is needed.
        /// </summary>
        public bool AlreadyOnline { get; set; }

    }
}

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly model class for an OSC discovery bucket entry (an unknown source the unit has seen).
    /// </summary>
    public class OscDiscoveryEntryModel
    {

        /// <summary>
        ///   Gets or sets the source IP of the discovery entry.
        /// </summary>
        public string SourceIp { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets the last address-path the source was seen sending.
        /// </summary>
        public string LastAddress { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets the time the source was first seen.
        /// </summary>
        public System.DateTimeOffset FirstSeen { get; set; }

        /// <summary>
        ///   Gets or sets the time the source was last seen.
        /// </summary>
        public System.DateTimeOffset LastSeen { get; set; }

        /// <summary>
        ///   Gets or sets the number of matching messages seen since the bucket was last cleared.
        /// </summary>
        public int MessageCount { get; set; }
    }
}

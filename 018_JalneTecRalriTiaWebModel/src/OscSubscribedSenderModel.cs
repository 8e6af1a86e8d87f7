using System;

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a sender the unit is currently subscribed to.
    /// </summary>
    public class OscSubscribedSenderModel
    {

        /// <summary>
        ///   Gets or sets the sender's IP address.
        /// </summary>
        public string SourceIp { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets the sender's name, if it identified itself.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the port the sender streams from (the port to feed back to, by default).
        /// </summary>
        public int SourcePort { get; set; }

        /// <summary>
        ///   Gets or sets the last time the sender sent anything.
        /// </summary>
        public DateTimeOffset LastSeen { get; set; }

        /// <summary>
        ///   Gets or sets the sender's current liveness ... last seen within the watchdog window.
        /// </summary>
        public bool Receiving { get; set; }
    }
}

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly model class for a stored OSC client-origin filter.
    /// </summary>
    public class OscClientModel
    {

        /// <summary>
        ///   Gets or sets the database identifier of the OSC client entry.
        /// </summary>
        public int OscClientId { get; set; }

        /// <summary>
        ///   Gets or sets the friendly display name of the client, if any.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the IP address allowed to send function-call messages (when AnySource is false).
        /// </summary>
        public string SourceIp { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the filter is disabled (any client accepted).
        /// </summary>
        public bool AnySource { get; set; }

        /// <summary>
        ///   Gets or sets the port to send feedback to, if feedback is configured for this client.
        /// </summary>
        public int? FeedbackPort { get; set; }

        /// <summary>
        ///   Gets or sets the hours of inactivity after which the client's feedback routes are dropped (0 disables the timeout).
        /// </summary>
        public int FeedbackTimeoutHours { get; set; } = 24;

        /// <summary>
        ///   Gets or sets a value indicating whether the 1.5-second feedback updates cover this client (outbound control-surface connections only).
        /// </summary>
        public bool SendStatusUpdates { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the client entry is enabled.
        /// </summary>
        public bool Enabled { get; set; } = true;
    }
}

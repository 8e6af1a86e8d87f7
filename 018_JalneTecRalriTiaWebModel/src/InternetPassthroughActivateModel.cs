namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines the request model for activating (or re-targeting) internet passthrough.
    /// </summary>
    public class InternetPassthroughActivateModel
    {

        /// <summary>
        ///   Gets or sets the helper's IP address, as discovered, or manually overriden.
        /// </summary>
        public string Address { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets the helper's SOCKS port (defaults to 1080).
        /// </summary>
        public int Port { get; set; } = 1080;

        /// <summary>
        ///   Gets or sets the helper user's login name, if it enabled authentication.
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        ///   Gets or sets the helper user's password, if it enabled authentication.
        /// </summary>
        public string Password { get; set; }
    }
}

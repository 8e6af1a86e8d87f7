namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines the request model for connecting a managed unit to its internet-passthrough helper.
    /// </summary>
    public class ConnectHelperModel
    {

        /// <summary>
        ///   Gets or sets the selected helper's display name.
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets the selected helper's IP address.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        ///   Gets or sets the helper's API port, if known.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        ///   Gets or sets the helper's reported version, if known.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the helper requires authentication.
        /// </summary>
        public bool AuthRequired { get; set; }
    }
}

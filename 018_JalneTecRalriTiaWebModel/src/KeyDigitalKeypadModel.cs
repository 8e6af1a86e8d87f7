namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines the request model for connecting the Key Digital keypad device.
    /// </summary>
    public class KeyDigitalKeypadModel
    {

        /// <summary>
        ///   Gets or sets the device name (or friendly name) so one keypad can be distinguished from another.
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets the keypad's IP address.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        ///   Gets or sets the TCP port number the keypad's control protocol listens on.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        ///   Gets or sets the keypad's MAC address.
        /// </summary>
        public string MacAddress { get; set; }
    }
}

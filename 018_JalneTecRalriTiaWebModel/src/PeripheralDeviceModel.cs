namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a user-pickable peripheral device, sourced from both the network-device and USB/serial discovery sweeps,
    ///   with a Selector (and optional device-path) to be paired with a DataSheetOutput OutputInstanceId.
    /// </summary>
    public class PeripheralDeviceModel
    {

        /// <summary>
        ///   Gets or sets the peripheral's device key for network devices (its serial number, MAC address, or "host:port"); null for a USB serial peripheral.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        ///   Gets or sets the peripheral's USB-serial device's UniqueId ("serialNumber|manufacturer|productDescription"); null for network devices.
        /// </summary>
        public string UniqueId { get; set; }

        /// <summary>
        ///   Gets or sets the device's friendly name/model.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        ///   Gets or sets the peripheral's device family (such as "Enttec"), or empty if unclassified.
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        ///   Gets or sets the peripheral's family (such as "Enttec" or "Other") shown as the second grouping level in the picker; empty if unclassified.
        /// </summary>
        public string Family { get; set; }

        /// <summary>
        ///   Gets or sets the peripheral's connection type: network, usb-serial-DMX, usb-serial-Admin.
        /// </summary>
        public string ConnectionType { get; set; }

        /// <summary>
        ///   Gets or sets the device's IP address and port ("#.#.#.#:port-number", network devices only).
        /// </summary>
        public string IPAddress { get; set; }

        /// <summary>
        ///   Gets or sets the device's MAC address (network devices only).
        /// </summary>
        public string MacAddress { get; set; }

        /// <summary>
        ///   Gets or sets the serial number of the network or USB device.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        ///   Gets or sets the USB serial device path (USB-Serial devices only).
        /// </summary>
        public string DevicePath { get; set; }

        /// <summary>
        ///   Gets or sets the USB serial device's ShortName (USB-Serial devices only).
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        ///   Gets or sets the USB serial device's LongName (USB-Serial devices only).
        /// </summary>
        public string LongName { get; set; }

        /// <summary>
        ///   Gets or sets the USB serial device's Manufacturer field (USB-Serial devices only).
        /// </summary>
        public string Manufacturer { get; set; }

        /// <summary>
        ///   Gets or sets the USB serial device's ProductName field (USB-Serial devices only).
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        ///   Gets or sets the USB serial device's ModelName field (USB-Serial devices only).
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        ///   Gets or sets a value for bound devices, network devices are always unbound and can be paired with 1 or more output ports and universe mappings.
        /// </summary>
        public bool InUse { get; set; }
    }
}

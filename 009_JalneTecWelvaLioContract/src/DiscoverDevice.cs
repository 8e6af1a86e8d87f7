/*
 * Holds the settable details of a discovered device: name, manufacturer and model strings, MAC
 * bytes, IP address, universe ids, firmware string, ESTA code and device type.
 */
using System.Collections.Generic;
using System.Net;

using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio.Contract
{
    public class DiscoverDevice
    {
        public byte[] MacAddress { get; set; }

        public string ShortName { get; set; }

        public string LongName { get; set; }

        public string Manufacturer { get; set; }

        public string ProductName { get; set; }

        public string ModelNumber { get; set; }

        public string ModelName { get; set; }

        public DiscoverDeviceTypes Type { get; set; }

        /// <summary>
        /// Of its reference-type properties, only this one starts non-null, as an empty list.
        /// </summary>
        public List<PortBinding> PortBindings { get; set; } = new();

        public IPAddress IPAddress { get; set; }

        public int[] UniverseIds { get; set; }

        public string FirmwareVersion { get; set; }

        public ushort EstaCode { get; set; }
    }
}

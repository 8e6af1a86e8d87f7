/*
 * Describes a peripheral found by network discovery or created from a type and an identifier. The
 * DiscoverDevice constructor copies names, address, universes and port bindings, formats the MAC,
 * chooses the protocol list and builds Key. The second constructor only sets Key and Type.
 * DisplayName, Description and UniqueId are computed each time they are read from whichever fields
 * are filled. FormatUniverseIds compresses universe lists for Description.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject
{
    public class PeripheralDevice
    {
        private const ushort DmxKingEstaCode = 0x6A6B;

        /// <summary>
        /// Key can be set only inside the constructors, so it stays fixed for the life of the
        /// object and always has the form "{Type}:{id}".
        /// </summary>
        public string Key { get; private init; }
        public string SerialNumber { get; set; }
        public string DevicePath { get; set; }
        public string MacAddress { get; set; }
        public string Manufacturer { get; set; }
        public string ProductName { get; set; }
        public string ModelName { get; set; }
        public string ShortName { get; set; }
        public string LongName { get; set; }
        public string DisplayName => GetName();
        /// <summary>
        /// Fallback order is LongName, then ShortName, then "ProductName ModelName", then ModelName
        /// alone. ProductName "X" with ModelName "Y" gives "X Y", but a ProductName without a
        /// ModelName gives an empty string.
        /// </summary>
        private string GetName()
        {
            if (!string.IsNullOrEmpty(LongName))
                return LongName;
            if (!string.IsNullOrEmpty(ShortName))
                return ShortName;
            if (!string.IsNullOrEmpty(ProductName) && !string.IsNullOrEmpty(ModelName))
                return ProductName + " " + ModelName;
            return string.IsNullOrEmpty(ModelName) ? string.Empty : ModelName;
        }
        /// <summary>
        /// Each section is appended only when its data is present. For example: "Node,
        /// Art-Net/sACN, Univ: 1-3, FW: 1.2".
        /// </summary>
        public string Description
        {
            get
            {
                string s = GetName();

                if (Protocols != null && Protocols.Length > 0)
                    s += ", " + string.Join("/", Protocols);

                if (UniverseIds != null && UniverseIds.Length > 0)
                    s += ", Univ: " + FormatUniverseIds(UniverseIds);

                if (!string.IsNullOrEmpty(FirmwareVersion))
                    s += ", FW: " + FirmwareVersion;

                return s;
            }
        }

        /// <summary>
        /// Formats a list of universe ids into a compact range string, e.g. "1-27,29,31-32".
        /// Contiguous runs of 3 or more ids collapse to "first-last"; runs of up to
        /// two are listed individually.
        /// Input is expected to contain valid universe ids.
        /// </summary>
        private static string FormatUniverseIds(int[] ids)
        {
            if (ids.Length == 0)
                return string.Empty;

            // Sorting and removing duplicates before scanning lets a run continue past repeated
            // ids: {3,1,2,2,5} becomes [1,2,3,5].
            int[] sorted = ids.OrderBy(x => x).Distinct().ToArray();
            var parts = new List<string>();

            for (int i = 0; i < sorted.Length; i++)
            {
                int start = sorted[i];
                int end = start;
                // Extends the run while the next id is exactly one higher. Because i is advanced
                // inside this loop, the outer loop resumes after the run.
                while (i + 1 < sorted.Length && sorted[i + 1] == end + 1)
                {
                    i++;
                    end = sorted[i];
                }

                // A difference of 2 or more means at least three ids, so [1,2,3,5,6] gives
                // "1-3,5,6".
                if (end - start >= 2)
                    parts.Add($"{start}-{end}");
                else
                {
                    parts.Add(start.ToString());
                    if (end != start)
                        parts.Add(end.ToString());
                }
            }

            return string.Join(",", parts);
        }

        /// <summary>
        /// A best-effort stable value that uniquely identifies the device
        /// </summary>
        public string UniqueId
        {
            // Preference order is IP address, then serial number, then MAC address. The result is
            // empty when none of them is set.
            get
            {
                if (IPAddress != null)
                    return IPAddress.ToString();
                if (!string.IsNullOrEmpty(SerialNumber))
                    return SerialNumber;
                if (!string.IsNullOrEmpty(MacAddress))
                    return MacAddress;
                return string.Empty;
            }
        }

        public PeripheralDeviceTypes Type { get; set; }
        public PeripheralDeviceStatuses Status { get; set; }
        public PeripheralDeviceConnections Connection { get; set; }
        public IPAddress IPAddress { get; set; }
        public int[] UniverseIds { get; set; }
        public string[] Protocols { get; set; }
        public string FirmwareVersion { get; set; }
        /// <summary>
        /// Driver API version reported by the device (e.g. FTDI libftd2xx version).
        /// </summary>
        public string ApiVersion { get; set; }
        /// <summary>
        /// True when some currently loaded output is created from this device. Not persisted.
        /// </summary>
        public bool InUse { get; set; }
        /// <summary>
        /// Ready-to-use output specifications this device offers (each pairs the adapter's port
        /// transport with this device as the DeviceId it talks through), derived from the
        /// discovery plugin's <see cref="DiscoverDevice.PortBindings"/>.
        /// </summary>
        public IReadOnlyList<PortBinding> PortBindings { get; set; } = [];

        /// <summary>
        /// Every device built here is marked as a Network connection. For a DiscoverDeviceTypes
        /// value other than ArtNet or sACN, Type keeps its default value.
        /// </summary>
        public PeripheralDevice(DiscoverDevice input)
        {
            Connection = PeripheralDeviceConnections.Network;
            switch (input.Type)
            {
                case JalneTec.WelvaLio.Contract.DiscoverDeviceTypes.ArtNet:
                    Type = PeripheralDeviceTypes.ArtNet;
                    break;
                case JalneTec.WelvaLio.Contract.DiscoverDeviceTypes.sACN:
                    Type = PeripheralDeviceTypes.sACN;
                    break;
            }

            IPAddress = input.IPAddress;
            // UniverseIds is never null after this constructor.
            UniverseIds = input.UniverseIds ?? System.Array.Empty<int>();
            // Each MAC element is written as two uppercase hex digits joined by colons, so the
            // bytes 0x0A and 0xFF become "0A:FF".
            MacAddress = string.Join<string>( ':', input.MacAddress.Select( x => x.ToString( "X2")));
            // Builds the same hex digits without separators, for use in Key.
            var uniqueMacAddress = string.Concat(input.MacAddress.Select(x => x.ToString("X2")));
            ShortName = input.ShortName;
            LongName = input.LongName;
            Manufacturer = input.Manufacturer;
            ProductName = input.ProductName;
            ModelName = input.ModelName;
            FirmwareVersion = input.FirmwareVersion;
            // When the input has no bindings, or a null list, the empty default list is kept.
            if (input.PortBindings is { Count: > 0 })
                PortBindings = input.PortBindings;
            // An Art-Net device whose EstaCode equals DmxKingEstaCode is listed as supporting both
            // Art-Net and sACN. Other discovery types leave Protocols null.
            Protocols = input.Type switch
            {
                JalneTec.WelvaLio.Contract.DiscoverDeviceTypes.ArtNet => input.EstaCode == DmxKingEstaCode
                    ? (string[])["Art-Net", "sACN"]
                    : (string[])["Art-Net"],
                JalneTec.WelvaLio.Contract.DiscoverDeviceTypes.sACN => ["sACN"],
                _ => null
            };

            // Type's enum name plus the unseparated MAC, for example "ArtNet:0AFF".
            Key = $"{Type}:{uniqueMacAddress}";
        }

        /// <summary>
        /// Used for devices that are not discovered over the network. Connection and all other
        /// fields stay at their defaults.
        /// </summary>
        public PeripheralDevice(PeripheralDeviceTypes type, string uniqueId)
        {
            Key = $"{type}:{uniqueId}";
            Type = type;
        }
    }
}

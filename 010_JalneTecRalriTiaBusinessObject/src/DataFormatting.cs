using System;
using System.Collections.Generic;
using System.Linq;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Display helpers for universes and stream port types.
    /// </summary>
    public static class DataFormatting
    {
        /// <summary>
        /// Splits a universe id into its Art-Net Net / SubNet / Universe parts.
        /// </summary>
        /// <param name="universeId">1-based universe id.</param>
        /// <returns>
        /// (Net7, SubNet4, Universe4), each in [0, 127] / [0, 15] / [0, 15]
        /// respectively.
        /// </returns>
        public static (byte Net7, byte SubNet4, byte Universe4) GetArtNetAddress3(int universeId)
        {
            // Ids are 1-based. Bits 8-14 of id-1 give Net, bits 4-7 give SubNet and bits 0-3 give
            // Universe. For example, id 300 gives 299 = 0x12B, which is Net 1, SubNet 2, Universe
            // 11.
            var idx = universeId - 1;
            var loHalf = (short)(((idx >> 8) & 0x7F) << 8 | (idx >> 4) & 0x0F);
            return ((byte)((loHalf >> 8) & 0x7F), (byte)(loHalf & 0x0F), (byte)(idx & 0x0F));
        }

        /// <summary>
        /// Compressed "1-5, 7, 9-12" rendering of a set of universe ids.
        /// </summary>
        /// <param name="universes">
        /// Universe ids to render. Non-positive values and duplicates are dropped.
        /// </param>
        /// <returns>
        /// Comma-separated runs (no trailing comma). Returns <c>string.Empty</c>
        /// when <paramref name="universes"/> is empty after filtering and dedup.
        /// </returns>
        public static string FormatUniverseRange(IEnumerable<int> universes)
        {
            // For example, {3, 1, 2, 2, 5, 0} becomes 1, 2, 3, 5 and renders as "1-3, 5".
            var sorted = universes.Where(u => u > 0).Distinct().OrderBy(u => u).ToArray();
            if (sorted.Length == 0) return string.Empty;

            var runs = new List<string>();
            var start = sorted[0];
            var end = sorted[0];
            // The loop runs one step past the end so the final run gets flushed.
            for (int i = 1; i <= sorted.Length; i++)
            {
                if (i < sorted.Length && sorted[i] == end + 1)
                {
                    end = sorted[i];
                    continue;
                }

                runs.Add(start == end ? $"{start}" : $"{start}-{end}");
                if (i < sorted.Length)
                {
                    start = sorted[i];
                    end = sorted[i];
                }
            }
            return string.Join(", ", runs);
        }

        /// <summary>
        /// Human-readable label for a stream input's wire protocol.
        /// </summary>
        public static string GetInputPortTypeDisplay(this StreamPortTypes portType)
        {
            return portType switch
            {
                StreamPortTypes.ArtNet => "Art-Net",
                StreamPortTypes.sACN => "sACN / E1.31",
                StreamPortTypes.DmxSerial => "DMX Serial",
                StreamPortTypes.KiNet => "KiNet",
                StreamPortTypes.SigNet => "Sig-Net",
                _ => "Unknown",
            };
        }

        /// <summary>
        /// Universe label for the wire protocol. Art-Net shows its
        /// Net:SubNet:Universe form in hex; every other protocol shows the
        /// plain 1-based integer.
        /// </summary>
        public static string GetUniverseDisplay(this int input, StreamPortTypes portType)
        {
            if (portType == StreamPortTypes.ArtNet)
            {
                var (net7, subnet, uni) = GetArtNetAddress3(input);
                // For example, id 300 renders as "01:2:B".
                return $"{net7:X2}:{subnet:X1}:{uni:X1}";
            }
            return $"{input}";
        }
    }

    public class DeviceDetails
    {
        public string DeviceId { get; set; }
        public DeviceDetailTypes Type { get; set; }
    }

    /// <summary>
    /// Derives a user-facing device "family" from a PeripheralDevice.
    /// </summary>
    public static class DeviceFamily
    {
        public const string Advatek = "Advatek";
        public const string DmxKing = "DMXking";

        public static string Of(PeripheralDevice device)
        {
            if (device.Type == PeripheralDeviceTypes.Advatek)
            {
                return Advatek;
            }

            if (IsDmxKing(device))
            {
                return DmxKing;
            }

            return device.Type switch
            {
                PeripheralDeviceTypes.ArtNet => "Art-Net",
                PeripheralDeviceTypes.sACN => "sACN",
                PeripheralDeviceTypes.StreamDeck => "Stream Deck",
                PeripheralDeviceTypes.UsbAudio => "USB Audio",
                PeripheralDeviceTypes.JalneTecExtension => "DMX Core Extension",
                _ => "Other",
            };
        }

        /// <summary>
        /// Manufacturer keywords and Art-Net + sACN protocol lists are
        /// treated as a DMXking signature when the device doesn't already
        /// announce itself as PeripheralDeviceTypes.DMXking.
        /// </summary>
        public static bool IsDmxKing(PeripheralDevice device)
        {
            if (device.Type == PeripheralDeviceTypes.DMXking)
            {
                return true;
            }

            // Apart from devices that already report DMXking, only Art-Net devices are inspected.
            if (device.Type != PeripheralDeviceTypes.ArtNet)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(device.Manufacturer))
            {
                // The manufacturer match is a case-insensitive substring match.
                if (device.Manufacturer.Contains("dmxking", StringComparison.OrdinalIgnoreCase)
                    || device.Manufacturer.Contains("jpk", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            var protocols = device.Protocols;
            // The device needs at least two protocols, one naming Art-Net and one naming sACN, in
            // any order.
            if (protocols is { Length: > 1 })
            {
                var hasArtNet = Array.Exists(protocols, p => p.Contains("Art-Net", StringComparison.OrdinalIgnoreCase));
                if (hasArtNet)
                {
                    return Array.Exists(protocols, p => p.Contains("sACN", StringComparison.OrdinalIgnoreCase));
                }
            }

            return false;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject
{
    public class Output : IHasCode
    {
        /// <summary>
        /// Id number of the Output
        /// </summary>
        public int OutputId { get; set; }
        /// <summary>
        /// Name of the Output
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Code name of the Output
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// If true, the output is enabled
        /// </summary>
        public bool Enabled { get; set; } = true;
        /// <summary>
        /// Sub-port number of the output. Values 1-25 are displayed as a letter.
        /// </summary>
        public int SubPort { get; set; } = 1;
        /// <summary>
        /// First cosmos id of this output; the block spans UniverseCount consecutive ids ending at
        /// EndCosmosId.
        /// </summary>
        public int StartCosmosId { get; set; }
        /// <summary>
        /// Inclusive last id, e.g. start 10 with 4 universes gives 13. A count of 0 yields start -
        /// 1.
        /// </summary>
        public int EndCosmosId { get => StartCosmosId + UniverseCount - 1; }
        /// <summary>
        /// The type of protocol output sends, internal enumeration.
        /// </summary>
        public StreamPortTypes OutputType { get; set; }
        /// <summary>
        /// Plugin port type tag (e.g. "ENTTEC-DMX-USB-PRO"). Plugin-owned outputs only.
        /// </summary>
        public string PluginPortType { get; set; }
        /// <summary>
        /// Zero-based index of the matching OutputStreamPortMapping in startup config. Ephemeral —
        /// re-resolved on every DB reload, never persisted.
        /// </summary>
        public int OutputInstanceId { get; set; }
        /// <summary>
        /// Target IP(s) of the DMX stream, comma/semicolon separated.
        /// Each must be a valid IP address.
        /// </summary>
        public string Destination { get; set; }
        /// <summary>
        /// Separate from Destination; GetDestinations and validation read only Destination.
        /// </summary>
        public string DestinationAddress { get; set; }
        public OutputProtocols? OutputProtocol { get; set; }
        /// <summary>
        /// Plugin stream port wire protocol (e.g. "sacn-multicast"). Plugin-owned outputs only.
        /// </summary>
        public string PluginProtocol { get; set; }
        /// <summary>
        /// First sACN universe number of this output.
        /// Reserved/unused for serial outputs (e.g. DMXKing USB PRO, FTDI).
        /// </summary>
        public ushort StartUniverseId { get; set; }
        /// <summary>
        /// The ushort cast wraps on overflow: start 65535 with count 2 gives 0, not 65536.
        /// GetValidationError checks the sum as an int before any cast.
        /// </summary>
        public ushort EndUniverseId { get => (ushort)(StartUniverseId + UniverseCount - 1); }
        /// <summary>
        /// Number of universes; legacy implementations may have many (like DMXKing which allows up to 128 universes)
        /// </summary>
        public int UniverseCount { get; set; }
        /// <summary>
        /// For internal use only. First value in the universes that is included in output.
        /// </summary>
        public int ChannelOffset { get; set; } = 0;
        /// <summary>
        /// Id of the Zone used to determine fixture selection
        /// </summary>
        public int? ZoneId { get; set; }

        /// <summary>
        /// Builds the short label shown for this output. An enabled output in a fault status gets a
        /// status phrase; any other status, or a disabled output, falls through to the id mapping
        /// text.
        /// </summary>
        public string GetDescriptionText(OutputStatuses status)
        {
            if (Enabled)
            {
                switch (status)
                {
                    case OutputStatuses.NotOperational:
                        return "Not Operational";
                    case OutputStatuses.Conflict:
                        return "Configuration Conflict";
                    case OutputStatuses.Unavailable:
                        return "Unavailable";
                    case OutputStatuses.RoutingConflict:
                        return "Routing Conflict";
                }
            }

            // Disabled outputs keep their mapping text but carry this prefix.
            var disabledFlag = Enabled ? string.Empty : "҂ ";
            if (SingleUniverse)
            {
                // Sub-ports 1-25 map to letters by adding 64, so 1 gives 'A' and 25 gives 'Y'. Any
                // other value, including 0, prints as a number.
                if( SubPort > 0 && SubPort < 26 )
                    return $"{disabledFlag}{StartCosmosId}={((char)(SubPort + 64))}"; //convert subport number to letter
                else
                    return $"{disabledFlag}{StartCosmosId}={SubPort}";
            }

            // Single-universe text uses the raw number, with no type-specific formatting.
            if( UniverseCount == 1)
                return $"{disabledFlag}{StartCosmosId}={StartUniverseId}";

            // Range form, e.g. cosmos 10-13 with universes 5-8, with each universe end formatted
            // for the output type.
            return $"{disabledFlag}{StartCosmosId}-{EndCosmosId}={DataFormatting.GetUniverseDisplay(StartUniverseId, OutputType)}-{DataFormatting.GetUniverseDisplay(EndUniverseId, OutputType)}";
        }

        /// <summary>
        /// True when the output type has no selectable DMX universe, so validation skips
        /// the StartUniverseId/UniverseCount checks.
        /// </summary>
        public bool SingleUniverse => 
            OutputType == StreamPortTypes.DmxKingUsbPro ||
            OutputType == StreamPortTypes.FtdiOpen ||
            OutputType == StreamPortTypes.ArtNet;

        /// <summary>
        /// Returns a validation error message, or null if all fields are valid.
        /// Checks universe ID is within range for the output type, universe count is
        /// at least 1 (when configurable), and every destination entry is a valid IP address.
        /// Does NOT check whether the universe is already used by another output.
        /// </summary>
        public string GetValidationError()
        {
            // Universe range and size are only configurable for outputs that carry a DMX universe.
            var maxUniverseId = StreamPortOutput.GetMaxUniverseId(OutputType);
            // Single-universe types skip all universe checks, so their StartUniverseId and
            // UniverseCount are never checked here.
            if (!SingleUniverse)
            {
                if (maxUniverseId > 0) // 0 means no limit
                {
                    // A start of 0 is rejected only when the type has a limit; with no limit,
                    // neither start nor count is checked.
                    if( StartUniverseId < 1)
                        return $"Start Universe Id must be between 1 and {maxUniverseId}";
                    if( UniverseCount < 1)
                        return "Universe Count must be at least 1";

                    // Computed as an int so the sum cannot wrap. For example, start 510 with count
                    // 5 gives 514, which is rejected when the max is 512.
                    int lastUniverse = StartUniverseId + UniverseCount - 1;
                    if (lastUniverse > maxUniverseId)
                        return
                            $"The last universe ({lastUniverse}) is past the highest universe id {maxUniverseId}";
                }
            }

            // Destination may hold several comma/semicolon-separated unicast targets.
            foreach (string entry in SplitDestinations(Destination))
            {
                // The first bad entry is reported and checking stops there. A null or blank
                // Destination passes, since it yields no entries.
                if (!IPAddress.TryParse(entry, out _))
                    return $"Destination IP '{entry}' is not a valid IP address";
            }

            // Null means valid. Callers test for null, not for an empty string.
            return null;
        }

        /// <summary>
        /// Parses <see cref="Destination"/> into the deduplicated list of unicast target
        /// addresses (preserving order). Entries that do not parse are skipped — callers
        /// should surface failures through <see cref="GetValidationError"/> first.
        /// </summary>
        public IReadOnlyList<IPAddress> GetDestinations()
        {
            var addresses = new List<IPAddress>();
            foreach (string entry in SplitDestinations(Destination))
            {
                if (IPAddress.TryParse(entry, out IPAddress address) && !addresses.Contains(address))
                    addresses.Add(address);
            }
            return addresses;
        }

        /// <summary>
        /// Splits a comma/semicolon/whitespace separated destination string into trimmed,
        /// non-empty tokens. The one definition of the list syntax, shared by validation,
        /// normalization and GetDestinations().
        /// </summary>
        public static IEnumerable<string> SplitDestinations(string destination)
        {
            if (string.IsNullOrWhiteSpace(destination))
                return Array.Empty<string>();

            return destination.Split(new[] { ',', ';', ' ', '\t', '\r', '\n' },
                StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }

        /// <summary>
        /// Trims element whitespace and deduplicates the destination list (keeping order),
        /// joining with ", ". Returns null when no non-empty entries remain. Does not
        /// validate — run GetValidationError first to reject malformed entries.
        /// </summary>
        public static string NormalizeDestination(string destination)
        {
            var entries = SplitDestinations(destination).Distinct().ToList();
            // Returns null, not "", so an all-blank destination is stored as absent.
            return entries.Count == 0 ? null : string.Join(", ", entries);
        }

        /// <summary>
        /// Identifier of a Device (e.g. a specific FTDI or DMXKing USB PRO on the local machine) to be used for sending data
        /// </summary>
        public string PortId { get; set; }

        /// <summary>
        /// Identifies the hardware device assigned to this output (e.g. "dmxking:serial:xxx" or "ftdi:dev:0").
        /// PortId is the transport port; DeviceId is the logical device that owns the transport connection.
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// Adapter-specific settings. For DMXKing USB PRO outputs, holds e.g. dmxking.operational (true for PRO-DMX)
        /// and dmxking.portA (serial number of the physical ASYNC board backing port A, for firmware updates).
        /// </summary>
        public Dictionary<string, string> Options { get; set; }

        /// <summary>
        /// Controls whether background sACN synchronization packets are sent (EnttecDmxUsbProDriver only).
        /// For other drivers the flag is stored but has no effect.
        /// </summary>
        public bool SendSync { get; set; } = false;

        /// <summary>
        /// Priority of Outgoing Communication. Range from 0-200 is valid value range and the default value is 100
        /// </summary>
        public byte SendPriority { get; set; } = 100;

        /// <summary>
        /// The physical device this output was generated from, if any.
        /// At most one output is generated per peripheral, so this key is unique to the output.
        /// </summary>
        public string SourceDeviceKey { get; set; }

        /// <summary>
        /// Identifies the port on SourceDeviceKey this output was generated from.
        /// For a serial device, DMXKing's ItemId (which adapter port this is) or FTDI's Port (which device).
        /// </summary>
        public string SourceSelector { get; set; }

        /// <summary>
        /// When the source device was discovered, UTC.
        /// </summary>
        public DateTimeOffset? SourceCreatedUtc { get; set; }
    }
}

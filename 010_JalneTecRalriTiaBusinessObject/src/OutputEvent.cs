using System;
using System.Net;
using Humanizer;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// An action fired over a network protocol, a DMX channel or a plugin. Which fields are used
    /// depends on Type.
    /// </summary>
    public class OutputEvent : DataEntity, IHasCode
    {
        public int OutputEventId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public OutputEventTypes Type { get; set; }
        public string Destination { get; set; }
        /// <summary>
        /// OSC = OSC target, HTTP = request path on the destination; empty for raw UDP, TCP, and DMX Channel.
        /// </summary>
        public string Address { get; set; }
        public string Payload { get; set; }
        /// <summary>
        /// TCP port for UDP/TCP; DMX Serial adapter for DMX Channel; otherwise may be unused.
        /// </summary>
        public int Port { get; set; }
        /// <summary>
        /// DMX Channel only: universe. 
        /// </summary>
        public int UniverseId { get; set; }
        /// <summary>
        /// DMX Channel only: DMX slot of the first payload value
        /// </summary>
        public int Channel { get; set; }
        public string ExternalId { get; set; }
        public string PluginName { get; set; }
        /// <summary>
        /// Only these two types carry a level value.
        /// </summary>
        public bool HasLevel =>
            Type is OutputEventTypes.DigitalOutput or OutputEventTypes.DmxChannel;
        public bool Inverted { get; set; }
        public bool IgnoreBlackout { get; set; }
        /// <summary>
        /// When segment is sent to a Satellite Unit (e.g. OutputPort) this tells Portal API Id
        /// of the unit that supposed to consume the message. Microcontroller shall ignore
        /// segment if it came from the wrong Satellite Unit
        /// </summary>
        public int? SatelliteUnitApiId { get; set; }
        public bool Enabled { get; set; } = true;
        public int PulseWidthMS { get; set; } = 1000;

        public System.Net.IPAddress GetDestinationAsIP()
        {
            // An IP literal is taken as is. "localhost" in any case maps to loopback; any other
            // host name returns null and is not resolved.
            if (IPAddress.TryParse(Destination, out IPAddress ipAddress))
                return ipAddress;
            if (string.Equals(Destination, "localhost", StringComparison.OrdinalIgnoreCase))
                return IPAddress.Loopback;
            return null;
        }

        /// <summary>
        /// A short text description of the output event, suitable for displaying in a UI.
        /// </summary>
        public string DescriptionText
        {
            get
            {
                switch (Type)
                {
                    case OutputEventTypes.UDP:
                        return $"UDP port {Port}";
                    case OutputEventTypes.TCP:
                        return $"TCP port {Port}";
                    case OutputEventTypes.OSC:
                        return $"OSC at {Address}";
                    case OutputEventTypes.HTTP:
                        return $"HTTP at {Address}";
                    case OutputEventTypes.MQTT:
                        return $"MQTT at {Address}";
                    case OutputEventTypes.DmxChannel:
                        // Counts the payload values to size the channel span. An empty payload
                        // still counts as one channel.
                        int payloadCount = Math.Max(1, (Payload ?? string.Empty)
                            .Split(new[] { ',', ';', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length);
                        // For example, channel 10 with payload "1,2,3" shows "chn 10-12".
                        string span = payloadCount == 1
                            ? $"chn {Channel}"
                            : $"chn {Channel}-{Channel + payloadCount - 1}";
                        return $"DMX universe {UniverseId}, {span}";
                    case OutputEventTypes.ArtNet:
                    case OutputEventTypes.sACN:
                    case OutputEventTypes.DmxSerial:
                        return $"{Type.Humanize()} (not supported, use DMX Channel)";
                    case OutputEventTypes.DigitalOutput:
                        string satelitePostfix = SatelliteUnitApiId.HasValue ? " on a Satellite Unit" : "";
                        // Digital outputs reuse UniverseId as the port number.
                        return $"Digital Output port {UniverseId}{satelitePostfix}";
                    case OutputEventTypes.Plugin:
                        return $"{PluginName}: {Address}";
                    default:
                        return Type.Humanize() ?? "";
                }
            }
        }
    }
}

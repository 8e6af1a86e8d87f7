using Destructurama.Attributed;
using System.Diagnostics.CodeAnalysis;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A resolved channel range that writes its value into a 512-slot DMX universe buffer.
    /// </summary>
    public class FixtureChannelRange
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public int Channel { get; set; }

        public FixtureRange Range { get; set; }

        public bool IsFine { get; set; }

        public FixtureFunctions Function { get; set; }

        /// <summary>
        /// The specific beam this channel is assigned to (e.g. RGB1, RGB2).
        /// Null when this channel is not beam-specific.
        /// </summary>
        public int? Beam { get; set; }

        /// <summary>
        /// The fallback value to use when using multiple different fixtures in a group.
        /// Null when no fallback value is set.
        /// </summary>
        public byte? FallbackValue { get; set; }

        public void PopulateDmxData(Span<byte> dmxData, int startChannel, double value)
        {
            // Channel is an offset added to the 1-based start. For example, start 10 and Channel 2
            // give DMX channel 12, which is written at index 11.
            int targetDmxChannel = startChannel + Channel;
            // Channels beyond 512 are dropped without an error. There is no check for a result
            // below 1.
            if (targetDmxChannel > 512)
            {
                return;
            }

            byte v = Range.GetValue(value);

            dmxData[targetDmxChannel - 1] = v;
        }

        /// <summary>
        /// Works like PopulateDmxData but writes the byte unchanged, without mapping it through the
        /// range.
        /// </summary>
        public void PopulateDmxDataRaw(Span<byte> dmxData, int startChannel, byte value)
        {
            int targetDmxChannel = startChannel + Channel;
            if (targetDmxChannel > 512)
            {
                return;
            }
            dmxData[targetDmxChannel - 1] = value;
        }
    }
}

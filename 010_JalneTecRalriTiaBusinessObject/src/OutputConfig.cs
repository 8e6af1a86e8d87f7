using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Per-output runtime settings. Call Validate after loading, since the setters accept any
    /// value.
    /// </summary>
    public class OutputConfig
    {
        /// <summary>
        /// Setting to frequncy 0 makes the system update at device's native rate.
        /// Negative numbers are special instructions, e.g. set the frequency to highest frequency device uses.
        /// </summary>
        public double OutputFrequency { get; set; } = 40.0;
        /// <summary>
        /// Int view for binding. Reading it truncates the fraction, so 40.9 reads as 40.
        /// </summary>
        [JsonIgnore]
        public int OutputFrequencyInt { get => (int)OutputFrequency; set => OutputFrequency = value; }

        public EndOfDataOperations EndOfDataOperation { get; set; } = EndOfDataOperations.RepeatLast;
        public byte FixtureControlPriority { get; set; } = 100;
        /// <summary>
        /// The byte cast wraps instead of clamping: 300 becomes 44, and 44 then passes Validate's
        /// range check.
        /// </summary>
        [JsonIgnore]
        public int FixtureControlPriorityInt { get => FixtureControlPriority; set => FixtureControlPriority = (byte)value; }

        public StreamPortTypes InputPortType { get; set; } = StreamPortTypes.sACN;
        public byte InputPriority { get; set; } = 100;
        /// <summary>
        /// Same wrapping byte cast as FixtureControlPriorityInt, so out-of-range ints should be
        /// rejected before setting.
        /// </summary>
        [JsonIgnore]
        public int InputPriorityInt { get => InputPriority; set => InputPriority = (byte)value; }
        public bool OverrideInputPriority { get; set; }
        /// <summary>
        /// Milliseconds. Validate keeps it within InputLossTimeoutMSMin to InputLossTimeoutMSMax,
        /// 100 to 60000.
        /// </summary>
        public int InputLossTimeoutMS { get; set; } = 2500;
        public const int InputLossTimeoutMSMin = 100;
        public const int InputLossTimeoutMSMax = 60_000;
        public InputLossOperations InputLossOperation { get; set; }

        public string SerialPortName { get; set; }
        public bool OptimizeSend { get; set; } = true;
        /// <summary>
        /// Priority of outgoing communication.
        /// </summary>
        public byte SendPriority { get; set; } = 100;
        public bool MasterDimmerAppliedToCues { get; set; }
        public bool MasterDimmerAppliedToRouting { get; set; }
        public bool OutputMute { get; set; }
        public SerialPassthruFunctions SerialPassthruFunction { get; set; }
        public enum SerialPassthruFunctions
        {
            None,
            [Description("From A to B")] FromAToB,
            [Description("From B to A")] FromBToA
        }

        /// <summary>
        /// Tells if Merge Mode should be LTP or HTP
        /// </summary>
        public MergeModes MergeMode { get; set; }

        /// <summary>
        /// Controls whether incoming DMX input data should be routed to output fixtures.
        /// </summary>
        public bool RoutingEnabled { get; set; }

        /// <summary>
        /// Set to true once this output's InputPortType has been remapped from a Meadow enum integer
        /// to a StreamPortTypes value. Prevents re-migration on subsequent loads.
        /// </summary>
        public bool InputPortTypeMigrated { get; set; }

        /// <summary>
        /// Set to true once the OutputMapping InputMappingPortTypes have been copied from the legacy
        /// OutputProfile.InputPortType. Separate from InputPortTypeMigrated so that configs already
        /// migrated by the first pass still receive the mapping-type copy on the next load.
        /// </summary>
        public bool InputMappingPortTypeMigrated { get; set; }

        /// <summary>
        /// Clamps out-of-range values to valid bounds so downstream engines do not receive invalid configuration.
        /// </summary>
        public void Validate(ILogger log)
        {
            // A byte cannot be negative, so only 0 and 201-255 reach this branch. Clamping turns 0
            // into 1 and 255 into 200.
            if (FixtureControlPriority < 1 || FixtureControlPriority > 200)
            {
                log.LogWarning("FixtureControlPriority {FixtureControlPriority} is out of range (1-200), clamping", FixtureControlPriority);
                FixtureControlPriority = Math.Clamp(FixtureControlPriority, (byte)1, (byte)200);
            }
            if (InputPriority < 1 || InputPriority > 200)
            {
                log.LogWarning("InputPriority {InputPriority} is out of range (1-200), clamping", InputPriority);
                InputPriority = Math.Clamp(InputPriority, (byte)1, (byte)200);
            }
            // For example, 50 becomes 100 and 120000 becomes 60000.
            if (InputLossTimeoutMS < InputLossTimeoutMSMin || InputLossTimeoutMS > InputLossTimeoutMSMax)
            {
                log.LogWarning("InputLossTimeoutMS {InputLossTimeoutMS} is out of range ({Min}-{Max}), clamping", InputLossTimeoutMS, InputLossTimeoutMSMin, InputLossTimeoutMSMax);
                InputLossTimeoutMS = Math.Clamp(InputLossTimeoutMS, InputLossTimeoutMSMin, InputLossTimeoutMSMax);
            }
            // Only these four types are accepted as input sources; any other value, including an
            // unmigrated legacy integer, falls back to sACN.
            switch (InputPortType)
            {
                case StreamPortTypes.sACN:
                case StreamPortTypes.ArtNet:
                case StreamPortTypes.sACNInput:
                case StreamPortTypes.ArtNetInput:
                    break;
                default:
                    log.LogWarning("InputPortType {InputPortType} cannot receive input, using sACN", InputPortType);
                    InputPortType = StreamPortTypes.sACN;
                    break;
            }
        }
    }
}

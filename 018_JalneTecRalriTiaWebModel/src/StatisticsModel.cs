/*
 * Statistics response tree of plain DTOs: device load, output and input summaries with nested
 * per-protocol, per-port, per-source and per-universe rows, recent errors and an optional history.
 * Only History and the two Universes lists are left out of JSON when null; every other nullable
 * member is written as null.
 */
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel
{
    /// <summary>
    /// Inherits BaseResponse, so its members are serialized alongside the statistics.
    /// </summary>
    public class StatisticsResponse : BaseResponse
    {
        /// <summary>
        /// System.Text.Json writes a DateTime as an ISO 8601 string, with a trailing Z when its
        /// Kind is Utc.
        /// </summary>
        public DateTime TimestampUtc { get; set; }

        public int DetailUniverseThreshold { get; set; }
        public DeviceStatisticsModel Device { get; set; }
        public OutputStatisticsModel Output { get; set; }
        public InputStatisticsModel Input { get; set; }
        /// <summary>
        /// Not marked to be skipped, so a null list is written as JSON null.
        /// </summary>
        public IList<StatisticsErrorModel> LastErrors { get; set; }

        /// <summary>
        /// Left null to drop the history key from the payload entirely.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public StatisticsHistoryModel? History { get; set; }
    }

    /// <summary>
    /// The temperatures are nullable and written as null when unset; usage, memory and uptime
    /// default to zero.
    /// </summary>
    public class DeviceStatisticsModel
    {
        [FixedDecimals(1)]
        public double? CpuTemperatureC { get; set; }
        [FixedDecimals(1)]
        public double? CpuTemperatureMinC { get; set; }
        [FixedDecimals(1)]
        public double? CpuTemperatureMaxC { get; set; }
        [FixedDecimals(1)]
        public double? BoardTemperatureC { get; set; }
        [FixedDecimals(1)]
        public double SysCpuUsage { get; set; }
        [FixedDecimals(1)]
        public double AppCpuUsage { get; set; }
        public int SysMemoryUsageMB { get; set; }
        public int SysMemoryTotalMB { get; set; }
        public int AppMemoryUsageMB { get; set; }
        [FixedDecimals(1)]
        public double AppUpTimeH { get; set; }
        [FixedDecimals(1)]
        public double SysUpTimeH { get; set; }
    }

    /// <summary>
    /// Lifetime counters such as PlayedFrames are long, while rates and percentiles are doubles.
    /// </summary>
    public class OutputStatisticsModel
    {
        public bool Active { get; set; }
        [FixedDecimals(1)]
        public double OutputHz { get; set; }
        [FixedDecimals(1)]
        public double ConfiguredHz { get; set; }
        public bool OptimizeSend { get; set; }
        public int UniverseCount { get; set; }
        public long PlayedFrames { get; set; }
        public long OverwrittenInputFrames { get; set; }
        /// <summary>
        /// A free string, as in the protocol rows; the three health percentages are separate
        /// integers with no constraint tying them together here.
        /// </summary>
        public string TrafficLight { get; set; }
        public int HealthGreenPercent { get; set; }
        public int HealthYellowPercent { get; set; }
        public int HealthRedPercent { get; set; }
        [FixedDecimals(3)]
        public double SendP95Ms { get; set; }
        [FixedDecimals(1)]
        public double AgeP95Ms { get; set; }
        public IList<OutputProtocolStatisticsModel> Protocols { get; set; }
        public IList<OutputPortStatisticsModel> Ports { get; set; }

        /// <summary>
        /// Responses without per-universe detail carry no Universes key.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public IList<OutputUniverseStatisticsModel>? Universes { get; set; }
    }

    /// <summary>
    /// Window counters are int, while the matching Total counters are long.
    /// </summary>
    public class OutputProtocolStatisticsModel
    {
        public string PortType { get; set; }
        public int UniverseCount { get; set; }
        [FixedDecimals(1)]
        public double PacketsPerSecond { get; set; }
        public long PacketsTotal { get; set; }
        public int DroppedWindow { get; set; }
        public long DroppedTotal { get; set; }
        public int FullQueueWindow { get; set; }
        public long FullQueueTotal { get; set; }
        public int QueueLength { get; set; }
        [FixedDecimals(3)]
        public double SendP95Ms { get; set; }
        [FixedDecimals(1)]
        public double AgeP95Ms { get; set; }
        public string TrafficLight { get; set; }
        [FixedDecimals(0)]
        public double ActiveDurationS { get; set; }
    }

    /// <summary>
    /// OutputId is nullable, so a port row can exist without an output id.
    /// </summary>
    public class OutputPortStatisticsModel
    {
        public int? OutputId { get; set; }
        public string Name { get; set; }
        public string PortType { get; set; }
        public string Status { get; set; }
        public int UniverseCount { get; set; }
        [FixedDecimals(1)]
        public double PacketsPerSecond { get; set; }
        public long PacketsTotal { get; set; }
    }

    /// <summary>
    /// AgeMS is nullable and, unlike Universes, written as null when unset.
    /// </summary>
    public class OutputUniverseStatisticsModel
    {
        public string PortType { get; set; }
        public int? OutputId { get; set; }
        public string OutputName { get; set; }
        public string UniverseText { get; set; }
        public int CosmosId { get; set; }
        [FixedDecimals(1)]
        public double PacketsPerSecond { get; set; }
        public long PacketsTotal { get; set; }
        public int? AgeMS { get; set; }
    }

    /// <summary>
    /// No relation between UniverseCount, LiveCount and StaleCount is enforced by this type.
    /// </summary>
    public class InputStatisticsModel
    {
        public bool RoutingEnabled { get; set; }
        public bool Parked { get; set; }
        public bool Streaming { get; set; }
        public string RecorderState { get; set; }
        public string RecordingPortType { get; set; }
        public int UniverseCount { get; set; }
        public int SourceCount { get; set; }
        public int LiveCount { get; set; }
        public int StaleCount { get; set; }
        public IList<InputProtocolStatisticsModel> Protocols { get; set; }
        public IList<InputSourceStatisticsModel> Sources { get; set; }
    }

    /// <summary>
    /// The nullable packet and error counters carry no skip condition, so a protocol that leaves
    /// them unset serializes explicit nulls.
    /// </summary>
    public class InputProtocolStatisticsModel
    {
        public string PortType { get; set; }
        public int SourceCount { get; set; }
        public int UniverseCount { get; set; }
        public int LiveCount { get; set; }
        public int StaleCount { get; set; }
        [FixedDecimals(1)]
        public double FramesPerSecond { get; set; }
        public long FramesTotal { get; set; }
        public long? PacketsReceived { get; set; }
        [FixedDecimals(1)]
        public double? PacketsPerSecond { get; set; }
        public long? DuplicatePackets { get; set; }
        public long? SequenceErrors { get; set; }
        public long? KernelClockSteps { get; set; }
        public long? ReceiveStalls { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public IList<InputUniverseStatisticsModel>? Universes { get; set; }
    }

    public class InputSourceStatisticsModel
    {
        public string Key { get; set; }
        public string PortType { get; set; }
        public string Address { get; set; }
        public string Name { get; set; }
        public bool Staging { get; set; }
        public int UniverseCount { get; set; }
        public int LiveCount { get; set; }
        public int StaleCount { get; set; }
        [FixedDecimals(1)]
        public double FramesPerSecond { get; set; }
        public long FramesTotal { get; set; }
        public int PriorityMin { get; set; }
        public int PriorityMax { get; set; }
    }

    /// <summary>
    /// Unlike the output universe row, AgeMS here is non-nullable and defaults to 0.
    /// </summary>
    public class InputUniverseStatisticsModel
    {
        public string UniverseText { get; set; }
        public int UniverseId { get; set; }
        public int CosmosId { get; set; }
        public string SourceKey { get; set; }
        public string SourceName { get; set; }
        public int Priority { get; set; }
        [FixedDecimals(1)]
        public double FramesPerSecond { get; set; }
        public long FramesTotal { get; set; }
        public int AgeMS { get; set; }
        public bool Live { get; set; }
    }

    /// <summary>
    /// One error entry; its TimestampUtc serializes in the same ISO 8601 form as the response
    /// timestamp.
    /// </summary>
    public class StatisticsErrorModel
    {
        public string Section { get; set; }
        public string Message { get; set; }
        public DateTime TimestampUtc { get; set; }
    }

    // Parallel arrays: Series[key][i] is the value at Timestamps[i] (unix ms). A null
    // value means that tick had no fresh reading for that series.
    public class StatisticsHistoryModel
    {
        public int Capacity { get; set; }
        public IList<long> Timestamps { get; set; }
        /// <summary>
        /// Serializes as a JSON object keyed by series name, with null entries kept as JSON null
        /// inside each array.
        /// </summary>
        public IDictionary<string, IList<double?>> Series { get; set; }
    }
}

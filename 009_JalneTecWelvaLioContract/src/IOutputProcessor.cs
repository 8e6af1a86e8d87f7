/*
 * Extends IStreamOutputProcessor with an optional file writer, a per-universe snapshot map, data
 * intake, and progress and received-data streams. The nested UniverseInfo holds the latest
 * metadata seen for one universe.
 */
using System.Net;

namespace JalneTec.WelvaLio.Contract;

public interface IOutputProcessor : IStreamOutputProcessor
{
    IFileWriter? DataWriter { get; set; }

    IDictionary<int, UniverseInfo> GetCurrentUniverseData();

    bool HasWrittenData { get; }

    void AddData(RawDmxData dmxData);

    IObservable<long> Progress { get; }

    IObservable<RawDmxData> ReceivedData { get; }

    void ResetCounters();

    public class UniverseInfo
    {
        public byte[]? Data { get; set; }
        public long Sequence { get; set; }
        public DateTime Timestamp { get; set; }
        public IPAddressType DestinationAddressType { get; set; }
        public string? SourceName { get; set; }
        public IPAddress? SourceIP { get; set; }
        public RawDmxData.SubscribeModes SubscribeMode { get; set; }

        /// <summary>
        /// Copies metadata from input but leaves Data untouched; Timestamp takes the current UTC
        /// time, not input's TimestampMS, and a null input throws.
        /// </summary>
        public void Update(RawDmxData input)
        {
            SubscribeMode = input.SubscribeMode;
            DestinationAddressType = input.DestinationAddressType;
            Sequence = input.Sequence;
            Timestamp = DateTime.UtcNow;
            SourceName = input.SourceName;
            SourceIP = input.Source;
        }
    }
}


/*
 * Snapshot of one received input universe, copied from IOutputProcessor.UniverseInfo into a fixed
 * 512-byte buffer.
 */
namespace JalneTec.WelvaLio.Contract;

public class InputUniverseData
{
    public InputUniverseData()
    {
    }

    public InputUniverseData(IOutputProcessor.UniverseInfo input)
    {
        this.Timestamp = input.Timestamp;
        this.AddressType = input.DestinationAddressType;

        // Data is a zeroed 512-byte array set by its initializer before this body runs. Longer
        // input is truncated, shorter input leaves the rest zero, and null input leaves all zeros.
        if (input.Data != null)
        {
            var length = Math.Min(input.Data.Length, this.Data.Length);
            Array.Copy(input.Data, this.Data, length);
        }

        this.SourceName = input.SourceName;
        this.SourceIP = input.SourceIP;
        this.SubscribeMode = input.SubscribeMode;
    }

    public DateTime Timestamp { get; set; }

    public IPAddressType AddressType { get; set; }

    public byte[] Data { get; set; } = new byte[512];

    public string SourceName { get; set; }

    public System.Net.IPAddress SourceIP { get; set; }

    public RawDmxData.SubscribeModes SubscribeMode { get; set; }
}

/*
 * Recorder status snapshot whose two Populate methods turn raw data into strings: a compact
 * per-universe summary, and base64 text of monitor bytes.
 */
namespace JalneTec.RalriTia.Models;
using JalneTec.WelvaLio.Contract;
using System.Collections.Generic;

public class RecorderStatusModel
{
    public string? State { get; set; }
    public double? TimestampMS { get; set; }
    public string? RecorderClockText { get; set; }
    public long SamplesReceived { get; set; }
    public int SequenceErrors { get; set; }
    public int UniverseCount { get; set; }
    public long? RecordedBytes { get; set; }
    public long? RecorderFreeSpaceBytes { get; set; }

    public string? UniverseIdsWithData { get; private set; }
    public void PopulateUniverseData(IReadOnlyDictionary<int, InputUniverseData> input)
    {
        // Concatenates, with no separator, one token per universe in dictionary order: the key in
        // lowercase hex, a brightness digit, U, M, B or - for the address type, and T when Preview
        // is subscribed. For example, key 10 with all bytes 255, multicast and preview gives afMT.
        UniverseIdsWithData = string.Join(
            null,
            input.Select(kvp =>
            {
                char brightnessIndicator = ' ';
                if (kvp.Value.Data?.Length > 0)
                {
                    // The average byte is scaled to 0..15 and truncated, giving one hex digit; an
                    // average of 128 gives 7, and empty or null data leaves a space.
                    int brightness = (int)(kvp.Value.Data.Average(b => b) / 255.0 * 15.0);
                    brightnessIndicator = brightness.ToString("x")[0];
                }

                string testMode = kvp.Value.SubscribeMode.HasFlag(RawDmxData.SubscribeModes.Preview) ? "T" : string.Empty;
                return kvp.Value.AddressType switch
                {
                    IPAddressType.Unicast => $"{kvp.Key:x}{brightnessIndicator}U{testMode}",
                    IPAddressType.Multicast => $"{kvp.Key:x}{brightnessIndicator}M{testMode}",
                    IPAddressType.Broadcast => $"{kvp.Key:x}{brightnessIndicator}B{testMode}",
                    _ => $"{kvp.Key:x}{brightnessIndicator}-{testMode}"
                };
            })
        );
    }

    public int? MonitorUniverseId { get; set; }
    public string? MonitorData { get; private set; }
    public void PopulateMonitorData(byte[] input)
    {
        MonitorData = Convert.ToBase64String(input);
    }
    public string? MonitorSource { get; set; }
    public string? MonitorIP { get; set; }
    public string? MonitorTitle { get; set; }
    public bool IsTestPlaying { get; set; }
    public bool IsTestPaused { get; set; }
}

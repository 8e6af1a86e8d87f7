using System.Buffers;
namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// Send path used by the scheduler for DMX, sync and blackout.
    /// </summary>
    public interface ISchedulerOutputManager
    {
        /// <summary>
        /// The predicate limits the send to matching port types and universes; the result tells why
        /// nothing went out.
        /// </summary>
        ValueTask<SendResultTypes> SendDmx(Milliseconds timestampMS, int cosmosId, ReadOnlyMemory<byte> data, byte? priority = null, Func<StreamPortTypes, int, bool> predicate = null, DmxDebugData debugData = null, int? zoneId = null, bool routed = false);
        
        /// <summary>
        /// Sync is sent after the frame data so receivers switch all universes together.
        /// </summary>
        ValueTask SendSync(Milliseconds timestampMS, Func<StreamPortTypes, bool> predicate = null);

        void OutputStopped();

        /// <summary>
        /// Set reset to false to log the counters without clearing them.
        /// </summary>
        void LogStatistics(Milliseconds progressClockMS, bool force, bool reset = true);

        bool Blackout { get; set; }

        /// <summary>
        /// Repeat asks for the blackout to be sent again rather than once.
        /// </summary>
        ValueTask SendBlackout(Milliseconds timestampMS, int cosmosId, bool repeat = false, int? zoneId = null);

        /// <summary>
        /// Resends the last frame; terminate marks it as the final one.
        /// </summary>
        ValueTask SendLast(Milliseconds timestampMS, int cosmosId, bool terminate = false, int? zoneId = null);

        void SetDigitalOutput(byte port, bool value);

        /// <summary>
        /// Set to mask any sending to ports to prevent double sending universe data.
        /// </summary>
        /// <param name="holdMasks">Zonemask per cosmosId + updated channels</param>
        void SetBlackoutMasks(IDictionary<int, bool[]> holdMasks);

        /// <summary>
        /// Sets exempt channel masks per cosmosId; a channel flagged true here is never blacked out.
        /// </summary>
        void SetBlackoutExemptChannels(IReadOnlyDictionary<int, bool[]> exemptChannels);
    }
}

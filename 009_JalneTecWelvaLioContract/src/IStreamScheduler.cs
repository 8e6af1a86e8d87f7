using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// Scheduler that creates stagers for players on the shared clock.
    /// </summary>
    public interface IStreamScheduler
    {
        /// <summary>
        /// Get the DMX frame period (configured speed)
        /// </summary>
        Milliseconds PeriodMS { get; }

        /// <summary>
        /// Get the main (cue) clock value
        /// </summary>
        Milliseconds MasterClockMS { get; }

        /// <summary>
        /// runFadersWhenDisabled keeps faders running while the stager is disabled.
        /// </summary>
        IStreamStager GetStreamStager(ILogger logger, IPlayer player, bool runFadersWhenDisabled = false);

        /// <summary>
        /// What happens when a player's data ends, unless the player sets its own.
        /// </summary>
        EndOfDataOperations DefaultEndOfDataOperation { get; set; }
    }
}

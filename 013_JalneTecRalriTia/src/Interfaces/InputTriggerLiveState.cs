using System;

namespace JalneTec.RalriTia.Interfaces
{
    /// <summary>
    /// Live state of one input trigger.
    /// </summary>
    /// <param name="InputTriggerId">Id of the trigger definition.</param>
    /// <param name="IsTriggered">True if the trigger is currently active.</param>
    /// <param name="ValueText">Last value formatted for display.</param>
    /// <param name="LastUpdate">Timestamp of the last change; null if never fired.</param>
    /// <param name="FireCount">Cumulative number of fire events.</param>
    public sealed record InputTriggerLiveState(
        int InputTriggerId,
        bool IsTriggered,
        string ValueText,
        DateTime? LastUpdate,
        long FireCount);
}

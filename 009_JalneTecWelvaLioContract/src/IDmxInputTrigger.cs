/*
 * Extends IDmxRecorder with clearable triggers, each set by universe, channel, byte threshold and
 * mode.
 */
namespace JalneTec.WelvaLio.Contract;

public interface IDmxInputTrigger : IDmxRecorder
{
    void ClearTriggers();
    void AddTrigger(ITriggerInstance instance, int universeId, int channel, byte threshold, DmxTriggerModes mode);
    int? MonitorInputTriggerId { get; set; }
}

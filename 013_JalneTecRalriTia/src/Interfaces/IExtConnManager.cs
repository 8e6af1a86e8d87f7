using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// External connections: input triggers from digital inputs and the digital and DMX-channel
/// outputs that output events drive, on this unit and on its Satellite Units.
/// </summary>
public interface IExtConnManager
{
    IObservable<(int unit, int port, bool on)> DigitalOutputChanged { get; }
    IObservable<(int outputEventId, bool on)> DmxChannelOutputChanged { get; }

    Task UpdateInputTriggerManagers(IList<InputTrigger> inputTriggers);
    Task UpdateOutputEventManagers(IList<OutputEvent> outputEvents);
    Task ArmControlValueTriggers();
    /// <summary>Runs an output event; returns the text of the outcome.</summary>
    Task<string> ActivateOutputEvent(OutputEvent outputEvent, OutputEventOperation operation = OutputEventOperation.FireAndForget);
    (bool triggered, object data, DateTime? lastTriggered) GetInputTriggerState(int inputTriggerId);
    /// <summary>Fires the enabled Plugin-type input trigger with that code; false when none exists.</summary>
    Task<bool> FirePluginTrigger(string pluginCode, string triggerCode);
    IList<InputTriggerLiveState> GetInputTriggerStates();
    bool GetDigitalOutputLevel(int port, int? satelliteUnitApiId = null);
    bool GetDmxChannelLevel(int outputEventId);
    IReadOnlyList<(int port, bool on)> GetSatelliteDigitalOutputPins(int satelliteUnitApiId);
    /// <summary>On a Satellite Unit, drives the local digital outputs from the Main Unit's.</summary>
    void FollowMainUnitDigitalOutputs();
}

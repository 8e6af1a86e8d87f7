/*
 * Decides whether a trigger action shows as active. Checks run in a fixed order: server mute,
 * output mute and blackout flags, then any stored music action state, then the stop and fade-out
 * rule, then per-type status looked up by PlayCode. The first matching check wins.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services.StreamDeckNetwork;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Services;

/// <summary>Logical active state for UI and Stream Deck face alignment.</summary>
public static class TriggerActionState
{
    public static bool IsActive(TriggerActionBase action, IStorageManager storageManager, IFixtureManager fixtureManager,
        OperationStatus status, IControlValueManager? controlValueManager = null)
    {
        if (action.Type == TriggerActionTypes.Mute)
        {
            return storageManager.CurrentServerState.MasterMute;
        }

        if (action.Type == TriggerActionTypes.OutputMute)
        {
            return storageManager.CurrentServerState.OutputMute;
        }

        if (action.Type == TriggerActionTypes.Blackout)
        {
            return storageManager.CurrentServerState.Blackout;
        }

        // When a music state is present, it overrides every later check.
        var musicActionState = storageManager.GetMusicActionState(action);
        if (musicActionState.HasValue)
        {
            return musicActionState.Value;
        }

        if (action.Type is TriggerActionTypes.StopPlayback or TriggerActionTypes.FadeOut)
        {
            // Stop and fade-out actions show as active while nothing is playing.
            return !status.IsAnyPlaying;
        }

        // The remaining types need a PlayCode; a null or empty code gives false.
        if (string.IsNullOrEmpty(action.PlayCode))
        {
            return false;
        }

        // ScheduleToggle compares with true, so an unknown (null) schedule counts as inactive.
        // ControlValue without a manager falls through to false.
        return action.Type switch
        {
            TriggerActionTypes.Timeline => status.IsPlaying(PlayingDataTypes.Timeline, action.PlayCode),
            TriggerActionTypes.Preset => fixtureManager.IsPresetActive(action.PlayCode),
            TriggerActionTypes.AmbientPreset => status.IsAmbientPresetActive(action.PlayCode),
            TriggerActionTypes.Sound => status.IsPlaying(PlayingDataTypes.Sound, action.PlayCode),
            TriggerActionTypes.Cue => status.IsPlaying(PlayingDataTypes.Cue, action.PlayCode),
            TriggerActionTypes.ScheduleToggle => status.IsScheduleEnabled(action.PlayCode) == true,
            TriggerActionTypes.ControlValue when controlValueManager != null
                => StreamDeckControlValueFaces.IsActive(action,
                    StreamDeckControlValueFaces.FindStatus(controlValueManager, action.PlayCode)),
            _ => false
        };
    }
}

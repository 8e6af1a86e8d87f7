using System;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Type of actions for external commands (relevant for DMX channel values, commands out / In / Sound or timeline)
    /// </summary>
    public enum TriggerActionTypes
    {
        /// <summary>
        /// None is the default value, so an action whose type was never set does nothing.
        /// </summary>
        None,
        /// <summary>
        /// Executes a Cue
        /// </summary>
        Cue,
        /// <summary>
        /// Executes a Preset
        /// </summary>
        Preset,
        /// <summary>
        /// Triggers a sound (only visible for Sound output)
        /// </summary>
        Sound,
        /// <summary>
        /// Start, stop or pause a timeline, or move to given event
        /// </summary>
        Timeline,
        /// <summary>
        /// Sends an event to an output
        /// </summary>
        OutputEvent,
        /// <summary>
        /// Kept so stored actions using this member still map to the same number; inserting or
        /// removing members above it would shift every later value.
        /// </summary>
        [Obsolete]
        StopOutput,
        /// <summary>
        /// Stops playback
        /// </summary>
        StopPlayback,
        /// <summary>
        /// Toggles schedule
        /// </summary>
        ScheduleToggle,
        /// <summary>
        /// Fades out current playback
        /// </summary>
        FadeOut,
        /// <summary>
        /// Mutes output (when supported)
        /// </summary>
        Mute,
        /// <summary>
        /// Start or stop ambient lighting preset
        /// </summary>
        AmbientPreset,
        /// <summary>
        /// Switch to a control surface bank
        /// </summary>
        SwitchControlSurfaceBank,
        /// <summary>
        /// Switch to next control surface bank
        /// </summary>
        NextControlSurfaceBank,
        /// <summary>
        /// Set tap tempo based on trigger timing
        /// </summary>
        TapTempo,
        /// <summary>
        /// Set a control value
        /// </summary>
        ControlValue,
        /// <summary>
        /// Run a script
        /// </summary>
        Script,
        /// <summary>
        /// Recall or step an effect
        /// </summary>
        EffectStep,
        /// <summary>
        /// Toggle a digital output port (on/off) on the board
        /// </summary>
        OutputToggle,
        /// <summary>
        /// Start or stop the full blackout overlay
        /// </summary>
        Blackout,
        /// <summary>
        /// Switch between reacting to sACN or to the music/audio playback
        /// </summary>
        MusicMode,
        /// <summary>
        /// Toggle the blinder effect
        /// </summary>
        Blinder,
        /// <summary>
        /// Toggle the strobe effect
        /// </summary>
        Strobe,
        ShowCode,
        ShowName,
        TriggerAction,
        /// <summary>
        /// Mutes or unmutes all outputs (cue, sound, timeline and event presses are dropped while muted)
        /// </summary>
        OutputMute,
    }

    /// <summary>
    /// How the action treats the trigger's press/hold/release sequence.
    /// Additive: Normal preserves the pre-feature behaviour exactly.
    /// </summary>
    public enum TriggerActionMode
    {
        /// <summary>Fire on press exactly as before (default).</summary>
        Normal,
        /// <summary>Flip a latch per press (badge when on); snoozed diversion gap runs toggle-on.</summary>
        Toggle,
        /// <summary>Park at FlashLevel while held; restore on release.</summary>
        Flash,
        /// <summary>Same as Flash plus the latch badge (status only).</summary>
        Momentary
    }
}

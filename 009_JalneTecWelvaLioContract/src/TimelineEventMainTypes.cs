/*
 * The main category of a timeline event; Status shares Preset's value of 3.
 */
namespace JalneTec.WelvaLio.Contract;

public enum TimelineEventMainTypes
{
    Unknown,

    Cue,

    Sound,

    Preset,

    Other,

    Status = Preset
}

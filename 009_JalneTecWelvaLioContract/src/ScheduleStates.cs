/*
 * States a schedule can be in, numbered implicitly from Unknown = 0.
 */
namespace JalneTec.WelvaLio.Contract;

public enum ScheduleStates
{
    Unknown,

    NotRunning,

    Blocked,

    InEditor,

    Running,

    Error,

    Disabled,

    Expired,

    Snoozed,
}

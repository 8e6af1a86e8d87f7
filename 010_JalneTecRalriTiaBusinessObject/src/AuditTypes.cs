/*
 * Kinds of audited event, one per entry; values are implicit, counting from 0 in declaration
 * order, so ActivateRecorder is the default and inserting a member renumbers all that follow it.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>What an audit entry records.</summary>
    public enum AuditTypes
    {
        ActivateRecorder,
        AdminLoginReset,
        ApplicationStart,
        Authenticated,
        Backup,
        BackupComplete,
        BackupStarted,
        CuePlayed,
        CueRecorded,
        CueStopped,
        DeleteRole,
        DeleteUser,
        FactoryReset,
        FactoryResetRequest,
        Login,
        LoginFailure,
        LoginSuccess,
        LogOff,
        OfflinePinResetFailed,
        OperationStop,
        PlayCue,
        PlayTimeline,
        UpdateRole,
        UpdateSchedule,
        UpdateUser,
        UserPasswordSet,
        UserPinSet
    }
}

namespace JalneTec.RalriTia;

/// <summary>
/// The BalenaOS update lock is held, so the supervisor refuses a restart or reboot unless it is
/// forced.
/// </summary>
public class UpdateLockedException : InvalidOperationException
{
    public UpdateLockedException(string action)
        : base($"The {action} is blocked by the update lock; force it to go ahead anyway.")
    {
        Action = action;
    }

    public string Action { get; }
}

/*
 * Tracks the signed-in user and the session-wide flags (admin lockdown, custom-menu-only, lock
 * screen, local-only) as value-holding subjects that other code reads or subscribes to. A user
 * signs in either by id through the storage manager or by the local admin PIN through local
 * operations; each path writes an audit entry and sets the audit context before publishing the
 * user. A one-second timer compares idle time against the user's auto-logoff minutes and the
 * host's lock-screen seconds. LogOnUser, LogOffUser and UpdateAdminLockDown share an override
 * flag, so whoever signs in while lockdown is active lifts it until they log off.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using Haukcode.Reactive.Linq;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Haukcode.Reactive.Subjects;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

public class SessionManager : ISessionManager
{
    private readonly object lockObject = new object();
    private readonly ILogger log;
    private readonly ILocalOperations localOperations;
    private readonly IStorageManager storageManager;
    private readonly ILinkedUnitClientTransport connectionTransport;
    /// <summary>
    /// Holds null whenever nobody is signed in; every permission check and the auto-logoff read it.
    /// </summary>
    private SubjectWithValue<User> currentUserSubject = new(null, false);
    private SubjectWithValue<bool> isAdminLockDownSubject = new(false, false);
    private SubjectWithValue<bool> isCustomMenuOnlySubject = new(false, false);
    private SubjectWithValue<bool?> pluginConnectedSubject = new(null, false);
    private SubjectWithValue<bool> lockScreenSubject = new(false, false);
    private readonly SubjectWithValue<bool> isLocalOnlySubject = new(false, false);
    /// <summary>
    /// Set by LogOnUser and cleared by LogOffUser; while true, UpdateAdminLockDown publishes
    /// lockdown as off even though the host config has it on.
    /// </summary>
    private bool overrideAdminLockdown = false;
    private readonly Timer logOffTimer;
    private readonly IIoManager ioManager;
    private readonly PortOperationManager portOperationManager;
    private readonly IConfigManager configManager;
    private readonly IMenuFocusManager menuFocusManager;
    private readonly IUserActivityLog activityLog;

    public IObservableWithValue<bool> IsAdminLockDown => isAdminLockDownSubject.AsObservableWithValue();

    public IObservableWithValue<bool> IsCustomMenuOnly => isCustomMenuOnlySubject.AsObservableWithValue();

    public IObservableWithValue<bool> LockScreen => lockScreenSubject.AsObservableWithValue();

    public IObservableWithValue<bool?> RemoteConnected => connectionTransport.Connected;

    public IObservableWithValue<string?> MainUnitLastError => connectionTransport.LastError;

    public IObservableWithValue<bool> IsLocalOnly => isLocalOnlySubject.AsObservableWithValue();

    /// <summary>
    /// Log on with just the local admin PIN. Returns null when signed in, or a message
    /// explaining why not. Refused while the unit's PIN is factory default.
    /// </summary>
    public async Task<string?> TryLogOnLocal(string pin)
    {
        // An empty PIN never reaches AuthenticateLocalPin but still goes through the failure
        // branch below, with its delay and audit entry.
        var user = string.IsNullOrEmpty(pin) ? null : await localOperations.AuthenticateLocalPin(pin);
        if (user is null || user.UsesDefaultPin)
        {
            // Hold bad and default-PIN attempts back for a moment, so the PIN
            // can't be guessed quickly.
            await Task.Delay(TimeSpan.FromSeconds(2));

            // Record it even though the PIN was wrong: a guessing attempt never
            // picks out a user, so this is the only trace it leaves.
            await localOperations.AddAudit(AuditTypes.SignInFailure, AuditSources.Plugin, null, null,
                "local sign-in");
            // A null user means the PIN matched nobody; a non-null user here matched but still has
            // the factory PIN.
            return user is null
                ? "Wrong PIN"
                : "Local sign-in is disabled because this unit's admin PIN is the factory default. "
                    + "Set this unit's own admin PIN under Users, or use Forgot PIN, then sign in locally.";
        }

        await localOperations.AddAudit(AuditTypes.SignIn, AuditSources.Plugin, user.UserId, null,
            "local sign-in");

        // Stamp the audit context so later audit entries are attributed to this user.
        localOperations.SetAuditInfo(user.UserId, AuditSources.Plugin, null);

        // LocalOnly only after the sign-in record is written, so that one entry is
        // attributed to the local admin rather than to no user at all.
        isLocalOnlySubject.OnNext(true);
        // Published after the local-only flag, so subscribers reacting to the new user already see
        // IsLocalOnly as true.
        currentUserSubject.OnNext(user);
        return null;
    }

    public ISubjectWithValue<bool?> PluginConnected => pluginConnectedSubject;

    public IObservableWithValue<User?> CurrentUser => currentUserSubject.AsObservableWithValue();

    public string? ActivityPath { get; set; }

    public SessionManager(ILogger<SessionManager> logger, IStorageManager storageManager,
        ILinkedUnitClientTransport connectionTransport, IIoManager ioManager, PortOperationManager portOperationManager,
        IMenuFocusManager menuFocusManager, IConfigManager configManager, IUserActivityLog activityLog,
        ILocalOperations localOperations)
    {
        log = logger;
        this.localOperations = localOperations;
        this.storageManager = storageManager;
        this.connectionTransport = connectionTransport;
        this.ioManager = ioManager;
        this.portOperationManager = portOperationManager;
        this.configManager = configManager;
        this.menuFocusManager = menuFocusManager;
        this.activityLog = activityLog;
        // First tick after one second, then every second; the field reference keeps the timer from
        // being collected, and ticks run on thread-pool threads, hence the lock in the callback.
        logOffTimer = new Timer(LogOffTimerCallback, null, 1000, 1000);
    }

    public void RecordActivity(string path, ActivityOutcomes outcome = ActivityOutcomes.None)
    {
        // With nobody signed in, the event is still written, with a null user id and name.
        var user = currentUserSubject.Value;
        activityLog.Write(new UserActivityEvent(ActivitySources.Plugin, path)
        {
            Outcome = outcome,
            UserId = user?.UserId,
            UserName = user?.Name,
        });
    }

    private void LogOffTimerCallback(object? state)
    {
        lock (lockObject)
        {
            // The pattern binds before &&, so this reads as "status is Paused, Pausing or Running,
            // and the recorder is local"; a null RecorderIsLocal counts as not local. In that case
            // both auto-logoff and the lock screen wait.
            if (portOperationManager.OperationStatus.Value.Status is OperationStatuses.Paused
                or OperationStatuses.Pausing or OperationStatuses.Running &&
                (portOperationManager.OperationStatus.Value.RecorderIsLocal ?? false))
            {
                return;
            }

            var currentUser = currentUserSubject.Value;

            // Zero or negative minutes turn auto-logoff off. With 5 minutes, 5.2 idle minutes logs
            // off, but exactly 5.0 does not, because the test is strictly greater.
            if (currentUser is not null && currentUser.AutoLogOffMinutes > 0)
            {
                if (ioManager.TimeSinceLastUserActivity.TotalMinutes > currentUser.AutoLogOffMinutes)
                {
                    log.LogInformation("Auto-logoff user {UserId} after {Elapsed:N0} minutes",
                        currentUser.UserId, ioManager.TimeSinceLastUserActivity.TotalMinutes);
                    LogOffUser();
                }
            }

            // Checked even when nobody is signed in. With 60 seconds, 61 idle seconds locks the
            // screen, but only if it isn't locked already and no dialog or IBlockingView is
            // showing, so the lock is published once per idle spell.
            if (configManager.CurrentHostConfig.LockScreenSeconds > 0)
            {
                if (ioManager.TimeSinceLastUserActivity.TotalSeconds >
                    configManager.CurrentHostConfig.LockScreenSeconds)
                {
                    if (!lockScreenSubject.Value && !menuFocusManager.IsInDialog &&
                        menuFocusManager.CurrentViewModel is not IBlockingView)
                    {
                        log.LogInformation("Lock screen after {Elapsed:N0} seconds",
                            ioManager.TimeSinceLastUserActivity.TotalSeconds);
                        lockScreenSubject.OnNext(true);
                    }
                }
            }
        }
    }

    public void LogOffUser()
    {
        // Local-only is cleared before the user is nulled, mirroring the order used when the local
        // sign-in set them.
        if (isLocalOnlySubject.Value)
        {
            isLocalOnlySubject.OnNext(false);
        }

        // Clears the audit context first, so nothing recorded after logoff is attributed to the
        // departing user.
        storageManager.SetAuditInfo(null, AuditSources.Plugin, null);
        currentUserSubject.OnNext(null);
        // Restores lockdown that this session's logon had lifted; the current user is already null
        // here, so UpdateAdminLockDown finds no admin to log off and does not call back into this
        // method.
        if (configManager.CurrentHostConfig.AdminLockDown && overrideAdminLockdown)
        {
            overrideAdminLockdown = false;
            UpdateAdminLockDown();
        }
    }

    public async Task LogOnUser(int userId, bool autoLogon)
    {
        // The audit context is set before AddAudit so the sign-in entry itself carries this user's
        // id.
        var user = await storageManager.GetUser(userId);
        storageManager.SetAuditInfo(userId, AuditSources.Plugin, null);

        await storageManager.AddAudit(autoLogon ? AuditTypes.SignInAuto : AuditTypes.SignIn,
            AuditSources.Plugin, userId, null, null);
        currentUserSubject.OnNext(user);
        // Applies to any user who signs in while lockdown is showing, not only admins.
        if (configManager.CurrentHostConfig.AdminLockDown && IsAdminLockDown.Value)
        {
            overrideAdminLockdown = true;
            UpdateAdminLockDown();
        }
    }

    public async Task ChangePin(string currentPin, string newPin)
    {
        var user = currentUserSubject.Value;
        if (user is null)
        {
            return;
        }

        var u = await storageManager.GetUser(user.UserId);
        // Compares with the stored PIN fetched fresh from storage, not with the cached user
        // object.
        if (u.Pin != currentPin)
        {
            throw new ArgumentException("Invalid pin");
        }

        // The new PIN must be exactly four characters; the current PIN is verified first, so a
        // wrong current PIN is reported even when the new one is also invalid.
        if (string.IsNullOrEmpty(newPin) || newPin.Length != 4)
        {
            throw new ArgumentException("Invalid new pin length");
        }

        storageManager.SetAuditInfo(currentUserSubject.Value!.UserId, AuditSources.Plugin, null);
        await storageManager.SetNewPin(u.UserId, newPin);
    }

    public async Task<string?> GetCurrentPin()
    {
        var user = currentUserSubject.Value;
        if (user is null)
        {
            return null;
        }

        var u = await storageManager.GetUser(user.UserId);
        return u.Pin;
    }

    public void UpdateUser(User user)
    {
        // Only the signed-in user's record is replaced; when nobody is signed in, the int compared
        // with null is false and the update is ignored.
        if (user.UserId == currentUserSubject.Value?.UserId)
        {
            currentUserSubject.OnNext(user);
        }
    }

    public void UpdateRole(Role role)
    {
        if (role.RoleId == currentUserSubject.Value?.RoleId)
        {
            // The role is changed on the existing user object, so OnNextCurrent re-emits that same
            // instance for subscribers to re-read.
            currentUserSubject.Value!.Role = role;
            currentUserSubject.OnNextCurrent();
        }
    }

    public void ScreenIsUnlocked()
    {
        lockScreenSubject.OnNext(false);
    }

    public void UpdateAdminLockDown()
    {
        // An admin signed in under active lockdown is logged off.
        if (configManager.CurrentHostConfig.AdminLockDown && !overrideAdminLockdown)
        {
            if (currentUserSubject.Value?.Role?.IsAdmin == true)
            {
                LogOffUser();
            }
        }

        // Re-emitting the current user lets views that depend on both the user and lockdown
        // re-evaluate together.
        isAdminLockDownSubject.OnNext(configManager.CurrentHostConfig.AdminLockDown && !overrideAdminLockdown);
        currentUserSubject.OnNextCurrent();
    }

    public void UpdateCustomMenuOnly()
    {
        var value = false;

        // True only when custom menus exist, the host config asks for them alone, and the user is
        // not an admin; no user counts as not an admin.
        if (storageManager.HasCustomMenus)
        {
            if (configManager.CurrentHostConfig.CustomMenuOnly &&
                currentUserSubject.Value?.Role?.IsAdmin != true)
            {
                value = true;
            }
        }

        isCustomMenuOnlySubject.OnNext(value);
    }

    public bool HasPermission(UserPermissions permission)
    {
        var user = currentUserSubject.Value;

        // Nobody signed in means no permission.
        return user?.HasPermission(permission) == true;
    }

    /// <summary>
    /// An empty list returns false, as does having no user.
    /// </summary>
    public bool HasAnyPermissions(params UserPermissions[] permissions)
    {
        var user = currentUserSubject.Value;

        if (user == null)
        {
            return false;
        }

        foreach (var p in permissions)
        {
            if (user.HasPermission(p))
            {
                return true;
            }
        }

        return false;
    }
}

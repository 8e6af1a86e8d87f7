using JalneTec.RalriTia.BusinessObject.Plugin.ExtCtrl;
using System.Threading.Tasks;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;

namespace JalneTec.RalriTia.BusinessObject.Interfaces
{
    /// <summary>
    /// Session state for the logged-on user; the observables carry current values so late
    /// subscribers see the present state.
    /// </summary>
    public interface ISessionManager
    {
        /// <summary>
        /// autoLogon marks a logon made without user input, such as at startup.
        /// </summary>
        Task LogOnUser(int userId, bool autoLogon = false);
        /// <summary>
        /// Re-evaluates lockdown from the current user and role; call it after UpdateUser or
        /// UpdateRole.
        /// </summary>
        void UpdateAdminLockDown();
        void UpdateCustomMenuOnly();
        /// <summary>
        /// Ends the current session; CurrentUser is updated accordingly.
        /// </summary>
        void LogOffUser();
        IObservableWithValue<bool> IsCustomMenuOnly { get; }
        IObservableWithValue<bool> IsAdminLockDown { get; }
        IObservableWithValue<bool> LockScreen { get; }
        /// <summary>
        /// The current PIN must match before the new one is stored.
        /// </summary>
        Task ChangePin(string currentPin, string newPin);
        Task<string> GetCurrentPin();
        void UpdateUser(User user);
        void UpdateRole(Role role);
        /// <summary>
        /// Call once the lock screen has been passed, so LockScreen can be cleared.
        /// </summary>
        void ScreenIsUnlocked();
        /// <summary>
        /// In Satellite/Main Unit mode: whether the main unit link is connected (null = mode off / not evaluated yet).
        /// Drives the chip next to the Stage Console button.
        /// </summary>
        IObservableWithValue<bool?> RemoteConnected { get; }

        /// <summary>
        /// In Satellite/Main Unit mode: the last authentication error, or empty when connected.
        /// </summary>
        IObservableWithValue<string> MainUnitLastError { get; }
        /// <summary>
        /// True while the session is restricted to local use.
        /// </summary>
        IObservableWithValue<bool> IsLocalOnly { get; }
        /// <summary>
        /// Returns a result message for the PIN attempt.
        /// </summary>
        Task<string> TryLogOnLocal(string pin);

        /// <summary>
        /// True when the global device plugin is connected (models a plugin has been auto-discovered and verified).
        /// Global (not per-user) because plugins are one per device, not per user —
        /// e.g. a plugin's visualizer overlay stays available to every user while the plugin is connected.
        /// </summary>
        ISubjectWithValue<bool?> PluginConnected { get; }

        /// <summary>
        /// Permission checks use this user's role; HasAnyPermissions is true if at least one listed
        /// permission is granted.
        /// </summary>
        IObservableWithValue<User> CurrentUser { get; }
        bool HasPermission(UserPermissions permission);
        bool HasAnyPermissions(params UserPermissions[] permissions);
        /// <summary>
        /// Path of the current UI activity, used as context in activity records.
        /// </summary>
        string ActivityPath { get; set; }

        /// <summary>
        /// Writes a line to the activity log (.activity.log.*.txt) — who (stage/webui + web-user header),
        /// what (Action , path, params) and from where (Device line). Call from trigger/scheduler/click/web
        /// paths to debug actions in the field (the session path was empty before).
        /// </summary>
        void RecordActivity(string path, ActivityOutcomes outcome = ActivityOutcomes.Ok);
    }
}

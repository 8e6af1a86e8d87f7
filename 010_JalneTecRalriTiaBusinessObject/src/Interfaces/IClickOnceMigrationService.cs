using System.Threading.Tasks;

namespace JalneTec.RalriTia.BusinessObject.Interfaces
{
    ///<summary>
    /// ClickOnce (Windows clients) and Velopack (Linux appliances) are two incompatible
    /// installed states.
    /// This service carries a legacy Windows installation over to Velopack,
    /// keeping the user state.  Entirely removed once ClickOnce is retired.
    ///</summary>
    public interface IClickOnceMigrationService
    {
        /// <summary>
        /// True when this looks like a "ClickOnce" app
        /// that can hop over to Velopack.
        /// </summary>
        bool IsMigrationOffered { get; }

        /// <summary>
        /// Download the Velopack setup release from the update server
        /// and launch it (opens the next-generation install dialog).
        /// </summary>
        Task DownloadAndLaunchSetupAsync(bool uninstallOldVersion);

        /// <summary>
        /// Sweeps legacy ClickOnce leftovers on startup. Shortcuts/file assoications into files
        /// of the removed legacy application are removed even while the original application files
        /// are still there (the old uninstaller cannot do this, it checks the deployment manifest
        /// of the original publish), once the ClickOnce directories are removed along with those
        /// shortcuts the sweep is done entirely and never needs to run again.
        /// </summary>
        void RunPendingCleanup();
    }
}

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Data;
using System;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.ViewModels
{
    /// <summary>
    /// View model of the prompt for the migration from the ClickOnce based release to the Velopack installer.
    /// It downloads and starts the new installer.
    /// </summary>
    [Bindable]
    public class MigrationPromptViewModel : ObservableObject
    {
        private readonly ILogger log;
        private readonly IClickOnceMigrationService migrationService;
        private readonly ILifetimeControl lifetimeControl;

        public MigrationPromptViewModel(
            ILogger<MigrationPromptViewModel> logger,
            IClickOnceMigrationService migrationService,
            ILifetimeControl lifetimeControl)
        {
            this.log = logger;
            this.migrationService = migrationService;
            this.lifetimeControl = lifetimeControl;

            this.log.LogInformation("ClickOnce -> Velopack migration prompt displayed");
        }

        /// <summary>
        /// Whether the old ClickOnce based version should be removed after the migration
        /// </summary>
        public bool UninstallOldVersion
        {
            get => this.uninstallOldVersion;
            // Defaults to true, so the old version is removed unless the operator clears the
            // option.
            set => SetProperty(ref this.uninstallOldVersion, value);
        }
        private bool uninstallOldVersion = true;

        /// <summary>
        /// Whether a download or an installation start is in progress; the buttons are disabled while this is true
        /// </summary>
        public bool IsBusy
        {
            get => this.isBusy;
            private set
            {
                // CanInstall depends on IsBusy, so it is notified only when IsBusy really changes.
                if (SetProperty(ref this.isBusy, value))
                {
                    OnPropertyChanged(nameof(this.CanInstall));
                }
            }
        }
        private bool isBusy;

        /// <summary>
        /// Whether the operator can start the installer; not while a download or an installation start is in progress
        /// </summary>
        public bool CanInstall => !this.IsBusy;

        /// <summary>
        /// Feedback shown while the installer is downloaded and launched
        /// </summary>
        public string StatusMessage
        {
            get => this.statusMessage;
            private set => SetProperty(ref this.statusMessage, value);
        }
        private string statusMessage = string.Empty;

        /// <summary>
        /// Downloads the new installer, launches it and closes this application.
        /// Returns true when the installer was started and the shut-down is in progress.
        /// </summary>
        public async Task<bool> InstallAsync()
        {
            this.IsBusy = true;
            this.StatusMessage = "Downloading the new installer...";

            try
            {
                await this.migrationService.DownloadAndLaunchSetupAsync(this.UninstallOldVersion);

                this.StatusMessage = "Installer started. DMX Core 100 will now close.";
                this.log.LogInformation("Velopack installer launched from the migration prompt; shutting down");

                // Called only after the installer launched; on failure the application stays open.
                this.lifetimeControl.Shutdown("Velopack migration installer launched");

                return true;
            }
            catch (Exception ex)
            {
                this.log.LogError(ex, "Failed to download or launch the Velopack installer");
                this.StatusMessage = "The download failed. Please check the internet connection and try again.";
                this.IsBusy = false;
                return false;
            }
        }

        /// <summary>
        /// The operator decided to postpone the migration
        /// </summary>
        public void LogLaterSelected()
        {
            this.log.LogInformation("Migration prompt selection: Later");
        }
    }
}

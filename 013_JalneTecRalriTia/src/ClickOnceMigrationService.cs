/*
 * Moves a ClickOnce installation to Velopack in two phases that span a restart.
 * DownloadAndLaunchSetupAsync streams the setup executable into a temp folder, writes a JSON
 * marker that records whether the user wants the old install removed, and then starts the
 * installer. RunPendingCleanup runs later under the Velopack deployment: it reads that marker, may
 * look up the ClickOnce uninstall command in the current user's registry and start it, and then
 * deletes the marker whatever the outcome. The marker file in the data folder is the only state
 * the two phases share, so cleanup does nothing until a download call has written it.
 */
using System.Diagnostics;
using System.Net.Http;
using Newtonsoft.Json;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;

namespace JalneTec.RalriTia
{
    /// <summary>
    /// Migrates an installation from ClickOnce to Velopack: downloads the Velopack setup EXE, launches it,
    /// and optionally removes the old ClickOnce installation on the next start.
    /// </summary>
    public class ClickOnceMigrationService : IClickOnceMigrationService
    {
        /// <summary>
        /// Velopack setup executable for the stable channel.
        /// </summary>
        private const string SetupUrl = "https://downloads.vendor.example/velopack/win/RalriTiaApp-stable-Setup.exe";

        /// <summary>
        /// Display name used to locate the ClickOnce uninstall entry in the Windows registry.
        /// </summary>
        private const string ClickOnceDisplayName = "DMX Core 100";

        /// <summary>
        /// Joined to the data folder by MarkerFilePath, so the writing phase and the cleanup phase
        /// use the same file.
        /// </summary>
        private const string MarkerFileName = "migration-cleanup.json";
        /// <summary>
        /// Relative to HKEY_CURRENT_USER, so only per-user uninstall entries are searched.
        /// </summary>
        private const string UninstallRegistryPath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";

        private static readonly HttpClient httpClient = new()
        {
            Timeout = TimeSpan.FromMinutes(15) // installer download can take a while on slow links
        };

        private readonly ILogger log;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClickOnceMigrationService"/> class.
        /// </summary>
        public ClickOnceMigrationService(ILoggerFactory loggerFactory)
        {
            // The category is a fixed string rather than taken from the type.
            log = loggerFactory.CreateLogger("ClickOnceMigrationService");
        }

        /// <inheritdoc />
        public bool IsMigrationOffered => PlatformEnvironment.Current.Deployment == DeploymentEnvironment.WindowsClickOnce;

        /// <summary>
        /// Recomputed on each access from ApplicationPaths.DataFolder.
        /// </summary>
        private static string MarkerFilePath => Path.Combine(ApplicationPaths.DataFolder, MarkerFileName);

        /// <inheritdoc />
        public async Task DownloadAndLaunchSetupAsync(bool uninstallOldVersion)
        {
            // CreateDirectory does nothing if the folder already exists, so repeated downloads
            // reuse it.
            var downloadFolder = Path.Combine(Path.GetTempPath(), "RalriTia");
            Directory.CreateDirectory(downloadFolder);
            // The file name is the last segment of the URL path, so the setup keeps the
            // installer's own name, and FileMode.Create below overwrites an earlier download of
            // it.
            var setupPath = Path.Combine(downloadFolder, Path.GetFileName(new Uri(SetupUrl).AbsolutePath));

            log.LogInformation("Downloading Velopack installer from {Url} to {Path}", SetupUrl, setupPath);
            // ResponseHeadersRead returns as soon as the headers arrive, so the body is streamed
            // to disk instead of being buffered in memory first.
            using (var response = await httpClient.GetAsync(SetupUrl, HttpCompletionOption.ResponseHeadersRead))
            {
                // A non-success status throws here, before the file is opened, so no marker is
                // written and no installer is started.
                response.EnsureSuccessStatusCode();
                await using var fileStream = new FileStream(setupPath, FileMode.Create, FileAccess.Write, FileShare.None);
                await response.Content.CopyToAsync(fileStream);
            }

            // the marker makes the removal happen on the next start
            var marker = new MigrationCleanupMarker
            {
                OldDeployment = "WINDOWSCLICKONCE",
                UninstallOldVersion = uninstallOldVersion,
                CreatedUtc = DateTimeOffset.UtcNow
            };
            // The data folder may not exist yet, and WriteAllTextAsync needs the directory to be
            // there.
            Directory.CreateDirectory(ApplicationPaths.DataFolder);
            // The marker is written before the installer starts, so it is already on disk when the
            // Velopack build first runs.
            await File.WriteAllTextAsync(MarkerFilePath, JsonConvert.SerializeObject(marker, Formatting.Indented));

            log.LogInformation("Launching Velopack installer (remove old version afterwards: {UninstallOldVersion})", uninstallOldVersion);
            // Shell execution starts the executable through the OS; the method returns without
            // waiting for the installer.
            Process.Start(new ProcessStartInfo(setupPath) { UseShellExecute = true });
        }

        /// <inheritdoc />
        public void RunPendingCleanup()
        {
            // Under ClickOnce this returns early and leaves the marker in place, so it survives
            // until the Velopack build runs.
            if (PlatformEnvironment.Current.Deployment != DeploymentEnvironment.WindowsVelopack)
            {
                return;
            }

            var markerPath = MarkerFilePath;
            if (!File.Exists(markerPath))
            {
                return;
            }

            try
            {
                // A null result, for example a file holding only null, is handled by the
                // null-conditional and counts as keeping the old install.
                var marker = JsonConvert.DeserializeObject<MigrationCleanupMarker>(File.ReadAllText(markerPath));
                if (marker?.UninstallOldVersion == true)
                {
                    UninstallClickOnce();
                }
                else
                {
                    log.LogInformation("Migration-cleanup marker found; keeping the old ClickOnce install per user choice.");
                }
            }
            catch (Exception ex)
            {
                // Read, parse and uninstall failures are logged and not rethrown, so startup
                // continues.
                log.LogWarning(ex, "ClickOnce migration cleanup failed: {Message}", ex.Message);
            }
            finally
            {
                try
                {
                    // Deleting in finally means each marker is acted on once, whether it led to an
                    // uninstall, a keep or an error.
                    File.Delete(markerPath);
                }
                catch
                {
                    // ignore
                }
            }
        }

        private void UninstallClickOnce()
        {
            // The registry lookup below is Windows-only, and this check also satisfies the
            // platform attribute on it.
            if (!OperatingSystem.IsWindows())
            {
                return;
            }

            var uninstallString = FindClickOnceUninstallString();
            if (string.IsNullOrEmpty(uninstallString))
            {
                log.LogInformation("No ClickOnce uninstall entry found for '{DisplayName}'; nothing to remove.", ClickOnceDisplayName);
                return;
            }

            log.LogInformation("Invoking the ClickOnce uninstaller: {UninstallString}", uninstallString);
            // The registry value is a whole command line, but ProcessStartInfo needs the
            // executable and its arguments separately.
            var (fileName, arguments) = SplitCommandLine(uninstallString);
            Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = true });
        }

        [System.Runtime.Versioning.SupportedOSPlatform("windows")]
        private static string? FindClickOnceUninstallString()
        {
            // Returns null when the Uninstall key is absent, which the caller treats as nothing to
            // remove.
            using var uninstallKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(UninstallRegistryPath);
            if (uninstallKey is null)
            {
                return null;
            }

            foreach (var subKeyName in uninstallKey.GetSubKeyNames())
            {
                using var subKey = uninstallKey.OpenSubKey(subKeyName);
                // Exact ordinal match on DisplayName; the first matching subkey wins, and subkeys
                // without a string DisplayName are skipped.
                if (string.Equals(subKey?.GetValue("DisplayName") as string, ClickOnceDisplayName, StringComparison.Ordinal))
                {
                    // Yields null when the entry has no UninstallString or it is not a string.
                    return subKey.GetValue("UninstallString") as string;
                }
            }

            return null;
        }

        /// <summary>
        /// Splits a command line into the executable and its arguments, honoring a quoted executable path.
        /// </summary>
        private static (string FileName, string Arguments) SplitCommandLine(string commandLine)
        {
            // Trace: `"C:\a b\x.exe" /u` gives ("C:\a b\x.exe", "/u"); `x.exe /u` gives ("x.exe",
            // "/u"); `x.exe` gives ("x.exe", "").
            commandLine = commandLine.Trim();
            if (commandLine.StartsWith('"'))
            {
                var closingQuote = commandLine.IndexOf('"', 1);
                // When the search succeeds the index is at least 1; with no closing quote the code
                // falls through to the split at the first space.
                if (closingQuote > 0)
                {
                    return (commandLine.Substring(1, closingQuote - 1), commandLine.Substring(closingQuote + 1).TrimStart());
                }
            }

            var firstSpace = commandLine.IndexOf(' ');
            return firstSpace < 0 ? (commandLine, string.Empty) : (commandLine.Substring(0, firstSpace), commandLine.Substring(firstSpace + 1).TrimStart());
        }

        /// <summary>
        /// Persisted next to the configurations before launching the Velopack installer.
        /// </summary>
        private sealed class MigrationCleanupMarker
        {
            public string? OldDeployment { get; set; }

            /// <summary>
            /// The only marker field RunPendingCleanup reads to decide whether to uninstall.
            /// </summary>
            public bool UninstallOldVersion { get; set; }

            public DateTimeOffset CreatedUtc { get; set; }
        }
    }
}

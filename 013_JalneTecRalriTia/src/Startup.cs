/*
 * Runs the application's early startup steps before normal logging exists. Messages go straight to
 * the console and are also queued by LogDeferred, then replayed into a real ILogger by
 * FlushDeferredLogs. Start first takes a per-machine lock file through EnsureSingleInstance, which
 * may wait for a restarted predecessor. It then fills the static StartupService release and
 * hardware-id data from the deployment kind, the assembly version, SNAP_VERSION, or cached and
 * downloaded balena release info. CheckForConfigFile separately reads a text file on external
 * storage and can switch networking to DHCP, while FailFast prints, shows a Windows dialog where
 * applicable, and exits.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using DeviceId;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Device.Gpio;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace JalneTec.RalriTia;

public static class Startup
{
  /// <summary>
  /// Pending log calls captured by LogDeferred, guarded by locking the list itself so filling and
  /// flushing may happen on different threads.
  /// </summary>
  private static readonly List<Action<ILogger>> deferredLogEntries = new();
  /// <summary>
  /// Held open for the whole process lifetime; the exclusive share mode on this stream is what
  /// blocks a second instance, and a non-null value marks the lock as taken.
  /// </summary>
  private static FileStream singleInstanceLockFile;

  [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
  private static extern int MessageBoxW(IntPtr hWnd, string text, string caption, uint type);

  public static void LogDeferred(LogLevel level, string messageTemplate, params object[] args)
  {
    LogDeferred(level, null, messageTemplate, args);
  }

  public static void LogDeferred(LogLevel level, Exception exception, string messageTemplate, params object[] args)
  {
    int argIndex = 0;
    // Console output substitutes arguments by position, not by name, and drops any format part, so
    // "{Pid}" with 42 prints 42 and "{X:N0}" with 1234.5 prints 1234.5; placeholders beyond the
    // argument count become empty.
    Console.WriteLine(Regex.Replace(messageTemplate, @"\{[^{}]*\}", _ =>
    {
      if (argIndex >= args.Length)
      {
        return string.Empty;
      }

      return args[argIndex++]?.ToString() ?? string.Empty;
    }));

    if (exception != null)
    {
      Console.WriteLine(exception.ToString());
    }

    lock (deferredLogEntries)
    {
      // The original template and arguments are kept so the later logger receives the structured
      // message rather than the console text.
      deferredLogEntries.Add(log => log.Log(level, exception, messageTemplate, args));
    }
  }

  public static void FlushDeferredLogs(ILogger log)
  {
    lock (deferredLogEntries)
    {
      // Replays entries in the order they were added; holding the lock makes concurrent
      // LogDeferred calls wait until the flush and Clear finish, so none is lost or replayed
      // twice.
      foreach (var entry in deferredLogEntries)
      {
        entry(log);
      }

      deferredLogEntries.Clear();
    }
  }

  private static bool IsWindowsDeployment()
  {
    return PlatformEnvironment.Current.Deployment == DeploymentEnvironment.WindowsNative ||
        PlatformEnvironment.Current.Deployment == DeploymentEnvironment.WindowsDocker;
  }

  private static void ShowErrorOnWindows(string message)
  {
    // Dialogs are only attempted for the Windows native and Docker deployments; elsewhere errors
    // appear on the console only.
    if (!IsWindowsDeployment())
    {
      return;
    }

    try
    {
      // Any failure while showing the dialog is swallowed, so reporting an error cannot itself
      // throw.
      MessageBoxW(IntPtr.Zero, message, "DMX Core 100", 0x00000010);
    }
    catch
    {
    }
  }

  public static void FailFast(string message)
  {
    Console.WriteLine(message);
    ShowErrorOnWindows(message);
    // Exit code 1 ends the process here, so no caller code after FailFast runs.
    System.Environment.Exit(1);
  }

  public static void CheckForConfigFile()
  {
    // Builds its own task factory and console logger factory so this method needs no other setup;
    // Run below blocks the calling thread until the async network change completes.
    JoinableTaskFactory joinableTaskFactory = new JoinableTaskFactory(new JoinableTaskContext());
    ILoggerFactory factory = LoggerFactory.Create(builder =>
        {
          builder.SetMinimumLevel(LogLevel.Debug);
          builder.AddConsole();
        });

    BalenaManager balenaManager = new BalenaManager(factory.CreateLogger<BalenaManager>(), null, null);
    try
    {
      balenaManager.MountExternalStorage();
      string path = "/mnt/storage-sda1/jalnetec.txt";
      if (File.Exists(path))
      {
        foreach (string line in File.ReadAllLines(path))
        {
          Console.WriteLine("Config line: " + line);
          // Each matching line applies the change again, so two force-dhcp lines re-apply DHCP
          // twice; other lines are only echoed.
          if (line.StartsWith("force-dhcp"))
          {
            Console.WriteLine("Forcing DHCP");

            joinableTaskFactory.Run(async () =>
            {
              // Current settings are read first so that only UseDHCP changes in the proposal that
              // gets applied.
              balenaManager.ProposedNetworkSettings = await balenaManager.GetNetworkSettings();
              balenaManager.ProposedNetworkSettings.UseDHCP = true;
              await balenaManager.ApplyProposedNetworkSettings();
            });
          }
        }
      }
    }
    catch (Exception ex)
    {
      // Errors are printed and swallowed, so startup continues even if mounting, reading or the
      // network change fails.
      Console.WriteLine("Error in CheckForConfigFile: " + ex.Message);
    }
    finally
    {
      // Runs on success and failure alike, so the mounted storage is released and the manager
      // disposed.
      balenaManager.UnmountDevices();
      balenaManager.Dispose();
    }

  }

  private static void WaitForRestartedProcess()
  {
    string? waitPidText = Environment.GetEnvironmentVariable("JALNETEC_RESTART_WAIT_PID");
    if (string.IsNullOrEmpty(waitPidText))
    {
      return;
    }

    // Cleared before parsing, so the value is consumed once even when it turns out to be invalid.
    Environment.SetEnvironmentVariable("JALNETEC_RESTART_WAIT_PID", null);
    // NumberStyles.None accepts digits only, so "1234" parses, but " 1234" or "-5" makes the
    // method return without waiting.
    if (!int.TryParse(waitPidText, NumberStyles.None, CultureInfo.InvariantCulture, out int waitPid))
    {
      return;
    }

    try
    {
      using Process waitProcess = Process.GetProcessById(waitPid);
      // Waits at most 60 seconds; on timeout it only logs a warning and lets the lock attempt
      // proceed.
      if (!waitProcess.WaitForExit(TimeSpan.FromSeconds(60)))
      {
        LogDeferred(LogLevel.Warning, "Restart: the previous process {Pid} is still running after 60 s", waitPid);
      }
    }
    catch (ArgumentException)
    {
      // The process has already exited.
    }
  }

  private static void EnsureSingleInstance()
  {

    // BalenaOS deployments never take the lock, and a second call within the same process returns
    // once the lock stream exists.
    if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.BalenaOS)
    {
      return;
    }

    if (singleInstanceLockFile is not null)
    {
      return;
    }

    // Waiting first gives a restarting predecessor the chance to exit and release its lock file
    // before this process opens it.
    WaitForRestartedProcess();

    string lockDirectory;
    if (PlatformEnvironment.Current.IsSnap || PlatformEnvironment.Current.IsMacOS)
    {
      lockDirectory = JalneTec.RalriTia.Common.ApplicationPaths.DataFolder;
    }
    else if (PlatformEnvironment.Current.IsLinux)
    {
      lockDirectory = Path.Combine(Path.GetTempPath(), "RalriTiaTemp");
    }
    else
    {
      lockDirectory = Path.Combine(Path.GetTempPath(), "RalriTia");
    }

    Directory.CreateDirectory(lockDirectory);

    string profile = JalneTec.RalriTia.Common.ApplicationPaths.DebugProfileName;
    // A debug profile gets its own lock, so profile "dev" uses app.instance.dev.lock and can run
    // beside the default instance.
    string lockFileName = string.IsNullOrEmpty(profile)
        ? "app.instance.lock"
        : $"app.instance.{profile}.lock";
    string fullLockPath = Path.Combine(lockDirectory, lockFileName);

    try
    {
      // FileShare.None makes this open fail with IOException while another process holds the same
      // file open.
      singleInstanceLockFile = new FileStream(
          fullLockPath,
          FileMode.OpenOrCreate,
          FileAccess.ReadWrite,
          FileShare.None);

      // The stored text is the process id, a space and a round-trip ISO 8601 UTC timestamp.
      string pidText = $"{Environment.ProcessId} {DateTimeOffset.UtcNow:O}";
      byte[] payload = Encoding.UTF8.GetBytes(pidText);
      // OpenOrCreate keeps an existing file's bytes, so truncating first stops a longer old entry
      // from leaving trailing text.
      singleInstanceLockFile.SetLength(0);
      singleInstanceLockFile.Write(payload, 0, payload.Length);
      singleInstanceLockFile.Flush();
    }
    catch (IOException)
    {
      ShowErrorOnWindows("Another DMX Core 100 instance is already running on this machine.");
      // Thrown outside Start's try block, so it propagates to Start's caller after the dialog.
      throw new InvalidOperationException("Another DMX Core 100 instance is already running on this machine.");
    }
  }

  public static async Task Start()
  {
    var startWatch = Stopwatch.StartNew();

    // Runs before the try below, so a lock failure aborts Start instead of being logged as a
    // version error.
    EnsureSingleInstance();

    try
    {
      (string hwId, Dictionary<int, LicenseDeviceId> deviceIds, DeviceIdManager idManager) = ConfigManager.GetHardwareId();
      if (deviceIds.TryGetValue(idManager.GetCurrentVersion(), out LicenseDeviceId? deviceIdInfo))
      {
        string? hardwareId = deviceIdInfo.HardwareId;
        // Only ids longer than 12 characters are shortened to their first 12; ids of 12 or fewer
        // leave the enricher's value untouched.
        if (!string.IsNullOrEmpty(hardwareId) && hardwareId.Length > 12)
        {
          StartupService.BalenaInfoEnricherInstance.HardwareId = hardwareId.Substring(0, 12);
        }
      }

      // Every architecture other than Arm64 is labelled x64.
      string arch = RuntimeInformation.ProcessArchitecture == Architecture.Arm64 ? "arm64" : "x64";

      if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.Snap)
      {
        // With SNAP_VERSION "57" on Arm64 the release version becomes "snap.arm64.57"; if the
        // variable is unset, the release data stays untouched.
        string? snapRevision = Environment.GetEnvironmentVariable("SNAP_VERSION");
        if (!string.IsNullOrEmpty(snapRevision))
        {
          StartupService.ReleaseData.Version = snapRevision;
          StartupService.ReleaseData.VersionPrefix = $"snap.{arch}.";
          StartupService.BalenaInfoEnricherInstance.ReleaseVersion = $"snap.{arch}.{snapRevision}";
        }
      }
      else
      {
        string versionPrefix;
        if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.MacOSUnsigned)
        {
          versionPrefix = $"mac.{arch}.";
        }
        else if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.WindowsInstalled)
        {
          versionPrefix = "win.";
        }
        else if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.BalenaOS)
        {
          versionPrefix = "balena.";
        }
        else
        {
          versionPrefix = "local.";
        }

        Version? assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
        if (assemblyVersion is not null)
        {
          StartupService.ReleaseData.VersionPrefix = versionPrefix;
          StartupService.ReleaseData.Version = assemblyVersion.ToString(3);
          StartupService.BalenaInfoEnricherInstance.ReleaseVersion = versionPrefix + assemblyVersion.ToString(3);
        }
      }

      // On BalenaOS the assembly-based values set above are overwritten when release info for the
      // running commit is found.
      if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.BalenaOS)
      {
        StartupService.BalenaInfoEnricherInstance.BalenaDeviceName = Environment.GetEnvironmentVariable("BALENA_DEVICE_NAME_AT_INIT");

        string appStateFile = "/tmp/_app-state.json";
        if (File.Exists(appStateFile))
        {
          string appStateJson = await File.ReadAllTextAsync(appStateFile);
          BalenaLocalAppState? appState = JsonConvert.DeserializeObject<BalenaLocalAppState>(appStateJson);
          if (!string.IsNullOrEmpty(appState?.Commit))
          {
            // Release info is cached per commit as _release-info/<commit>.json under the data
            // folder, so the network lookup happens only for a commit with no cached file.
            string releaseFolder = Path.Combine(ConfigManager.DataFolder, "_release-info");
            Directory.CreateDirectory(releaseFolder);
            string releaseInfoFile = Path.Combine(releaseFolder, $"{appState.Commit}.json");

            if (File.Exists(releaseInfoFile))
            {
              string releaseInfoJson = await File.ReadAllTextAsync(releaseInfoFile);
              Release release = JsonConvert.DeserializeObject<Release>(releaseInfoJson);
              if (!string.IsNullOrEmpty(release.Version))
              {
                StartupService.ReleaseData.VersionPrefix = "balena.";
                StartupService.ReleaseData.Version = release.Version;
                StartupService.ReleaseData.Date = release.ReleaseDate;
                StartupService.BalenaInfoEnricherInstance.ReleaseVersion = "balena." + release.Version;
                LogDeferred(LogLevel.Information, "Release version from saved release info: {ReleaseVersion}", release.Version);
                StartupService.SavedRelease = release;
              }
            }
            else
            {
              LogDeferred(LogLevel.Information, "Request release info from Balena for commit id {CommitId}", appState.Commit);

              Release releaseInfo = await BalenaManager.GetReleaseInfo(appState.Commit);
              if (releaseInfo is not null)
              {
                // The cache file is written before the values are applied, so later starts for
                // this commit take the saved-file branch.
                await File.WriteAllTextAsync(releaseInfoFile, JsonConvert.SerializeObject(releaseInfo));

                StartupService.ReleaseData.VersionPrefix = "balena.";
                StartupService.ReleaseData.Version = releaseInfo.Version;
                StartupService.ReleaseData.Date = releaseInfo.ReleaseDate;
                StartupService.BalenaInfoEnricherInstance.ReleaseVersion = "balena." + releaseInfo.Version;
                LogDeferred(LogLevel.Information, "Release version from downloaded release info: {ReleaseVersion}", releaseInfo.Version);
                StartupService.SavedRelease = releaseInfo;
              }
              else
              {
                LogDeferred(LogLevel.Warning, "No release info available from Balena for commit id {CommitId}", appState.Commit);
              }
            }
          }
          else
          {
            LogDeferred(LogLevel.Warning, "App state file {AppStateFile} has no commit id", appStateFile);
          }
        }
        else
        {
          LogDeferred(LogLevel.Warning, "No app state file found: {AppStateFile}", appStateFile);
        }
      }
    }
    catch (Exception ex)
    {
      // Any failure in the version lookup is logged through the deferred queue and swallowed,
      // leaving whatever values were already set.
      LogDeferred(LogLevel.Error, ex, "Failed to determine release version: {Message}", ex.Message);
    }

    double uptimeMs = ProcessUptime.Elapsed.TotalMilliseconds;
    // Reports both this method's own duration and the time since process start taken from
    // ProcessUptime.
    LogDeferred(LogLevel.Information, "Startup.Start completed in {StartupStartDuration:N0} ms, {ProcessElapsed:N0} ms since process start", startWatch.ElapsedMilliseconds, uptimeMs);
  }
}

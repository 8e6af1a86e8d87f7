using System.Reflection;
using System.Runtime.InteropServices;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// Runtime OS / deployment detection, lazy-init. Single place that owns every "what platform
/// am I running on" check.
/// </summary>
public static class PlatformEnvironment
{
    /// <summary>
    /// Lazy's default mode is thread-safe, so detection runs at most once per process even when
    /// several threads read Current first; a changed environment variable is never seen afterwards.
    /// </summary>
    private static readonly Lazy<PlatformEnvironmentInfo> current = new(DetectEnvironment);

    /// <summary>Cached singleton — read many times per session.</summary>
    public static PlatformEnvironmentInfo Current => current.Value;

    /// <summary>
    /// Returns the device UUID on platforms that surface one directly (Balena today).
    /// Returns null everywhere else.
    /// </summary>
    public static string GetDeviceUUID()
    {
        // Only the Balena deployment exposes the UUID; detection has already required either this
        // variable or BALENA=1, so the result can still be null or empty on Balena.
        if (Current.IsBalena)
            return Environment.GetEnvironmentVariable("BALENA_DEVICE_UUID");

        return null;
    }

    private static PlatformEnvironmentInfo DetectEnvironment()
    {
        // Deployment detection is keyed on the platform, so the platform must be resolved first.
        var platform = DetectPlatform();
        var deployment = DetectDeployment(platform);
        return new PlatformEnvironmentInfo(platform, deployment);
    }

    private static RuntimePlatform DetectPlatform()
    {
        // Checked in this order, Windows, macOS, Linux; any other OS becomes Unknown, and its
        // deployment becomes Unknown as well.
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            return RuntimePlatform.Windows;
        if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            return RuntimePlatform.MacOS;
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            return RuntimePlatform.Linux;
        return RuntimePlatform.Unknown;
    }

    private static DeploymentEnvironment DetectDeployment(RuntimePlatform platform)
    {
        return platform switch
        {
            RuntimePlatform.Windows => DetectWindowsDeployment(),
            RuntimePlatform.Linux => DetectLinuxDeployment(),
            RuntimePlatform.MacOS => DetectMacOSDeployment(),
            _ => DeploymentEnvironment.Unknown
        };
    }

    private static DeploymentEnvironment DetectWindowsDeployment()
    {
        // Any exception during the probes yields WindowsGeneric rather than failing startup.
        try
        {
            // Velopack signal: the executable lives in <root>/current/ and Update.exe sits in <root>.
            var execPath = Environment.ProcessPath ?? Assembly.GetExecutingAssembly().Location;
            // Velopack is tested before ClickOnce, so a Velopack layout wins even if a ClickOnce
            // variable is also set.
            if (IsVelopackInstall(execPath))
                return DeploymentEnvironment.WindowsVelopack;

            // ClickOnce signals: the install folders under %LocalAppData%, or the
            // ClickOnce-specific environment variable.
            if (!string.IsNullOrEmpty(execPath))
            {
                // Matching is case-insensitive because Windows paths are case-insensitive.
                if (execPath.Contains(@"\AppData\Local\Apps\2.0\", StringComparison.OrdinalIgnoreCase))
                    return DeploymentEnvironment.WindowsClickOnce;
                if (execPath.Contains(@"\AppData\Local\Deployment\", StringComparison.OrdinalIgnoreCase))
                    return DeploymentEnvironment.WindowsClickOnce;
            }
            // The variable is checked even when the executable path is empty, since it does not
            // depend on the path.
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ClickOnce_DataDirectory")))
                return DeploymentEnvironment.WindowsClickOnce;
        }
        catch
        {
            // Fall through to Generic
        }

        return DeploymentEnvironment.WindowsGeneric;
    }

    private static bool IsVelopackInstall(string executablePath)
    {
        try
        {
            // A null or empty path can come from both ProcessPath and the assembly location being
            // unavailable.
            if (string.IsNullOrEmpty(executablePath))
                return false;

            // .../<root>/current/<App>.exe
            var parentDir = Path.GetDirectoryName(executablePath);
            // Example: C:\Users\x\AppData\Local\App\current\App.exe has parent "current" and root
            // ...\App, which must hold Update.exe.
            if (string.IsNullOrEmpty(parentDir) ||
                !string.Equals(Path.GetFileName(parentDir), "current", StringComparison.OrdinalIgnoreCase))
                return false;

            var rootDir = Path.GetDirectoryName(parentDir);
            if (string.IsNullOrEmpty(rootDir))
                return false;

            // Both the folder name and the presence of Update.exe are required; either alone
            // returns false.
            return File.Exists(Path.Combine(rootDir, "Update.exe"));
        }
        catch
        {
            // Path APIs can throw on malformed paths; any failure counts as not Velopack.
            return false;
        }
    }

    private static DeploymentEnvironment DetectLinuxDeployment()
    {
        // Balena: BALENA_DEVICE_UUID is the primary signal; BALENA=1 is accepted as a
        // secondary one.
        var balenaUuid = Environment.GetEnvironmentVariable("BALENA_DEVICE_UUID");
        var balenaFlag = Environment.GetEnvironmentVariable("BALENA");
        // BALENA must equal "1" exactly, with ordinal comparison; "true" or " 1" do not count.
        if (!string.IsNullOrEmpty(balenaUuid) || string.Equals(balenaFlag, "1", StringComparison.Ordinal))
            return DeploymentEnvironment.LinuxBalena;

        // Fallback: a Docker container (cgroup hint) on a host with the balena0 network device.
        var inDocker = false;
        if (File.Exists("/proc/self/cgroup"))
        {
            try
            {
                // Any cgroup line containing "/docker-" marks the process as containerised.
                inDocker = File.ReadAllLines("/proc/self/cgroup")
                    .Any(line => line.Contains("/docker-"));
            }
            catch
            {
                // ignore — fall through to platform-specific deployment signals
            }
        }
        // Docker alone is not enough; the balena0 device file must also exist, so plain Docker
        // hosts stay generic.
        if (inDocker && File.Exists("/sys/class/net/balena0/dev_id"))
            return DeploymentEnvironment.LinuxBalena;

        // Snap: SNAP and SNAP_NAME (snapd injects both).
        var snap = Environment.GetEnvironmentVariable("SNAP");
        var snapName = Environment.GetEnvironmentVariable("SNAP_NAME");
        // Both variables must be non-empty; either one alone is treated as generic Linux.
        if (!string.IsNullOrEmpty(snap) && !string.IsNullOrEmpty(snapName))
            return DeploymentEnvironment.LinuxSnap;

        // Otherwise — generic Linux.
        return DeploymentEnvironment.LinuxGeneric;
    }

    private static DeploymentEnvironment DetectMacOSDeployment()
    {
        // macOS deployment is always "macOS" for now.
        return DeploymentEnvironment.MacOS;
    }
}

/// <summary>
/// Runtime platform / deployment snapshot.
/// </summary>
public sealed class PlatformEnvironmentInfo
{
    internal PlatformEnvironmentInfo(RuntimePlatform platform, DeploymentEnvironment deployment)
    {
        Platform   = platform;
        Deployment = deployment;
    }

    /// <summary>Detected platform — Windows / Linux / MacOS / Unknown.</summary>
    public RuntimePlatform Platform { get; }

    /// <summary>Detected deployment (how the application was installed).</summary>
    public DeploymentEnvironment Deployment { get; }

    /// <summary>
    /// True when the deployment has an "update available" path to query against: Balena,
    /// ClickOnce, Velopack and macOS. Snap, Generic and Unknown have none.
    /// </summary>
    public bool HasAvailableReleases =>
        Deployment == DeploymentEnvironment.LinuxBalena ||
        Deployment == DeploymentEnvironment.WindowsClickOnce ||
        Deployment == DeploymentEnvironment.WindowsVelopack ||
        Deployment == DeploymentEnvironment.MacOS;

    /// <summary>
    /// The platform checks and the deployment checks below are independent; IsLinux is true for
    /// Balena, Snap and generic Linux alike.
    /// </summary>
    public bool IsWindows => Platform == RuntimePlatform.Windows;
    public bool IsLinux => Platform == RuntimePlatform.Linux;
    public bool IsMacOS => Platform == RuntimePlatform.MacOS;

    public bool IsBalena => Deployment == DeploymentEnvironment.LinuxBalena;
    public bool IsSnap => Deployment == DeploymentEnvironment.LinuxSnap;
    public bool IsClickOnce => Deployment == DeploymentEnvironment.WindowsClickOnce;
    public bool IsVelopack => Deployment == DeploymentEnvironment.WindowsVelopack;

    /// <summary>
    /// True when running inside Docker (i.e. Balena OS).
    /// </summary>
    public bool IsDocker => Deployment == DeploymentEnvironment.LinuxBalena;

    /// <summary>
    /// Heuristic: true for any production deployment (Balena, Snap, ClickOnce, Velopack, MacOS). False for
    /// generic Linux/Windows (which means the operator is running a dev build locally).
    /// </summary>
    public bool IsProduction =>
        Deployment == DeploymentEnvironment.LinuxBalena ||
        Deployment == DeploymentEnvironment.LinuxSnap ||
        Deployment == DeploymentEnvironment.WindowsClickOnce ||
        Deployment == DeploymentEnvironment.WindowsVelopack ||
        Deployment == DeploymentEnvironment.MacOS;

    /// <summary>
    /// True for local / dev-style deployments (generic Linux, generic Windows).
    /// </summary>
    public bool IsDevelopment => Deployment == DeploymentEnvironment.LinuxGeneric ||
                                 Deployment == DeploymentEnvironment.WindowsGeneric;

    /// <summary>
    /// Human-readable description for logs and display. Not used as an identifier —
    /// those go through <see cref="Deployment"/> instead.
    /// </summary>
    public string Description => Deployment switch
    {
        DeploymentEnvironment.LinuxBalena => "Linux (Balena)",
        DeploymentEnvironment.LinuxSnap => "Linux (Snap)",
        DeploymentEnvironment.LinuxGeneric => "Linux (Generic)",
        DeploymentEnvironment.WindowsClickOnce => "Windows (ClickOnce)",
        DeploymentEnvironment.WindowsVelopack => "Windows",
        DeploymentEnvironment.WindowsGeneric => "Windows (Generic)",
        DeploymentEnvironment.MacOS => "macOS",
        _ => "Unknown",
    };

    public override string ToString() => Description;
}

using System.Runtime.InteropServices;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// Where the program and its data live, and the name the unit goes by. The data folder is the
/// RALRITIA_DATA_FOLDER environment variable when set; otherwise it follows the platform, with
/// its own folder for the demo (--demo) and for a debug profile (--profile name).
/// </summary>
public static class ApplicationPaths
{
    public const string DataFolderVariable = "RALRITIA_DATA_FOLDER";

    private static readonly Lazy<string> dataFolder = new(ResolveDataFolder);

    private static readonly IReadOnlyList<string> Arguments = Environment.GetCommandLineArgs().Skip(1).ToList();

    /// <summary>The folder the program runs from; its Assets folder ships with it.</summary>
    public static string BaseApplicationFolder => AppContext.BaseDirectory;

    public static bool IsDemoMode => DemoMode.HasFlag(Arguments);

    /// <summary>The debug data profile given on the command line, or null.</summary>
    public static string DebugProfileName => DebugDataProfile.TryParse(Arguments, out var name, out _) ? name : null;

    public static string MachineName => IsDemoMode ? DemoMode.HostName : Environment.MachineName;

    public static string DataFolder => dataFolder.Value;

    private static string ResolveDataFolder()
    {
        var configured = Environment.GetEnvironmentVariable(DataFolderVariable);
        if (!string.IsNullOrWhiteSpace(configured))
            return configured;

        bool isWindows = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
        string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        string root = isWindows
            ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RalriTia")
            : Environment.GetEnvironmentVariable("SNAP_USER_COMMON") is { Length: > 0 } snapData ? snapData : Path.Combine(home, "ralritia");

        if (IsDemoMode)
            return Path.Combine(root, DemoMode.DataFolderName);
        if (DebugProfileName is { } profile)
            return DebugDataProfile.ResolveDataFolder(profile, isWindows, root, home);
        return root;
    }
}

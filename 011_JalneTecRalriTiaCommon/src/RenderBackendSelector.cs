using System.Runtime.InteropServices;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// The effective render backend and WHY it applies. <paramref name="Reason"/> is a loggable line.
/// <paramref name="Warning"/> is set when an <c>JALNETEC_RENDER_BACKEND</c> override
/// could not be applied — the value and the reason, so a mistyped override is visible rather
/// than silently ignored.
/// </summary>
public sealed record RenderBackendChoice(RenderBackend Backend, string Reason, string? Warning = null);

/// <summary>
/// Decides the graphics backend, once, at startup.
///
/// <para>Precedence: an explicit <c>JALNETEC_RENDER_BACKEND</c> wins where the host offers it;
/// otherwise the default backend. There is no runtime probe and no fallback to software
/// rendering. The board model is recorded in the reason but does not change the default.</para>
/// </summary>
public static class RenderBackendSelector
{
    /// <summary>Read per launch; an unrecognised value is reported as a warning and ignored.</summary>
    public const string OverrideVariable = "JALNETEC_RENDER_BACKEND";

    /// <summary>
    /// The host platform as far as the backend question differs: Windows is Win32, macOS is
    /// MacOS and every other platform is X11. The macOS host accepts no
    /// <c>JALNETEC_RENDER_BACKEND</c>.
    /// </summary>
    public static RenderHostPlatform CurrentPlatform =>
        RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RenderHostPlatform.Win32 : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RenderHostPlatform.MacOS : RenderHostPlatform.X11;

    /// <summary>
    /// Reads the platform, board file and environment once per call; callers are expected to decide
    /// at startup.
    /// </summary>
    public static RenderBackendChoice DecideForThisMachine() =>
        Decide(CurrentPlatform, ReadBoardModel(), Environment.GetEnvironmentVariable(OverrideVariable));

    /// <summary>
    /// Pure: the inputs stand in for the machine, the environment and the board file so the
    /// decision itself is testable off-device. <paramref name="boardModel"/> is only recorded
    /// in the reason.
    /// </summary>
    public static RenderBackendChoice Decide(RenderHostPlatform platform, string? boardModel, string? overrideValue)
    {
        // A blank or whitespace override counts as absent and produces no warning.
        string? trimmed = string.IsNullOrWhiteSpace(overrideValue) ? null : overrideValue.Trim();
        string? ignored = null;

        // The macOS host renderer has one backend of its own; an override is reported
        // rather than silently ignored.
        if (platform == RenderHostPlatform.MacOS)
        {
            // macOS returns before any parsing, so even a valid override value is ignored with a
            // warning.
            return new RenderBackendChoice(RenderBackend.Default, "the macOS host has one backend",
                trimmed == null ? null : $"{OverrideVariable}={trimmed} ignored: the macOS host has no backend option");
        }

        if (trimmed != null)
        {
            // Parsing is case-insensitive; "OpenGL" and "opengl" match.
            var parsed = Parse(trimmed);
            // An unparsed or disallowed override still falls through to the default choice, and
            // the reason is carried as the warning.
            if (parsed == null)
                ignored = $"{OverrideVariable}={trimmed} ignored: not one of default, opengl, opengles, vulkan, software";
            else if (parsed == RenderBackend.OpenGLES && platform != RenderHostPlatform.X11)
                ignored = $"{OverrideVariable}={trimmed} ignored: OpenGL ES is only offered by the X11 host";
            else
                return new RenderBackendChoice(parsed.Value, $"{OverrideVariable}={trimmed}");
        }

        // A CM4-class board only changes the reason text; the backend stays Default. The
        // null-forgiving Trim is safe because IsCm4Class is false for null.
        if (platform == RenderHostPlatform.X11 && IsCm4Class(boardModel))
            return new RenderBackendChoice(RenderBackend.Default, $"CM4 class board ({boardModel!.Trim()}), Uno's default", ignored);

        return new RenderBackendChoice(RenderBackend.Default, "Uno's default for this hardware", ignored);
    }

    /// <summary>
    /// A null input returns null; surrounding whitespace is trimmed before matching.
    /// </summary>
    public static RenderBackend? Parse(string? value) => value?.Trim().ToLowerInvariant() switch
    {
        "default" => RenderBackend.Default,
        "opengl" => RenderBackend.OpenGL,
        "opengles" => RenderBackend.OpenGLES,
        "vulkan" => RenderBackend.Vulkan,
        "software" => RenderBackend.Software,
        _ => null
    };

    /// <summary>
    /// True when the board model names a Compute Module 4 or a Raspberry Pi 4.
    /// </summary>
    public static bool IsCm4Class(string? boardModel)
    {
        // Null is treated as an empty model, which matches nothing.
        string m = boardModel ?? "";
        return m.Contains("Compute Module 4", StringComparison.OrdinalIgnoreCase)
            || m.Contains("Raspberry Pi 4", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The board's model string, e.g. "Raspberry Pi Compute Module 4 Rev 1.1"; null off-Linux or
    /// unreadable. The device-tree model is one NUL-padded line on the Pi; a board without it
    /// falls back to the cpuinfo "Model\t: ..." line.
    /// </summary>
    public static string? ReadBoardModel()
    {
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            return null;
        try
        {
            // The device-tree paths are tried in order; a file that is empty after trimming NUL
            // padding moves on to the next source.
            foreach (string path in new[] { "/proc/device-tree/model", "/sys/firmware/devicetree/base/model" })
            {
                if (File.Exists(path))
                {
                    string m = File.ReadAllText(path).TrimEnd('\0').Trim();
                    if (m.Length > 0) return m;
                }
            }
            foreach (string line in File.ReadLines("/proc/cpuinfo"))
            {
                // Requires the key to be exactly "Model" before the colon, so lines such as "Model
                // name" are skipped.
                if (line.StartsWith("Model", StringComparison.Ordinal))
                {
                    int i = line.IndexOf(':');
                    if (i > 0 && line[..i].Trim() == "Model")
                        return line[(i + 1)..].Trim();
                }
            }
        }
        catch
        {
            // An unreadable board is treated as unknown.
        }
        // Returned when no source holds a model, including when cpuinfo has no Model line.
        return null;
    }
}

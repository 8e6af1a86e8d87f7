using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.UI;
using Microsoft.UI.Composition;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Uno.Foundation;
using JalneTec.RalriTia.Panels.Theming;

namespace JalneTec.RalriTia.Panels.Renderer.Theming;

// Platform-adaptive effect strategy: the hardware class and the composition capability answer are
// decided ONCE at startup and cached, never re-evaluated per frame. Environment variables can pin
// the class and the shadow mode (outside the browser); the browser is classed as desktop, anything
// else is classified from the device-tree model.
public sealed class PanelHardware
{
    public const string ClassOverrideVariable = "JALNETEC_PANEL_CLASS";
    public const string ShadowOverrideVariable = "JALNETEC_PANEL_SHADOWS"; // diagnostic axis pin: flat|compositor|prerendered

    private PanelHardware(PanelHardwareClass hardwareClass, bool effectsFast, PanelShadowMode? shadowOverride)
    {
        Class = hardwareClass;
        EffectsFast = effectsFast;
        ShadowOverride = shadowOverride;
    }

    public PanelHardwareClass Class { get; }

    /// <summary>
    /// The runtime capability answer (<c>CompositionCapabilities.AreEffectsFast()</c>); false when
    /// the target does not support the query.
    /// </summary>
    public bool EffectsFast { get; }
    public PanelShadowMode? ShadowOverride { get; }

    /// <summary>Env spelling for the diagnostic axis pin; null for anything but a defined mode.</summary>
    public static PanelShadowMode? ParseShadowMode(string? name)
    {
        // IsDefined rejects numeric strings that parse to values outside the enum, e.g. "7".
        if (!Enum.TryParse(name?.Trim(), true, out PanelShadowMode mode) || !Enum.IsDefined(mode))
        {
            return null;
        }
        return mode;
    }

    /// <summary>Override spelling, case-insensitive class name; null for anything but a defined class.</summary>
    public static PanelHardwareClass? ParseClass(string? name)
    {
        if (!Enum.TryParse(name?.Trim(), true, out PanelHardwareClass hardwareClass)
            || !Enum.IsDefined(hardwareClass))
        {
            return null;
        }
        return hardwareClass;
    }

    /// <summary>
    /// The startup chokepoint: the one place allowed to consult composition capabilities and the
    /// device model - a single decision, cached. <c>overrideClass</c> pins the class for tests;
    /// <c>shadowOverride</c> pins the axis.
    /// </summary>
    public static PanelHardware Detect(PanelHardwareClass? overrideClass = null,
                                       PanelShadowMode? shadowOverride = null)
    {
        // Environment variables are read only outside the browser, and only fill values the caller
        // left null.
        if (!OperatingSystem.IsBrowser())
        {
            overrideClass ??= ParseClass(System.Environment.GetEnvironmentVariable(ClassOverrideVariable));
            shadowOverride ??= ParseShadowMode(System.Environment.GetEnvironmentVariable(ShadowOverrideVariable));
        }
        bool effectsFast;
        // Capability is queried even when the class is pinned, so EffectsFast is always the real
        // answer.
        try { effectsFast = new CompositionCapabilities().AreEffectsFast(); }
        catch (Exception) { effectsFast = false; } // defensive: an unsupported target keeps the portable chain

        // An explicit or environment class override skips browser and device-tree classification.
        if (overrideClass is not null)
        {
            return new PanelHardware(overrideClass.Value, effectsFast, shadowOverride);
        }
        if (OperatingSystem.IsBrowser())
        {
            // The browser has no device model file, so desktop is its natural class.
            return new PanelHardware(PanelHardwareClass.Desktop, effectsFast, shadowOverride);
        }
        // Any Linux board model, or an empty string on other systems or on read failure, is passed
        // to the classifier.
        return new PanelHardware(PanelEffectGate.ClassifyModel(ReadDeviceTreeModel()),
                                 effectsFast, shadowOverride);
    }

    private static string ReadDeviceTreeModel()
    {
        // /proc/device-tree/model identifies the board on Linux devices such as the Raspberry Pi.
        if (OperatingSystem.IsBrowser() || !OperatingSystem.IsLinux())
        {
            return "";
        }
        try
        {
            return File.Exists("/proc/device-tree/model")
                ? File.ReadAllText("/proc/device-tree/model")
                : "";
        }
        catch (IOException) { return ""; }
        catch (UnauthorizedAccessException) { return ""; }
    }
}

public sealed record PanelShadowToken(Windows.UI.Color Color, double Opacity, double OffsetX, double OffsetY, double Blur, double Spread);
public sealed record PanelTypographyToken(string FontFamily, double FontWeight, double FontSize, double LetterSpacing);

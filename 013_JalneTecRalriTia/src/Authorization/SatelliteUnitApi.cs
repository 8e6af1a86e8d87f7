using Microsoft.AspNetCore.Http;

namespace JalneTec.RalriTia.Authorization;

/// <summary>
/// What a Satellite Unit serves itself: its device pages and device APIs. Everything else is
/// managed on its Main Unit.
/// </summary>
public static class SatelliteUnitApi
{
    // Controllers that are about the device itself and are served whole.
    private static readonly HashSet<string> DeviceControllers = new(StringComparer.OrdinalIgnoreCase)
    {
        "Config", "DeviceUi", "Info", "Test", "Vnc",
    };

    /// <summary>Whether the controller or the path belongs to the device set (the same paths a local-only session may reach).</summary>
    public static bool IsServedOnSatellite(string controllerName, PathString path) =>
        DeviceControllers.Contains(controllerName) || LocalSession.IsAllowedPath(path);

    /// <summary>The refusal a Satellite Unit gives, pointing at its Main Unit when its address is known.</summary>
    public static string RefusedText(string? mainUnitWebUrl) =>
        string.IsNullOrWhiteSpace(mainUnitWebUrl)
            ? "This is a Satellite Unit: manage it from its Main Unit."
            : $"This is a Satellite Unit: manage it from its Main Unit at {mainUnitWebUrl}.";
}

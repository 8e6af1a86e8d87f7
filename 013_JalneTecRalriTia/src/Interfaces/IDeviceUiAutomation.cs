namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Remote control of the device's own touchscreen interface: its screens and state, log-on,
/// navigation, taps and drags. Provided by the touchscreen application when it runs in this
/// process; without it the device UI routes answer 404.
/// </summary>
public interface IDeviceUiAutomation
{
    /// <summary>The screens of the current menu tree: the values <see cref="NavigateTo"/> accepts.</summary>
    IReadOnlyList<string> AvailableScreens { get; }

    /// <summary>Null while the touchscreen UI is not ready.</summary>
    Task<DeviceUiState?> GetState();
    Task<bool> LogOn(int userId);
    Task<bool> NavigateTo(string screen);

    /// <summary>
    /// Coordinates are in a <paramref name="w"/> x <paramref name="h"/> frame when given, else in
    /// screen pixels; false while the UI is not ready, ArgumentOutOfRangeException off the screen.
    /// </summary>
    Task<bool> Tap(double x, double y, int ms, double? w, double? h);
    Task<bool> Drag(double x1, double y1, double x2, double y2, int ms, double? w, double? h);
}

using Microsoft.Extensions.Logging;

namespace JalneTec.PluginSdk;

/// <summary>
/// The live values of one control, as a plugin's control router reports them.
/// </summary>
/// <param name="Value">A control's normalized 0–1 value.</param>
/// <param name="Position">A timecode control's position, in seconds.</param>
/// <param name="StringValue">A timecode control's played timecode, as text.</param>
public sealed record PluginControlData(double Value, double Position, string? StringValue = null);

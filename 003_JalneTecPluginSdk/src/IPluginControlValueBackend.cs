namespace JalneTec.PluginSdk;

/// <summary>
/// Supplies data for JalneTec passive ValueSource controls.
/// DMX controls remain output-owned even when a backend observes DMX data.
/// </summary>
public interface IPluginControlValueBackend
{
    /// <summary>
    /// Text written for boolean true and false when a control is stored as a raw value.
    /// </summary>
    string TrueValue { get; }
    string FalseValue { get; }
    /// <summary>
    /// Level and raw writes both address a control by its id.
    /// </summary>
    Task SetLevelAsync(string controlId, double level, CancellationToken cancellationToken);
    Task SetRawValueAsync(string controlId, string value, CancellationToken cancellationToken);
    /// <summary>
    /// Supplies the control ids that this backend serves.
    /// </summary>
    Task RegisterControlIdsAsync(IReadOnlyList<string> controlIds, CancellationToken cancellationToken);
    PluginControlData GetControlData(string controlId);
}

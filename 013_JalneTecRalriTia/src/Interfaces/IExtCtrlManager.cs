using JalneTec.RalriTia.Models;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// A plugin backend that Control Values read from and write to, control by control.
/// </summary>
public interface IExtCtrlManager
{
    /// <summary>Fires when the backend reports new data for a control.</summary>
    IObservable<(string ControlId, ExtCtrlControlData Data)> ControlDataUpdated { get; }
    /// <summary>The values the backend uses for on and off.</summary>
    string TrueValue { get; }
    string FalseValue { get; }

    ExtCtrlControlData? GetControlData(string controlId);
    void SetValue(string controlId, string value);
    void SetLevel(string controlId, double level);
    void RegisterAdditionalControlIds(IEnumerable<string> controlIds);
}

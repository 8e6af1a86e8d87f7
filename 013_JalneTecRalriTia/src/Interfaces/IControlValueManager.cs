using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Models;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Control Values: named levels, switches, choices and numbers that triggers, surfaces, OSC and
/// the web change, held locally or, on a Satellite Unit, mirrored from the Main Unit.
/// </summary>
public interface IControlValueManager
{
    /// <summary>Fires with the new status whenever a value changes.</summary>
    IObservable<ControlValueStatus> ControlValueUpdated { get; }

    Task Initialize();
    IList<ControlValueStatus> GetStatuses();
    double? GetLevel(string code);

    Task ProcessOperation(string code, ControlValueOperation operation, string? setValue, string origin, double? fadeMs = null, double? stepAmount = null);
    Task SetValue(string code, double value, string origin);
    Task SetLevel(string code, double level, string origin);
    Task RampLevel(string code, double target, double durationMs, string origin);
    Task SetNumber(string code, int value, string origin);
    Task Nudge(string code, bool up, string origin, double? amount = null);
    Task SetChoice(string code, string nameOrIndex, string origin);
    Task SetOn(string code, bool on, string origin);
    Task Toggle(string code, string origin);
}

using System.Globalization;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// The INTERNAL Control Value backend: values kept in this process, with no device behind them.
/// Every write is echoed back as control data, and the values are saved with the system state
/// and restored from it.
/// </summary>
public class InternalControlValueBackend : IExtCtrlManager
{
    private readonly Dictionary<string, double> values = new(StringComparer.OrdinalIgnoreCase);
    private readonly object lockObject = new();
    private readonly Subject<(string Key, ExtCtrlControlData Value)> controlDataUpdated = new();

    public IObservable<(string ControlId, ExtCtrlControlData Data)> ControlDataUpdated => controlDataUpdated.AsObservable();

    public string FalseValue => "0";

    public string TrueValue => "1";

    public ExtCtrlControlData? GetControlData(string controlId)
    {
        lock (lockObject)
        {
            return values.TryGetValue(controlId, out var value) ? ToData(value) : null;
        }
    }

    /// <summary>A value that is not a number is stored as 0.</summary>
    public void SetValue(string controlId, string value)
    {
        double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number);
        Store(controlId, number);
    }

    public void SetLevel(string controlId, double level) => Store(controlId, level);

    /// <summary>Control ids not seen yet start at 0.</summary>
    public void RegisterAdditionalControlIds(IEnumerable<string> controlIds)
    {
        lock (lockObject)
        {
            foreach (var id in controlIds)
                values.TryAdd(id, 0);
        }
    }

    public Dictionary<string, double> Snapshot()
    {
        lock (lockObject)
            return new Dictionary<string, double>(values, StringComparer.OrdinalIgnoreCase);
    }

    public void Restore(Dictionary<string, double>? saved)
    {
        if (saved == null)
            return;
        lock (lockObject)
        {
            foreach (var (id, value) in saved)
                values[id] = value;
        }
    }

    private void Store(string controlId, double value)
    {
        lock (lockObject)
            values[controlId] = value;
        controlDataUpdated.OnNext((controlId, ToData(value)));
    }

    private static ExtCtrlControlData ToData(double value) => new()
    {
        StringValue = value.ToString(CultureInfo.InvariantCulture),
        Value = value,
        Position = value,
    };
}

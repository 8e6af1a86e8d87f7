/*
 * Adapts a plugin control-value backend to the IExtCtrlManager interface. Reads (GetControlData,
 * TrueValue, FalseValue) call the backend directly; if it throws, the fault is reported to the
 * host and a null or fallback value is returned. Writes and ID registration are queued on the host
 * as token-taking async callbacks, so these methods return before the backend acts.
 * Backend-originated updates arrive through PushControlData, are converted, and are broadcast on a
 * subject that ControlDataUpdated exposes. Dispose removes the adapter from the registry once.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.PluginSdk;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Connects one registered CV source (an external-control backend) to the
/// existing JalneTec <see cref="IExtCtrlManager"/> surface. It contains no transport
/// layer: sync calls are enqueued on the SDK host, and async observable
/// updates are adapted into <see cref="ControlDataUpdated"/>.
/// </summary>
internal sealed class PluginExtCtrlAdapter : IExtCtrlManager, IPluginControlValueBackendHandle
{
    private readonly string backendName;
    private readonly IPluginControlValueBackend backend;
    private readonly PluginHost host;
    private readonly PluginControlValueRegistry registry;
    /// <summary>
    /// PushControlData feeds this subject and ControlDataUpdated reads from it; it does not replay,
    /// so subscribers see only pushes made after they subscribe.
    /// </summary>
    private readonly ISubject<(string Key, ExtCtrlControlData Value)> controlDataUpdated =
        new Subject<(string, ExtCtrlControlData)>();
    private bool disposed;

    public PluginExtCtrlAdapter(
        string backendName,
        IPluginControlValueBackend backend,
        PluginHost host,
        PluginControlValueRegistry registry)
    {
        this.backendName = backendName;
        this.backend = backend;
        this.host = host;
        this.registry = registry;
    }

    /// <summary>
    /// AsObservable hides the subject so consumers cannot inject values with OnNext.
    /// </summary>
    public IObservable<(string ControlId, ExtCtrlControlData Data)> ControlDataUpdated => controlDataUpdated.AsObservable();

    /// <summary>
    /// If the backend throws, "0" and "1" are returned as the false and true values.
    /// </summary>
    public string FalseValue => SafeRead(() => backend.FalseValue, "0");
    public string TrueValue => SafeRead(() => backend.TrueValue, "1");

    public ExtCtrlControlData? GetControlData(string controlId)
    {
        try
        {
            PluginControlData? data = backend.GetControlData(controlId);
            // A null from the backend passes through unconverted, meaning no data for that
            // control.
            return data == null ? null : ToExtCtrlControlData(data);
        }
        catch (Exception exception)
        {
            // After the fault is recorded, the caller gets null, just as it would for an unknown
            // control.
            host.RegisterBackendFault(exception, $"GetControlData({controlId})");
            return null;
        }
    }

    public void SetValue(string controlId, string value) =>
        host.EnqueueCallback($"CV backend SetRawValue({controlId})", token => backend.SetRawValueAsync(controlId, value, token));

    public void SetLevel(string controlId, double level) =>
        host.EnqueueCallback($"CV backend SetLevel({controlId})", token => backend.SetLevelAsync(controlId, level, token));

    public void RegisterAdditionalControlIds(IEnumerable<string> controlIds)
    {
        // Copy the IDs now so the queued callback, which runs later, is unaffected by later
        // changes to the caller's sequence.
        List<string> ids = controlIds.ToList();
        host.EnqueueCallback(
            "CV backend RegisterControlIds",
            token => backend.RegisterControlIdsAsync(ids, token));
    }

    /// <summary>Pushes asynchronous source updates to the subscribers of <see cref="ControlDataUpdated"/>.</summary>
    public void PushControlData(string controlId, PluginControlData data)
    {
        ArgumentNullException.ThrowIfNull(data);
        controlDataUpdated.OnNext((controlId, ToExtCtrlControlData(data)));
    }

    public void Dispose()
    {
        // Makes Dispose idempotent, so Unregister runs only once.
        if (disposed)
        {
            return;
        }

        disposed = true;
        registry.Unregister(backendName, this);
    }

    /// <summary>
    /// StringValue falls back to Value formatted with the invariant culture, giving "1.5" rather
    /// than "1,5" under a comma-decimal culture. LastUpdated is the conversion time, not the
    /// source's.
    /// </summary>
    private static ExtCtrlControlData ToExtCtrlControlData(PluginControlData data) => new()
    {
        StringValue = data.StringValue ?? data.Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
        Value = data.Value,
        Position = data.Position,
        LastUpdated = DateTime.UtcNow
    };

    private string SafeRead(Func<string> reader, string fallback)
    {
        try
        {
            return reader();
        }
        catch (Exception exception)
        {
            // Both properties share this one fault label.
            host.RegisterBackendFault(exception, "True/FalseValue");
            return fallback;
        }
    }
}

using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalneTec.RalriTia.Interfaces;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// The Control Value backends by name: the built-in INTERNAL one and those plugins register. Names
/// compare without case. A backend leaving is announced, so cached handles to it can be dropped.
/// </summary>
public class PluginControlValueRegistry
{
    private readonly Dictionary<string, IExtCtrlManager> backends = new(StringComparer.OrdinalIgnoreCase);
    private readonly object lockObject = new();
    private readonly Subject<string> backendRegistered = new();
    private readonly Subject<string> backendUnregistered = new();

    public IObservable<string> BackendRegistered => backendRegistered.AsObservable();

    public IObservable<string> BackendUnregistered => backendUnregistered.AsObservable();

    /// <summary>Adds or replaces the backend under the name.</summary>
    public void Register(string name, IExtCtrlManager backend)
    {
        lock (lockObject)
            backends[name] = backend;
        backendRegistered.OnNext(name.ToUpperInvariant());
    }

    /// <summary>Removes the name only while it still maps to this backend, so a newer registration stays.</summary>
    public void Unregister(string name, IExtCtrlManager backend)
    {
        lock (lockObject)
        {
            if (!backends.TryGetValue(name, out var current) || !ReferenceEquals(current, backend))
                return;
            backends.Remove(name);
        }
        backendUnregistered.OnNext(name.ToUpperInvariant());
    }

    public IExtCtrlManager? Get(string name)
    {
        lock (lockObject)
            return backends.GetValueOrDefault(name);
    }

    public IReadOnlyList<string> GetNames()
    {
        lock (lockObject)
            return backends.Keys.OrderBy(x => x, StringComparer.OrdinalIgnoreCase).ToList();
    }
}

using System.Collections.Concurrent;
using Microsoft.AspNetCore.SignalR;

namespace JalneTec.RalriTia.Services.LinkedUnits;

/// <summary>
/// A Satellite Unit with a live SignalR connection to this Main Unit's <see cref="LinkedUnitHub"/>.
/// <see cref="InstanceId"/> is null for a unit that never delivered one.
/// </summary>
public sealed record LinkedUnitConnection(int ApiId, string ConnectionId, string? InstanceId, string? AppVersion, DateTime ConnectedAt);

/// <summary>
/// Record of a Satellite Unit's last registration — LastRegistered, AppVersion,
/// DataModelHash, pending, address. Unlike <see cref="LinkedUnitConnection"/>
/// this isn't removed when the SignalR link drops.
/// </summary>
public sealed record LinkedUnitInfo(int ApiId, string Address, string AppVersion, string DataModelHash, DateTime LastRegistered, bool Pending);

/// <summary>
/// Tracks Satellite Units and their link state. A SignalR connection and the
/// registration <see cref="info"/> are both keyed by the unit's API id.
/// Thread-safe; a forced disconnect goes through <see cref="RemoveByApiId"/>.
/// </summary>
public sealed class LinkedUnitRegistry
{
    /// <summary>
    /// One live connection per API id; a second connection with the same key replaces the first.
    /// </summary>
    private readonly ConcurrentDictionary<int, LinkedUnitConnection> connections = new();

    /// <summary>
    /// Registration records are kept separately and outlive the link; only Forget removes them.
    /// </summary>
    private readonly ConcurrentDictionary<int, LinkedUnitInfo> info = new();

    /// <summary>
    /// Returns a copied list, so callers can enumerate it while connections change.
    /// </summary>
    public IReadOnlyCollection<LinkedUnitConnection> Connections => this.connections.Values.ToList();

    /// <summary>The connected unit with this API key.</summary>
    public LinkedUnitConnection? Get(int apiId) => this.connections.TryGetValue(apiId, out LinkedUnitConnection? connection) ? connection : null;

    public int Count => this.connections.Count;

    public bool IsConnected(int apiId) => this.connections.ContainsKey(apiId);

    /// <summary>Records a connection keyed by API id; returns any connection it replaced (a reconnect).</summary>
    public LinkedUnitConnection? Add(LinkedUnitConnection connection)
    {
        LinkedUnitConnection? previous = null;
        // The update delegate can run more than once under contention; previous holds the value
        // from the run that was finally stored.
        this.connections.AddOrUpdate(connection.ApiId, connection, (_, existing) =>
        {
            previous = existing;
            return connection;
        });
        return previous;
    }

    /// <summary>Removes the connection with this API key only if it still maps to the given hub connection.</summary>
    public bool Remove(int apiId, string connectionId) => this.connections.TryGetValue(apiId, out LinkedUnitConnection? current)
        && current.ConnectionId == connectionId && this.connections.TryRemove(new KeyValuePair<int, LinkedUnitConnection>(apiId, current));

    /// <summary>Forced removal: drops the connection by API key.</summary>
    public LinkedUnitConnection? RemoveByApiId(int apiId) => this.connections.TryRemove(apiId, out LinkedUnitConnection? removed) ? removed : null;

    /// <summary>Records (or updates) a unit's last registration — LastRegistered/AppVersion/DataModelHash/pending/address.</summary>
    public void RecordRegistration(LinkedUnitInfo registration) => this.info[registration.ApiId] = registration;

    public LinkedUnitInfo? GetInfo(int apiId) => this.info.TryGetValue(apiId, out LinkedUnitInfo? registration) ? registration : null;

    /// <summary>Drops the connection and the registration record.</summary>
    public void Forget(int apiId)
    {
        this.connections.TryRemove(apiId, out _);
        this.info.TryRemove(apiId, out _);
    }
}

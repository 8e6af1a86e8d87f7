using System.Reactive;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Interface for message server operations including state updates and preset management.
/// </summary>
public interface IMessageServer
{
    /// <summary>
    /// Observable stream of server state updates with timestamp and current state.
    /// </summary>
    IObservable<(string InstanceId, CurrentServerState State)> ServerStateUpdated { get; }

    /// <summary>
    /// Forces a backup of settings to the cloud.
    /// </summary>
    Task BackupSettingsToCloud();

    /// <summary>
    /// Forces a cloud backup and updates EventLog status (IN_PROGESS, COMPLETED, or ERROR).
    /// Used by RequestCloudBackup command handler.
    /// </summary>
    Task TriggerCloudBackup();

    /// <summary>
    /// Forces a config snapshot upload to AppCloud.
    /// Used by UpdateConfigSnapshot command handler.
    /// </summary>
    Task TriggerConfigSnapshot();

    /// <summary>
    /// Turns a stored timeline into a playable engine timeline; the global:: prefix keeps the
    /// engine type apart from the Timeline parameter type of the same name.
    /// </summary>
    Task<global::JalneTec.WelvaLio.Timeline> BuildTimelineInstance(Timeline input, TimelinePlayOptions? options = null);
}

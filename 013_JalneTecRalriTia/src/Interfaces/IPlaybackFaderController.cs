using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.SignalR;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Controls a mapped playback fader by driving its continuous action target.
/// </summary>
public interface IPlaybackFaderController
{
    /// <summary>
    /// Name the fader status is published under over SignalR; clients must subscribe with this
    /// exact string.
    /// </summary>
    public const string StatusSignalRName = "PlaybackFaderStatus";
    /// <summary>
    /// Applies a fader level to the selected target. Retriggering the same
    /// target replaces the previous action. A fader value of 0 stops an exact
    /// scalar level action and returns its target to its fallback value.
    /// </summary>
    void Apply(ContinuousActionTarget target, string code, double level, string origin, int loop = 1);

    /// <summary>
    /// Reads the current level for an exact scalar target, or null when no
    /// matching scalar action is running.
    /// </summary>
    double? Read(ContinuousActionTarget target, string code);

    /// <summary>
    /// True while an action for this target and code is active, including non-scalar ones that Read
    /// reports as null.
    /// </summary>
    bool IsRunning(ContinuousActionTarget target, string code);
    
    /// <summary>
    /// Fires when the running set changes; read CurrentStatus for the details.
    /// </summary>
    IObservable<bool> StatusChanged { get; }
    
    PlaybackFaderStatus CurrentStatus { get; }

    /// <summary>
    /// Lists the targets a fader can be mapped to.
    /// </summary>
    Task<IReadOnlyList<PlaybackFaderTarget>> GetTargetsAsync();
}

using System.Reactive;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Mic-driven music-mode trigger manager. Subscribes to a single unified music-state feed,
/// derives non-zone music changes, and drives ctrl-0..5 beat part 11 trigger fires.
/// Owns manager-level toggle state, quiet gating, and ambient preset control from
/// zero-show shortcuts. Zone activation and the displayed preset are sent to
/// the show panel through SetMusic().
/// </summary>
public interface IMusicModeManager
{
    /// <summary>True when the toggle is on. Subscribes to MetronomeManager.Beats when true, unsubscribes when false.</summary>
    bool IsOn { get; }

    /// <summary>Five-character code identifying the loaded/running show; empty string when none loaded.</summary>
    string ShowCode { get; }

    /// <summary>Starts the mode and binds to <paramref name="showCode"/> (or the last bound code when null/empty).</summary>
    Task TurnOnAsync(string? showCode = null);

    /// <summary>Stops the mode. Active preset persists for resume on next toggle-on.</summary>
    Task TurnOffAsync();

    /// <summary>Toggles on/off; forwards <paramref name="showCode"/> only when transitioning off→on.</summary>
    Task ToggleAsync(string? showCode = null);

    /// <summary>Binds the mode to a different show without changing on/off state.</summary>
    Task SelectAsync(string showCode);

    /// <summary>Updates style on the bound show; null values leave the current style unchanged.
    /// <paramref name="save"/> persists the new style to RallaraCloud.</summary>
    Task<MusicShow> SetStyleAsync(string showCode, double? brightness, double? excitement, double? background, bool save);

    /// <summary>Starts the music-mode blinder over the active zones' fixtures.</summary>
    Task StartBlinderAsync(string colorHex, double brightness, int fadeInMs);

    /// <summary>Stops the music-mode blinder with the given fade.</summary>
    Task StopBlinderAsync(int fadeOutMs);

    /// <summary>Starts the music-mode strobe over the given zone's fixtures.</summary>
    Task StartStrobeAsync(string zoneCode, double rateHz, StrobeShapes shape);

    /// <summary>Stops the music-mode strobe immediately.</summary>
    void StopStrobe();

    /// <summary>Returns the current status snapshot for the JsonCommand surface.</summary>
    MusicModeStatusModel GetStatus();

    /// <summary>
    /// JSON-structured pre-flight checklist for the Help &gt; Additional
    /// panel. See <c>docs/architecture/wave-music-setup-steps.md</c>.
    /// </summary>
    Task<IReadOnlyList<MusicSetupStep>> GetSetupStepsAsync();

    /// <summary>Hot stream of status changes suitable for SignalR push to WebGUI / RemoteAdmin.</summary>
    IObservable<MusicModeStatusModel> StatusChanged { get; }

    /// <summary>
    /// Snapshot of the persisted runtime state, suitable for an installer to
    /// JSON-serialise across a reinstall. See <see cref="MusicModeSavedState"/>.
    /// </summary>
    MusicModeSavedState GetSavedState();

    /// <summary>
    /// Restore persisted runtime state. Called by the post-run installer's loader
    /// after the new host has resaved config from AppCloud. Effect: music mode is
    /// toggled on with the last-selected show bound, and the last known style
    /// values + stored code presence are applied to that same show.
    /// </summary>
    Task RestoreAsync(MusicModeSavedState state);
}

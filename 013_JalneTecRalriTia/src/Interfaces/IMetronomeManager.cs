using System.Reactive;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Metronome manager interface for beat event distribution.
/// Implements the Observer pattern using System.Reactive.
/// </summary>
public interface IMetronomeManager
{
    /// <summary>
    /// Observable stream of beat events (0=Beat, 3=Bar).
    /// </summary>
    IObservable<BeatEvent> Beats { get; }

    /// <summary>
    /// Button press to set/reset the LiveTempoClick and/or ManualTempoClick BPM measurement.
    /// </summary>
    void Tap();

    /// <summary>
    /// Sets the manual BPM value, calculates the tap time in ms, and sets CurrentBPM to the same value.
    /// </summary>
    /// <param name="bpm">Beats per minute value.</param>
    void SetBpm(double bpm);

    /// <summary>
    /// Gets the current active BPM value.
    /// Value is maintained in the metronome manager.
    /// </summary>
    double CurrentBpm { get; }

    /// <summary>
    /// Manual override BPM value.
    /// Value is maintained in the metronome manager.
    /// </summary>
    double ManualBpm { get; }

    /// <summary>
    /// Start the metronome monitoring signals for a BPM value BEAT and BAR.
    /// </summary>
    void Start();

    /// <summary>
    /// Stop the metronome monitoring signals for a BPM value BEAT and BAR.
    /// </summary>
    void Stop();

    /// <summary>
    /// Current running status of the metronome.
    /// </summary>
    bool IsRunning { get; }

    /// <summary>
    /// Latency compensation in milliseconds.
    /// Advances beat trigger timing to compensate for fixture DMX output delay.
    /// Persisted to settings on change. Default: 0.
    /// </summary>
    double LatencyMs { get; set; }

    /// <summary>
    /// Current beat source this manager is reporting on. Initialised from
    /// <c>settings.BeatSource</c>; the per-source child managers mirror
    /// their live BPM into <see cref="CurrentBpm"/> based on this value.
    /// </summary>
    MetronomeSources Source { get; }

    /// <summary>
    /// Switch active beat source. Updates <see cref="CurrentBpm"/> from the
    /// new source's local BPM range, persists, and signals fixture state.
    /// </summary>
    void SetSource(MetronomeSources source);

    /// <summary>
    /// Live Follow detector diagnostic state.
    /// </summary>
    MetronomeFollowStates FollowState { get; }

} // interface IMetronomeManager

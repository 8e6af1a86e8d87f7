using System.Reactive;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Audio analysis bus. Samples the default WASAPI loopback device at 50Hz,
/// runs FFT and beat detection, and exposes two distinct hot streams plus
/// sound-level calibration. Per-consumer preset/style knobs live on their
/// respective consumers, not on this interface.
/// </summary>
public interface IMusicSignalManager
{
    /// <summary>Stream of <see cref="MusicState"/> snapshots broadcast at up to 50Hz (rate-limited publish).</summary>
    IObservable<MusicState> States { get; }

    /// <summary>Stream of discrete <see cref="MusicEvent"/> entries for off-cycle beat detections.</summary>
    IObservable<MusicEvent> Events { get; }

    /// <summary>Replay-inclusive stream of per-window beat predictions at reasonably actionable lead times.</summary>
    IObservable<AudioBeatGrid> BeatGrids { get; }

    /// <summary>Most recent snapshot — synchronous read for polling consumers (e.g. remote admin).</summary>
    MusicState Current { get; }

    /// <summary>
    /// Live activity multiplier applied to the broadcast energy and device bands.
    /// Default = 1.0 (no scaling). Reactive consumers (the adaptive colour
    /// capture channel's gain controller, wave-music consumers) infer
    /// adaptive gain per visual channel, so this primarily affects the raw
    /// signal panel and MQTT publishes. Settable on the fly; no auto-persist —
    /// the caller is responsible for writing back to LiveSettingsStore when the
    /// value should survive a restart.
    /// </summary>
    double ActivityGain { get; set; }

    /// <summary>
    /// Sound-level display floor in dBFS. Used as the zero point of the synthesised
    /// <c>intensity.level</c> signal so any value passed here matches the strip's
    /// activity LED and the trigger evaluator's <c>intensity.level</c> observable,
    /// regardless of what the band-ratio SLC produces internally. Default <c>-90</c>
    /// (matches the fresh-install <c>MusicConfig.SignalLightConversionMin</c> the
    /// music UI <c>SoundLevel</c> bar was tuned against). Persists via
    /// <c>PersistConfig</c>.
    /// </summary>
    double SilenceFloorDb { get; set; }

    /// <summary>
    /// Measures the room's background sound profile: throws away the first
    /// 20ms of samples after call (click compensation), then records dBFS,
    /// energy, and sub-bass zero-crossing frequency continuously for the
    /// requested duration. Returns the peak dBFS observed during the
    /// recording window (the new <see cref="SilenceFloorDb"/> value), or
    /// <c>null</c> if no audible frames were captured — caller typically
    /// abandons the set in that case rather than clobbering the floor
    /// setting with a bogus value. Side effects: overwrites the four
    /// silence-threshold settings below; caller is responsible for
    /// persisting.
    ///
    /// <para>
    /// Only one measurement at a time — a second caller before the first
    /// completes throws <see cref="InvalidOperationException"/>. The
    /// CancellationToken allows early abort; a cancelled measurement
    /// returns null (same as silent-room) so <see cref="SilenceFloorSet"/>
    /// is only ever flipped by a real peak reading.
    /// </para>
    /// </summary>
    Task<double?> MeasureRoomAsync(TimeSpan duration, CancellationToken cancellationToken);

    /// <summary>
    /// True once a successful <see cref="MeasureRoomAsync"/> has been
    /// performed during the current service session. Feeds the music page's
    /// Measure button styling (amber until measured, shameless otherwise).
    /// Ephemeral — resets on service restart. Setter lets the host restore
    /// this from persisted config (<c>MusicConfig.SilenceFloorSet</c>) at
    /// construction so the button state matches what's actually in settings.
    /// </summary>
    bool SilenceFloorSet { get; set; }
}

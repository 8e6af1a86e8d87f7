using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Interfaces
{
    /// <summary>
    /// Interface for fixture management operations including fade control and state transitions.
    /// </summary>
    public interface IFixtureManager
    {
        /// <summary>
        /// Read-only feed of per-fixture finalised engine frames at 20 Hz.
        /// Pull-based consumers (e.g. <see cref="WaveSoundService"/>) subscribe to
        /// <see cref="EffectLiveTap.FrameReady"/>; raw <c>byte[]</c> payloads are produced
        /// only while at least one listener is attached and are never updated otherwise.
        /// </summary>
        EffectLiveTap EffectLiveTap { get; }

        /// <summary>
        /// Rebuilds fixture data from current configuration; returns a task, so callers that read
        /// state right after should await it.
        /// </summary>
        Task UpdateFixtures();
        /// <summary>
        /// Update a fixture profile in cache/state and propagate changes to mapped fixtures.
        /// </summary>
        void UpdateFixtureProfile(FixtureProfile fixtureProfile);
        /// <summary>
        /// Remove a fixture profile from cache/state. Mapped fixtures will be refreshed.
        /// </summary>
        void RemoveFixtureProfile(int fixtureProfileId);
        /// <summary>
        /// Seeds the manager with a starting state; expected to run before the fade, effect and
        /// dimmer calls in this interface act on real fixtures.
        /// </summary>
        Task InitializeFixtures(FixtureState fixtureState);
        /// <summary>
        /// Per-fixture control row keyed by instance id, the same key used by
        /// GetAllFixtureControlData.
        /// </summary>
        FixtureControlData GetFixtureControlData(int fixtureInstanceId);
        /// <summary>
        /// Returns the current master state with every live runtime channel
        /// still owned by advanced fixture control layered on top.
        /// </summary>
        FixtureState GetFixtureState();
        /// <summary>
        /// Replaces the current state in one step; setDimmers says whether dimmer values in the
        /// given state are applied as well or left as they are.
        /// </summary>
        Task SetFixtureStateAsync(FixtureState state, bool setDimmers);

        /// <summary>
        /// Master chase dimmer. Modifies only the master <c>_dimmer</c>; preset
        /// chase dimmers and scene-tracking ring entries are independent.
        /// </summary>
        void FadeMasterDimmer(Milliseconds? duration, double destination);

        /// <summary>
        /// Set a per-preset chase dimmer scale. Affects only fixtures owned by
        /// <paramref name="presetCode"/>.
        /// </summary>
        void SetPresetDimmer(string presetCode, double scale);

        /// <summary>Clear the per-preset chase dimmer (goes back to no scale).</summary>
        void ClearPresetDimmer(string presetCode);

        /// <summary>Read the current per-preset chase dimmer for <paramref name="presetCode"/>, or 1.0 if unset.</summary>
        double GetPresetDimmer(string presetCode);

        /// <summary>
        /// Apply a destination dimmer to a single preset's mapped fixtures via the scene-tracking ring.
        /// Targets the ring entry's <c>ApplyData</c>; does not change the manager-wide master. Missing
        /// presets / empty mappings are no-ops.
        /// </summary>
        void FadePresetDimmer(string presetCode, Milliseconds? duration, double destination);

        /// <summary>
        /// Best-effort takeover snapshot for a chase that's about to drive a fixture set. Looks
        /// up the highest in-flight scene-tracking ring entry whose <c>ApplyData</c> covers
        /// <em>any</em> of the requested fixtures (set intersection over preset code + CMY
        /// channel) and returns its current intensity. Used as the bootstrap anchor when no
        /// preset code is attached and no running-effect ramp has produced a snapshot yet.
        /// Returns <c>0</c> when no overlapping scene tracker exists — such a chase IS the
        /// trackable state and is read later from the fixture canvas.
        /// </summary>
        double GetSceneDimmerForTakeover(IEnumerable<string> fixtureCodes);

        /// <summary>
        /// Zone dimmer fade hook.
        /// </summary>
        void FadeZoneDimmer(int zoneId, Milliseconds? duration, double destination);
        /// <summary>
        /// Fades the whole fixture state toward destination; a null or zero duration snaps, and
        /// passing a preset ties the fade to that preset's code.
        /// </summary>
        Task FadeToStateAsync(Milliseconds? duration, FixtureState destination, Preset? preset = null);

        /// <summary>
        /// Scene / pattern engine fade path: fade directly to either a scene state or
        /// an explicit 8-bit DMX canvas. Creates a LightState ring entry that owns
        /// the destination snapshot and returns immediately — the entry drives the render
        /// path until the fade completes (or is replaced by another scene fade /
        /// scene-affecting effect). The request passes through unchanged in preset mode.
        /// </summary>
        void FadeBackgroundDmx(Milliseconds? duration, IDictionary<int, byte[]> data, Preset? preset = null);

        // ── Effect methods ──────────────────────────────────────────────

        /// <summary>Set or replace the global effect. Pass null to stop the global effect.</summary>
        void SetGlobalEffect(EffectGenerator.GeneratorType? effect);

        /// <summary>
        /// Set the global effect using a pre-built effect instance.
        /// Used by run-preset effect actions that need fine-grained whole-show control
        /// with all parameter values carried over from the Effect BO.
        /// </summary>
        void SetGlobalEffect(EffectGenerator effectInstance, int effectId, string? presetCode = null, bool preserveControlledBy = false);

        /// <summary>
        /// Start an advanced pre-built effect instance on an explicit fixture selection
        /// without changing the selected fixtures' shared controlled-by owner.
        /// </summary>
        void SetFixtureEffect(
            IEnumerable<string> fixtureCodes,
            EffectGenerator effectInstance,
            int effectId,
            string? presetCode = null,
            bool preserveControlledBy = false);

        /// <summary>Find a running effect generator by its effect ID.</summary>
        EffectGenerator? GetRunningEffectGenerator(int effectId);

        /// <summary>Set or replace the zone effect. Pass null to stop the specified zone effect.</summary>
        void SetZoneEffect(int zoneId, EffectGenerator.GeneratorType? effect);

        /// <summary>
        /// Set a zone effect using a pre-built effect instance.
        /// Used by run-preset effect actions that need fine-grained zone control
        /// with all parameter values carried over from the Effect BO.
        /// </summary>
        void SetZoneEffect(int zoneId, EffectGenerator effectInstance, int effectId, string? presetCode = null, bool preserveControlledBy = false);

        /// <summary>
        /// Fade up the dimmer for the effect associated with a preset.
        /// </summary>
        void FadeEffectDimmerIn(Milliseconds? duration, string presetCode);

        /// <summary>
        /// Fade out the dimmer for the effect associated with a preset.
        /// </summary>
        void FadeEffectDimmerOut(Milliseconds? duration, string presetCode, Action? postAction);

        /// <summary>
        /// Stop all effects associated with a preset code (for preset stop behaviour).
        /// </summary>
        void StopPresetEffects(string presetCode);

        /// <summary>
        /// Update the generator and parameters of an existing running effect.
        /// If the generator type changes, the effect is seamlessly swapped (stop old + start new)
        /// preserving phase continuity so there is no visible jump.
        /// If parameters change within the same generator type, the existing generator is updated in place.
        /// No-op if the new generator equals the current one (same type + same parameters).
        /// </summary>
        void UpdateEffectById(int effectId, EffectGenerator newGenerator);

        /// <summary>
        /// Pre-populate the palette cache with the given palette definitions. After this call
        /// <see cref="GetColorPalette"/> and <see cref="CreateEffectGenerator(Effect)"/>
        /// resolve from the cache.
        /// </summary>
        void SetColorPalettes(IEnumerable<ColorPalette> palettes);

        /// <summary>
        /// Resolve a palette template by its code (e.g. "STADIUM"). Returns null
        /// when the code is neither a built-in nor a known synthetic ("__solid:N").
        /// </summary>
        ColorPalette? GetColorPalette(string code);

        /// <summary>Create an effect generator from an Effect BO record by resolving the preset code (BO-level).</summary>
        EffectGenerator CreateEffectGenerator(Effect effect);

        /// <summary>Create an effect generator from core parameters.</summary>
        EffectGenerator CreateEffectGenerator(EffectGenerator.GeneratorType generator, Dictionary<string, double> parameters, List<string> colors, string paletteCode);

        /// <summary>
        /// Live color update path. Resolves <paramref name="preset"/>'s colour
        /// summary (role-aware slice picker + non-primary shift) and applies the
        /// resolved per-player colours to one or more active outputs.
        ///
        /// Outputs:
        /// <list type="bullet">
        ///   <item><description>Effect outputs (Solid / ColorSwitch) owned by the preset — <c>SetColors</c>; picked up at next cycle boundary.</description></item>
        ///   <item><description>Scene-tracking ring entry's <c>LightState</c> — <c>SetColors</c>; drives the future fade's resolution.</description></item>
        ///   <item><description><c>_lightState</c> + canvas only when there is no active scene-tracker. <c>_lightState</c> is the fade-completion fallback. Preserves the "direct colour stays visible outside the fade window" contract.</description></item>
        /// </list>
        ///
        /// The step is taken from the assigned group's primary effect's
        /// <c>_stepIndexLocked</c> when available.
        /// </summary>
        Task RefreshPresetColorsAsync(Preset preset, Milliseconds? duration = null);

        // ── Dimmer methods ───────────────────────────────────────────────

        /// <summary>Set the global effect dimmer (0.0–1.0).</summary>
        void SetGlobalEffectDimmer(double value);

        /// <summary>Set the zone effect dimmer for a specific zone (0.0–1.0).</summary>
        void SetZoneEffectDimmer(int zoneId, double value);

        /// <summary>Set the effect dimmer for a specific fixture (0.0–1.0).</summary>
        void SetFixtureEffectDimmer(int fixtureInstanceId, double value);

        /// <summary>
        /// Set the per-channel intensity-trim vector for one primary
        /// intensity-mode fixture. Each element is a 0..1 scale on one
        /// DMX byte (R..W for colour fixtures, P..W for single-colour,
        /// Dimmer for dumb, etc.). The trim is layered on top of the
        /// master ring entry's contribution at the final
        /// <c>_dmxUniverses</c> write in <c>ProcessAdvancedOverlays</c>:
        /// <c>newByte = master.ApplyData[offset] * trims[k]</c>.
        /// Pass <c>null</c> to clear the vector. Publishes
        /// <see cref="FixtureControlData.IntensityTrims"/> via
        /// <see cref="SignalFixtureControlChanged"/>.
        /// <para>Ignored if the master layer owner is currently
        /// <see cref="ControlledBys.Blend"/> — Blend math already encodes
        /// per-channel intensity and a trim on top would double-scale.</para>
        /// </summary>
        void SetIntensityTrims(int fixtureInstanceId, IReadOnlyList<double>? trims);

        /// <summary>
        /// Set a per-fixture intensity-trim vector that wins over the
        /// strict-ring per-channel max by clearing the dimmer-owner
        /// "already wrote" bypass marker on the fixture. Used by
        /// <c>StepEffectGenerator</c> on the Master scene when a step's
        /// <c>EffectStepSceneTint</c> has a per-fixture tint stored for
        /// that step — without this overlay the strict-ring pointwise-max
        /// committed in an earlier step (e.g. P1B baseline at intensity
        /// 1) ties or beats the step's reduced tint on every channel,
        /// freezing the tint at its initial snap. The overlay carries the
        /// TTL so the bypass naturally releases when the wave advances —
        /// the next step's overlay (or the fixture omitted from the
        /// next wave's commit) takes over.
        /// </summary>
        void SetIntensityTrimOverlay(int fixtureInstanceId, IReadOnlyList<double>? trims, TimeSpan ttl);

        /// <summary>Clear a per-fixture intensity-trim overlay; no-op when none recorded.</summary>
        void ClearIntensityTrimOverlay(int fixtureInstanceId);

        /// <summary>
        /// Mode-aware fixture modifier update. Interprets the incoming
        /// modifier's non-null fields based on the fixture's mode:
        /// <list type="bullet">
        /// <item><see cref="FixtureMode.Intensity"/> — reads Percentage +
        /// RGBWPointPercentages; Percentage applied as DMX master dimmer +
        /// mixer percentage, colours as percentages; other fields ignored.</item>
        /// <item><see cref="FixtureMode.HSI"/> — reads Percentage + HSI;
        /// Percentage applied same way; HSI converted to mixer percentages.</item>
        /// <item><see cref="FixtureMode.HSV"/> — reads Percentage + HSI;
        /// Percentage applied same way; HSI converted via SetMixToHSV.</item>
        /// <item><see cref="FixtureMode.Raw"/> — reads a single advanced raw
        /// strip; both the strip and Intensity clear the rest. When a
        /// preset owns the layer, escalates the preset to advanced mode.</item>
        /// <item><see cref="FixtureMode.Advanced"/> (default for primary
        /// fixtures) — reads Percentage as the strongest explicit peer.
        /// <list type="bullet">
        /// <item>Fresh / empty / empty-preset master owner + non-null
        /// Percentage: writes Percentage as the master DMX/mixer
        /// runtime floor (strongest peer) so Preset + Manual advanced
        /// peers tie-max against it; when an owner already holds
        /// Brightness, writes a PercentageScale multiplier instead.
        /// ColorModifier and every other advanced peer untouched.</item>
        /// <item>Manual master owner: additive per-field merge. A
        /// non-null Percentage is the ranked dimmer floor that later
        /// strongest-wins tie-max compares against overlapping preset
        /// layers; absent master container persists across releases
        /// while Percentage remains.</item>
        /// <item>Preset owner: additive per-field merge on the dedicated
        /// preset-owned modifier ring.</item>
        /// </list>
        /// </item>
        /// </list>
        /// Percentage semantics: presence of a non-null field on the incoming
        /// modifier triggers the ownership flip (<c>ControlledBy = Manual</c>
        /// for the <see cref="ControlledBys.DimmerValue"/> slot) on top of
        /// the mode-dependent handling described above. Calling
        /// <see cref="UpdateFixtureModifier"/> with <c>fixtureModifier.IsEmpty()</c>
        /// is how <c>ReleaseFixtureControl</c> clears an advanced override.
        /// </summary>
        void UpdateFixtureModifier(int? fixtureInstanceId, FixtureModifier fixtureModifier, string source, bool preserveMode = false);

        /// <summary>
        /// Animates a mode-aware fixture modifier. Advanced-style targets use
        /// AdvancedModifier; Raw fixtures use the scalar raw fade envelope.
        /// </summary>
        void FadeFixtureModifier(int fixtureInstanceId, Milliseconds? duration, FixtureModifier target, string source, bool preserveMode = false);

        /// <summary>
        /// Releases advanced fixture control for a single fixture.
        /// </summary>
        void ReleaseFixtureControl(int fixtureInstanceId);

        /// <summary>
        /// Releases advanced fixture control for multiple fixtures.
        /// </summary>
        void ReleaseFixtureControl(IEnumerable<int> fixtureInstanceIds);

        /// <summary>
        /// Releases advanced fixture control for all fixtures (used by FX_ do range on ModifierRelease).
        /// </summary>
        void ReleaseAllFixtureControl();

        /// <summary>
        /// Returns all unique functions (ColorRGB, ColorW, Strobe, Fan, 'n') that
        /// the fixture set currently provides an override for. Functions are kept
        /// track independently of the fixture's currently-active ControlledBy
        /// mode, so a fixture retains its function set when it transitions from
        /// strobe <-> colour: the chaser-track cleanup sweep then acts only on
        /// functions the fixture did not otherwise touch.
        /// </summary>
        HashSet<string> GetAllFixtureFunctions(bool includeDisabled = false);

        /// <summary>
        /// Returns the function set recorded for a specific fixture, or an empty
        /// set if not tracked. Type-agnostic: reflects whatever functions have
        /// been written for this fixture regardless of its current ControlledBy
        /// mode.
        /// </summary>
        HashSet<string> GetFixtureFunctions(int fixtureInstanceId);

        /// <summary>
        /// Returns true if the specified preset is currently active.
        /// </summary>
        bool IsPresetActive(string presetCode);

        /// <summary>
        /// Returns true when a preset's active surface is still effect-controlled.
        /// This covers sequenced presets whose single surface changes between
        /// effect steps and static/effect presets stopping through the legacy
        /// compatibility path.
        /// </summary>
        bool IsPresetControllingEffect(string presetCode);

        /// <summary>Returns true if an effect with the specified ID is currently running.</summary>
        bool IsEffectActive(int effectId);

        /// <summary>Returns the effect IDs currently registered in the lightstate tracking dictionary.</summary>
        IReadOnlyCollection<int> GetActiveEffectIds();

        /// <summary>
        /// Fade out and stop the preset and remove it from the active list.
        /// </summary>
        void StopPreset(string presetCode, Milliseconds? fadeDuration = null);

        /// <summary>
        /// Gets the WaitHandle that gets signalled when FixtureControlData changes.
        /// Used to break out of loops waiting for control changes.
        /// </summary>
        WaitHandle FixtureControlChangedHandle { get; }

        /// <summary>
        /// Signals that fixture control data has changed, waking up any waiters.
        /// </summary>
        void SignalFixtureControlChanged();

        /// <summary>
        /// Returns all fixture-level control data paired with the instance IDs those rows are keyed by.
        /// </summary>
        IList<(int fixtureInstanceId, FixtureControlData data)> GetAllFixtureControlData();

        /// <summary>
        /// Returns all fixture-level control data paired with both the enriched fixture instance and its
        /// control row. Used by the fixture-status snapshot so consumers don't have to re-walk
        /// <c>FixtureState</c> to recover which instance a given control row corresponds to.
        /// </summary>
        IList<(FixtureInstance Instance, FixtureControlData Data)> GetAllFixtureControlDataWithInstances();

        /// <summary>Resolve preset entries to a destination fixture state via the shared ref-walk.</summary>
        Task<FixtureState?> ResolveEntriesAsync(List<PresetEntry>? entries);

        /// <summary>
        /// Apply a preset's ambient categories (Fixtures + Dimmer fields) on top
        /// of the current state. Routes Fixtures through the scene-tracking
        /// pipeline using the preset's code so progress + playback state are
        /// attributable per ambient preset. Dimmer routes through
        /// <see cref="FadeMasterDimmer"/> — subject to the manager-wide
        /// strongest-wins composition with non-ambient masters. Empty categories
        /// are skipped; calling with no usable content is a silent no-op.
        /// </summary>
        /// <param name="duration">Fade duration. Zero/null = snap.</param>
        /// <param name="destination">Pre-resolved fixture state from
        /// <see cref="ResolveEntriesAsync"/>. Pass an empty <see cref="FixtureState"/>
        /// when the preset only contains a dimmer.</param>
        /// <param name="preset">The preset driving the ambient apply. Required so
        /// the scene tracker (complete-time block, expiring writer attribution)
        /// can stamp <c>PresetCode</c> / <c>PresetSetCode</c> on progress events.</param>
        Task ApplyAmbientAsync(Milliseconds? duration, FixtureState destination, Preset preset);

        /// <summary>
        /// Fade the ambient scene layer back to zero (no contributions) over
        /// <paramref name="duration"/>. Used when the last ambient preset stops
        /// or when the show changes and ambient lighting no longer belongs.
        /// </summary>
        void ClearAmbientState(Milliseconds? duration, string? presetCode = null);

        /// <summary>
        /// Returns the presets whose rows currently have an active ambient
        /// contribution. Order is registration order; repeated starts replace
        /// the row but keep its original position.
        /// </summary>
        IReadOnlyList<string> GetActiveAmbientPresetCodes();

        /// <summary>Routes the per-zone music output to its owning ring entry. Called by MusicSignalManager per cycle.</summary>
        void ApplyMusicOutput(MusicZoneOutput output, Milliseconds fade);

        /// <summary>Strongest-wins clears one music zone's ring entry. Called by the engine on stop.</summary>
        void ReleaseMusicZone(int zoneId, Milliseconds fade);

        /// <summary>Strongest-wins clear across all music zone layers. Called by the engine when music mode fully stops.</summary>
        void ReleaseAllMusic(Milliseconds fade);

        /// <summary>Union of fixtures registered with the LightState music layer.</summary>
        IReadOnlyCollection<int> GetMusicFixtureIds();

        /// <summary>
        /// Activate the Blinder effect over <paramref name="fixtureIds"/>.
        /// Routes through the registered <see cref="Music.Effects.BlinderEffect"/>
        /// → engine → compositor pipeline; replaces any prior blinder.
        /// </summary>
        void StartBlinder(IReadOnlyCollection<int> fixtureIds, ColorModifier color, double brightness, Milliseconds fadeIn);

        /// <summary>Tear down the running blinder, fading majors out over <paramref name="fadeOut"/>.</summary>
        void StopBlinder(Milliseconds fadeOut);

        /// <summary>True when a blinder activation is currently running.</summary>
        bool IsBlinderActive { get; }

        /// <summary>
        /// Activate the Strobe effect over <paramref name="fixtureIds"/>. Routed
        /// through the persistent chaser-track pipeline so it composes under
        /// overlapping presets without disruption. Replaces any prior strobe.
        /// </summary>
        void StartStrobe(IReadOnlyCollection<int> fixtureIds, double rateHz, StrobeShapes shape);

        /// <summary>Tear down the running strobe immediately.</summary>
        void StopStrobe();

        /// <summary>True when a strobe activation is currently running.</summary>
        bool IsStrobeActive { get; }

        /// <summary>
        /// Codes of every preset currently playing under the Temp scene (the
        /// playback-effects engine wave / one-shot apply codes). See
        /// <c>docs/projects/temp-scene.md</c>.
        /// </summary>
        IReadOnlyList<string> GetActiveTempPresetCodes();

        /// <summary>
        /// Fires <paramref name="effectId"/> once if it's running, at the given
        /// <paramref name="strength"/> (0..1) — a pushed-in one-shot generator is
        /// stopped when it completes or the effect stops. Used by Temp one-shot
        /// masters. Falls back to firing every running effect when
        /// <paramref name="effectId"/> is null (Start blinder / colour preset /
        /// whole-look step).
        /// </summary>
        void FireEffectStep(int? effectId, double strength);

        /// <summary>True while some fixture's channels are owned by advanced fixture
        /// control — a sticky <c>* Strobe on</c> hold or BLINDER latch that
        /// StopPreset does not tear down. Played wave/apply presets keep their own
        /// fixtures out of this control set, which is how they coexist with a held
        /// strobe.</summary>
        bool HasActiveFixtureControl();
    } // interface IFixtureManager
} // namespace JalneTec.RalriTia.Interfaces

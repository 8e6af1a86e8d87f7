using System;
using System.Collections.Generic;
using System.Linq;
using JalneTec.RalriTia.BusinessObject.Effects;
using JalneTec.RalriTia.Common;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.BusinessObject;

public abstract class EffectGenerator
{
	public enum EffectAffects
	{
		None,
		IntensityOnly
	}

	public enum GeneratorType
	{
		RampUpDown,
		Rainbow,
		Sinus,
		Lightning,
		Crackling,
		Flickering,
		Strobe,
		Breathing,
		Fire,
		TVSimulation,
		Welding,
		Pulse,
		Chaser,
		SoundReactive,
		Spectrum,
		Twinkle,
		OnsetFlash,
		Wash
	}

	public double Dimmer { get; set; } = 1.0;

	private double styleSpeedFactor = 1.0;
	private double speedScale = 1.0;
	private double amountScale = 1.0;

	// Frames since the last audio trigger (int.MaxValue until the first one);
	// used to enforce the minimum interval between triggers.
	private int framesSinceAudioTrigger = int.MaxValue;

	/// <summary>Minimum number of stops in a named color palette, below which the palette is ignored.</summary>
	public const int MinimumPaletteStops = 2;

	/// <summary>Effects parameter group that music inputs are listed under in the editor.</summary>
	public const string MusicParameterGroup = "Music";

	/// <summary>Length of one effect output frame in milliseconds.</summary>
	protected const double OutputFrameMs = 25.0;

	/// <summary>Speed/amount scale at zero activity; together with <see cref="EnergyScaleAtPeak"/> this gives an average scale of 1.0.</summary>
	public const double EnergyScaleAtQuiet = 0.5;

	/// <summary>Speed/amount scale at full activity; together with <see cref="EnergyScaleAtQuiet"/> this gives an average scale of 1.0.</summary>
	public const double EnergyScaleAtPeak = 1.5;

	/// <summary>
	/// Applies the effect. Reads source (lighting look) and writes (dimmer)
	/// to the modifier.
	/// </summary>
	public abstract void ApplyToModifier(FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer);

	protected double patternPosition;
	private double patternSpeed;
	private readonly int parts;
	protected int currentPart;
	protected double partPosition;
	protected double pingPongPosition;
	private double energyToSpeed;
	private double energyToAmount;
	private double background;

	// Base values before the style is applied.
	private double baseEnergyToSpeed;
	private double baseEnergyToAmount;
	private double baseBackground;
	private double styleExcitement;
	private double styleBackground;
	private bool kickOnsetsOnly;
	private double minTriggerIntervalMs;
	private double activity;

	public EffectGenerator(double patternSpeed, int parts = 1)
	{
		// parts scales the pattern position in CalcPosition and must be at least 1.
		if (parts < 1)
			throw new ArgumentOutOfRangeException(nameof(parts));

		this.patternSpeed = patternSpeed;
		this.parts = parts;

		// This fills in partPosition, currentPart and pingPongPosition for position 0, so they are
		// valid before the first AdvanceToNextFrame.
		CalcPosition();
	}

	public static T Clamp<T>(T value, T min, T max) where T : IComparable<T>
	{
		if (value.CompareTo(min) < 0) return min;
		if (value.CompareTo(max) > 0) return max;
		return value;
	}

	/// <summary>Scale of speed or excitement at the given music activity, between <see cref="EnergyScaleAtQuiet"/> and <see cref="EnergyScaleAtPeak"/>.</summary>
	public static double EnergyScale(double energyAmount, double activity)
	{
		var act = Clamp(activity, 0, 1);
		var amount = Clamp(energyAmount, 0, 1);
		// Worked example: with energyAmount 1 the scale runs from 0.5 at activity 0 to 1.5 at
		// activity 1, and is 1.0 at activity 0.5. With energyAmount 0 the scale is always 1, so
		// activity has no effect. Intermediate amounts blend linearly toward 1, e.g. amount 0.5 at
		// activity 0 gives 0.75.
		return 1 + amount * (EnergyScaleAtQuiet + act * (EnergyScaleAtPeak - EnergyScaleAtQuiet) - 1);
	}

	/// <summary>Minimum time between audio triggers, in milliseconds, scaled by music activity.</summary>
	public static double ScaledTriggerIntervalMs(double minTriggerIntervalMs, double activity)
	{
		// The factor runs from 1.5 at activity 0 down to 0.5 at activity 1. Example: a 400 ms
		// minimum becomes 600 ms in quiet music and 200 ms at full activity. Negative minimums
		// count as 0, which disables the gate.
		return Math.Max(minTriggerIntervalMs, 0) * (EnergyScaleAtPeak - Clamp(activity, 0, 1));
	}

	/// <summary>
	/// Configures how music activity influences this effect.
	/// </summary>
	/// <param name="kickOnsetsOnly">Restrict audio triggers to onsets on the low band only (for example bass drum).</param>
	/// <param name="minTriggerIntervalMs">Minimum milliseconds between audio triggers, scaled by music activity.</param>
	public void ConfigureMusic(double energyToSpeed, double energyToAmount, double background, bool kickOnsetsOnly = false, double minTriggerIntervalMs = 0)
	{
		baseEnergyToSpeed = Clamp(energyToSpeed, 0, 1);
		baseEnergyToAmount = Clamp(energyToAmount, 0, 1);
		baseBackground = Clamp(background, 0, 1);
		this.kickOnsetsOnly = kickOnsetsOnly;
		this.minTriggerIntervalMs = Math.Max(minTriggerIntervalMs, 0);
		// ApplyStyle must run after the base values are stored, because the effective amounts and
		// background come from the base values combined with the current style.
		ApplyStyle();
	}

	/// <summary>
	/// Music style (excitement and background). Maps the base amounts set by
	/// <see cref="ConfigureMusic"/> onto the ranges of the style.
	/// </summary>
	/// <param name="excitement">Excitement of the style.</param>
	/// <param name="background">Background floor of the style.</param>
	public void SetStyle(double excitement, double background)
	{
		styleExcitement = MusicStyle.ClampExcitement(excitement);
		styleBackground = MusicStyle.ClampBackground(background);
		// The style values are stored first so that ApplyStyle maps the existing base amounts onto
		// the new style.
		ApplyStyle();
	}

	/// <summary>Speed factor derived from the style's excitement.</summary>
	public double StyleSpeedFactor => styleSpeedFactor;

	private void ApplyStyle()
	{
		// The effective energy amounts and background are derived from the base values every time,
		// so calling SetStyle or ConfigureMusic repeatedly does not compound the scaling.
		energyToSpeed = MusicStyle.ScaleEnergyAmount(baseEnergyToSpeed, styleExcitement);
		energyToAmount = MusicStyle.ScaleEnergyAmount(baseEnergyToAmount, styleExcitement);
		background = MusicStyle.FloorBackground(baseBackground, styleBackground);
		styleSpeedFactor = MusicStyle.ExcitementFactor(styleExcitement);
		// The style's excitement factor multiplies only the speed scale; the amount scale depends
		// on activity alone.
		speedScale = EnergyScale(energyToSpeed, activity) * styleSpeedFactor;
		amountScale = EnergyScale(energyToAmount, activity);
	}

	/// <summary>
	/// Sets the current music activity (clamped to 0..1), used to scale speed and
	/// amount by the configured energy modulation amounts. The scales are
	/// recomputed on the next frame advance or style change.
	/// </summary>
	public void SetMusicActivity(double activity)
	{
		this.activity = Clamp(activity, 0, 1);
	}

	/// <summary>Music activity as last set by SetMusicActivity.</summary>
	public double MusicActivity => activity;

	/// <summary>Speed multiplier from music activity and the style's excitement.</summary>
	public double SpeedScale { get { return speedScale; } }

	/// <summary>Amount multiplier from music activity.</summary>
	public double AmountScale { get { return amountScale; } }

	/// <summary>Background blend amount (0..1), as configured.</summary>
	public double Background { get { return background; } }

	/// <summary>True when any music input (energy modulation, trigger interval or music signals) is configured.</summary>
	public bool UsesMusicActivity
	{
		// A minimum trigger interval alone marks the effect as using music, even when no energy
		// modulation is set.
		get { return energyToSpeed > 0 || energyToAmount > 0 || minTriggerIntervalMs > 0 || UsesMusicSignals; }
	}

	/// <summary>Combines effect amount and dimmer into an intensity factor.</summary>
	protected static double Depth(double dimmer, double amount)
	{
		// Example: dimmer 0.8 with amount 1.5 gives 1.0 after clamping. Negative products clamp to
		// 0.
		return Math.Clamp(dimmer * amount, 0, 1);
	}

	/// <summary>
	/// Applies the effect scaled by the amount scale and, when a background is set,
	/// blends the resulting intensity with the source intensity by the background amount.
	/// </summary>
	public void Apply(FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer)
	{
		// The amount scale from music activity is folded into the dimmer passed to the subclass,
		// so energy modulation affects every effect without the subclasses knowing about it.
		ApplyToModifier(sourceModifier, modifier, dimmer * amountScale);
		if (background > 0)
		{
			// This is a linear blend: with background 0.3, source intensity 1 and effect intensity
			// 0, the result is 0.3, which keeps a floor of the source look. Only intensity is
			// blended; other channels written by the effect are kept as they are.
			modifier.Intensity = background * sourceModifier.Intensity + (1 - background) * modifier.Intensity;
		}
	}

	/// <summary>Called when a musical beat is detected: a 1-based <paramref name="beatNumber"/> within the detected bar, and the tempo in <paramref name="bpm"/>.</summary>
	public virtual void OnBeat(int beatNumber, double bpm)
	{
	}

	/// <summary>Called when the audio source fires a trigger. <paramref name="strength"/> is a normalized 0..1 hint for how strongly to respond.</summary>
	public virtual void OnAudioTrigger(double strength)
	{
	}

	/// <summary>
	/// Delivers an audio trigger, applying the kick-only filter and the minimum
	/// interval between triggers, before OnAudioTrigger. Returns whether the
	/// trigger was delivered.
	/// </summary>
	public bool DeliverAudioTrigger(double strength, bool onset, bool lowOnset, double lowOnsetStrength)
	{
		var triggerStrength = strength;
		if (kickOnsetsOnly)
		{
			// In kick-only mode a general onset without a low-band onset is ignored. The low-band
			// strength replaces the overall strength passed to OnAudioTrigger.
			if (!lowOnset)
				return false;
			triggerStrength = lowOnsetStrength;
		}
		else if (!onset)
		{
			return false;
		}

		// Do not trigger twice within a minimum interval; the interval scales
		// with music activity, shorter when the music is active and longer when
		// it is not.
		if (minTriggerIntervalMs > 0
			&& framesSinceAudioTrigger != int.MaxValue
			&& framesSinceAudioTrigger * OutputFrameMs < ScaledTriggerIntervalMs(minTriggerIntervalMs, activity))
		{
			return false;
		}

		// Resetting to 0 starts the counter that AdvanceToNextFrame increments each frame. Each
		// frame adds OutputFrameMs (25 ms) to the elapsed time, so 16 frames equal 400 ms.
		framesSinceAudioTrigger = 0;

		OnAudioTrigger(triggerStrength);
		return true;
	}

	/// <summary>Called when an external trigger arrives. <paramref name="strength"/> is a normalized 0..1 hint for how strongly to respond.</summary>
	public virtual void OnExternalTrigger(double strength)
	{
	}

	/// <summary>Called once per output frame with the current audio frame, before ApplyToModifier.</summary>
	public virtual void OnAudioFrame(AudioAnalysisFrame frame)
	{
	}

	/// <summary>Called with music events that occurred.</summary>
	public virtual void OnMusicEvent(MusicEventKinds kind, double activity)
	{
	}

	/// <summary>True when this effect reads the audio frame or music events,
	/// or uses energy modulation, so the output manager knows whether to analyze audio.</summary>
	public bool WantsAudioAnalysis => UsesAudioAnalysis || energyToSpeed > 0 || energyToAmount > 0;

	/// <summary>Whether the effect reads the audio frame or music events this
	/// output frame (as opposed to only BPM); overridden by effects that do.</summary>
	protected virtual bool UsesAudioAnalysis => false;

	/// <summary>Whether the effect reads music events (distinct from audio triggers); overridden by effects that listen to tempo or rhythm events.</summary>
	protected virtual bool UsesMusicSignals => false;

	protected void CalcPosition()
	{
		// Example: with parts 4 and patternPosition 0.6, move is 2.4, partPosition is 0.4 and
		// currentPart is 0. Because of % 2, currentPart only alternates between 0 and 1 and is not
		// the part index.
		double move = patternPosition * parts;
		partPosition = move % 1;
		currentPart = (int)(move % 2);

		// The ping-pong position rises from 0 to 1 over the first half of the pattern and falls
		// back over the second half. Example: position 0.75 gives move 1.5, so the falling branch
		// yields 0.5.
		move = patternPosition * 2;
		if (((int)(move % 2)) == 0)
			pingPongPosition = move % 1;
		else
			pingPongPosition = 1 - (move % 1);
	}

	public void AdvanceToNextFrame()
	{
		// The scales are recomputed here because SetMusicActivity only stores the activity.
		// Without this, a change in activity would not show up until the next style change.
		speedScale = EnergyScale(energyToSpeed, activity) * styleSpeedFactor;
		amountScale = EnergyScale(energyToAmount, activity);
		// The counter is left at int.MaxValue until the first trigger, which keeps it from
		// overflowing. After a trigger it grows by one per frame, and it would only wrap after
		// about 2^31 frames without another trigger.
		if (framesSinceAudioTrigger != int.MaxValue)
		{
			framesSinceAudioTrigger++;
		}
		// The double modulo keeps the position in [0,1) even for a negative (reversed) pattern
		// speed, where C#'s % keeps the sign of the dividend. Example: 0.01 + (-0.02) = -0.01
		// becomes 0.99.
		patternPosition = ((patternPosition + patternSpeed * speedScale) % 1 + 1) % 1;
		// CalcPosition must run after the position update and before NextFrame, so that subclasses
		// see the current frame's part and ping-pong positions.
		CalcPosition();
		NextFrame();
	}

	protected abstract void NextFrame();

	/// <summary>
	/// IntensityOnly marks generators that write only intensity. This also decides which generators
	/// get the Background parameter.
	/// </summary>
	public static EffectAffects GetAffects(GeneratorType generator)
	{
		return generator switch
		{
			GeneratorType.RampUpDown => EffectAffects.IntensityOnly,
			GeneratorType.Sinus => EffectAffects.IntensityOnly,
			GeneratorType.Lightning => EffectAffects.IntensityOnly,
			GeneratorType.Crackling => EffectAffects.IntensityOnly,
			GeneratorType.Flickering => EffectAffects.IntensityOnly,
			GeneratorType.Strobe => EffectAffects.IntensityOnly,
			GeneratorType.Breathing => EffectAffects.IntensityOnly,
			GeneratorType.Pulse => EffectAffects.IntensityOnly,
			GeneratorType.SoundReactive => EffectAffects.IntensityOnly,
			GeneratorType.Spectrum => EffectAffects.IntensityOnly,
			GeneratorType.Twinkle => EffectAffects.IntensityOnly,
			_ => EffectAffects.None,
		};
	}

	/// <summary>
	/// These are the same generators that use ReversiblePatternSpeedInfo, which allows a negative
	/// pattern speed.
	/// </summary>
	public static bool SupportsReverse(GeneratorType generator)
	{
		return generator switch
		{
			GeneratorType.Rainbow => true,
			GeneratorType.RampUpDown => true,
			GeneratorType.Sinus => true,
			GeneratorType.Chaser => true,
			_ => false,
		};
	}

	/// <summary>
	/// Builds each generator with fixed defaults and leaves its music inputs unconfigured. Some of
	/// these defaults differ from those in CreateGenerator, for example Pulse.
	/// </summary>
	public static EffectGenerator CreateEffect(GeneratorType effect)
	{
		// An enum value with no case here throws ArgumentException; the same applies in
		// CreateGenerator.
		return effect switch
		{
			GeneratorType.RampUpDown => new RampUpDownEffect(0.02, 1, RampUpDownEffect.RampSyncMode.Internal),
			GeneratorType.Rainbow => new RainbowEffect(0.02, 0.02),
			GeneratorType.Sinus => new SinusEffect(0.02, 0.02, 1.0, SinusEffect.SinusApplyMode.PerFixture, SinusEffect.SinusSyncMode.Internal),
			GeneratorType.Lightning => new LightningEffect(0.02, 0.04, 1.0),
			GeneratorType.Crackling => new CracklingEffect(0.02, 0.5, 1.0),
			GeneratorType.Flickering => new FlickeringEffect(0.02, 0.2, 0.3),
			GeneratorType.Strobe => new StrobeEffect(0.02, 0.5, 1.0, StrobeEffect.StrobeSyncMode.Internal),
			GeneratorType.Breathing => new BreathingEffect(0.02, 0.3, 1.0, BreathingEffect.BreathingSyncMode.Internal),
			GeneratorType.Fire => new FireEffect(0.02, 0.5, 1.0),
			GeneratorType.TVSimulation => new TVSimulationEffect(0.02, 0.5, 1.0),
			GeneratorType.Welding => new WeldingEffect(0.02, 0.4, 1.0),
			GeneratorType.Pulse => new PulseEffect(0.02, 0.3, 1.0, PulseEffect.PulseMode.DoubleInternal, 0.4, 0.5, 0.3, 0.7, 1.0),
			GeneratorType.Chaser => new ChaserEffect(0.02, 1.0, 0.02, 1.0, ChaserEffect.ChaserApplyMode.PerFixture, syncMode: ChaserEffect.ChaserSyncMode.Internal),
			GeneratorType.SoundReactive => new SoundReactiveEffect(0.02, 0, 0.5, 0.1, 0.3, 0, 1.0),
			GeneratorType.Spectrum => new SpectrumEffect(1.0 / 6, SpectrumEffect.SpectrumShape.Forward, 0.5, 0.1, 0.3, 1.0),
			GeneratorType.Twinkle => new TwinkleEffect(4, 0.5, 0.1, 0.3, 1.0),
			GeneratorType.OnsetFlash => new OnsetFlashEffect(null, OnsetFlashEffect.FlashShape.All, 0.4, 1.0),
			GeneratorType.Wash => new WashEffect(null, WashEffect.WashAdvanceMode.SectionChangeOrTimer, 30, 8, 2, 0, 1.0),
			_ => throw new ArgumentException(),
		};
	}

	/// <summary>
	/// Creates an effect of the specified generator type with the specified parameters.
	/// </summary>
	public static EffectGenerator CreateEffect(GeneratorType effect, Dictionary<string, double> parameters)
	{
		return CreateEffect(effect, parameters, null);
	}

	/// <summary>
	/// Creates an effect of the specified generator type with the specified parameters and color sequence,
	/// and configures its music inputs (energy modulation, background, onset filter and minimum
	/// trigger interval) from the parameters.
	/// </summary>
	public static EffectGenerator CreateEffect(GeneratorType effect, Dictionary<string, double> parameters, List<string> colors)
	{
		double Get(string name, double defaultValue)
			=> parameters.TryGetValue(name, out var v) ? v : defaultValue;

		// The generator is built from its own parameters first; its music inputs are configured
		// afterwards from the same dictionary. Missing keys take the defaults from the local Get.
		var generator = CreateGenerator(effect, parameters, colors);
		generator.ConfigureMusic(
			Get("energyToSpeed", 0),
			Get("energyToAmount", 0),
			Get("background", 0),
			(int)Get("onsetFilter", 0) == 1,
			Get("minTriggerInterval", 0) * 1000);

		return generator;
	}

	/// <summary>
	/// Creates an effect from an effect definition, resolving its colors against the palette.
	/// </summary>
	public static EffectGenerator CreateEffect(Effect effect, ColorPalette palette, Microsoft.Extensions.Logging.ILogger? log = null)
	{
		return CreateEffect(effect.Generator, effect.Parameters, effect.Colors, effect.PaletteCode, palette, log);
	}

	/// <summary>
	/// Creates an effect with optional color preset support.
	/// </summary>
	public static EffectGenerator CreateEffect(GeneratorType effect, Dictionary<string, double> parameters,
		List<string> colors, string paletteCode, ColorPalette palette, Microsoft.Extensions.Logging.ILogger? log = null)
	{
		var resolvedColors = ResolveColors(colors, paletteCode, palette, log);
		return CreateEffect(effect, parameters, resolvedColors);
	}

	/// <summary>
	/// Resolves which colors an effect should use.
	/// 
	/// If **paletteCode** references the given color palette with at least <see cref="MinimumPaletteStops"/> stops,
	/// the palette is used and the provided **colors** are ignored. Otherwise the effect's own
	/// colors are used.
	/// </summary>
	public static List<string> ResolveColors(List<string> colors, string? paletteCode, ColorPalette? palette, Microsoft.Extensions.Logging.ILogger? log = null)
	{
		// With no palette code the effect's own colors are returned unchanged, and nothing is
		// logged.
		if (string.IsNullOrWhiteSpace(paletteCode))
			return colors;

		// The palette code is matched case-insensitively. A palette with fewer than
		// MinimumPaletteStops stops falls back to the effect's own colors, just like an unmatched
		// code.
		if (palette != null
			&& string.Equals(palette.Code, paletteCode, StringComparison.OrdinalIgnoreCase)
			&& palette.Stops.Count >= MinimumPaletteStops)
		{
			return palette.GetHexColors();
		}

		log?.LogDebug("Color palette {PaletteCode} not found or has fewer than {MinimumStops} stops, using the effect's own colors",
			paletteCode, MinimumPaletteStops);
		return colors;
	}

	private static EffectGenerator CreateGenerator(GeneratorType effect, Dictionary<string, double> parameters, List<string> colors)
	{
		double Get(string name, double defaultValue)
			=> parameters.TryGetValue(name, out var v) ? v : defaultValue;

		return effect switch
		{
			GeneratorType.RampUpDown => new RampUpDownEffect(Get("patternSpeed", 0.02), Get("amount", 1),
				(RampUpDownEffect.RampSyncMode)(int)Get("syncMode", 0)),
			GeneratorType.Rainbow => new RainbowEffect(Get("patternSpeed", 0.02), Get("colorSpread", 0.02)),
			GeneratorType.Sinus => new SinusEffect(Get("patternSpeed", 0.02), Get("spread", 0.02), Get("amount", 1),
				(SinusEffect.SinusApplyMode)(int)Get("applyMode", 0), (SinusEffect.SinusSyncMode)(int)Get("syncMode", 0)),
			GeneratorType.Lightning => new LightningEffect(Get("patternSpeed", 0.02), Get("strikeChance", 0.04), Get("amount", 1)),
			GeneratorType.Crackling => new CracklingEffect(Get("patternSpeed", 0.02), Get("activity", 0.5), Get("amount", 1)),
			GeneratorType.Flickering => new FlickeringEffect(Get("patternSpeed", 0.02), Get("turbulence", 0.2), Get("amount", 0.3)),
			GeneratorType.Strobe => new StrobeEffect(Get("patternSpeed", 0.02), Get("rate", 0.5), Get("amount", 1),
				(StrobeEffect.StrobeSyncMode)(int)Get("syncMode", 0)),
			GeneratorType.Breathing => new BreathingEffect(Get("patternSpeed", 0.02), Get("speed", 0.3), Get("amount", 1),
				(BreathingEffect.BreathingSyncMode)(int)Get("syncMode", 0)),
			GeneratorType.Fire => new FireEffect(Get("patternSpeed", 0.02), Get("turbulence", 0.5), Get("amount", 1)),
			GeneratorType.TVSimulation => new TVSimulationEffect(Get("patternSpeed", 0.02), Get("changeRate", 0.5), Get("amount", 1)),
			GeneratorType.Welding => new WeldingEffect(Get("patternSpeed", 0.02), Get("frequency", 0.5), Get("amount", 1)),
			GeneratorType.Pulse => new PulseEffect(Get("patternSpeed", 0.02), Get("bpm", 0.3), Get("amount", 1),
				(PulseEffect.PulseMode)(int)Get("mode", 1), Get("secondaryScale", 0.4), Get("pulseLength", 0.5), Get("attack", 0.3), Get("decay", 0.7), Get("smoothing", 1)),
			GeneratorType.Chaser => new ChaserEffect(Get("patternSpeed", 0.02), Get("smoothing", 1), Get("spread", 0.02), Get("amount", 1),
				(ChaserEffect.ChaserApplyMode)(int)Get("applyMode", 0), ParseColors(colors),
				(ChaserEffect.ChaserSyncMode)(int)Get("syncMode", 0)),
			GeneratorType.SoundReactive => new SoundReactiveEffect(Get("patternSpeed", 0.02), Get("band", 0),
				Get("gain", 0.5), Get("attack", 0.1), Get("release", 0.3), Get("gate", 0), Get("amount", 1)),
			GeneratorType.Spectrum => new SpectrumEffect(Get("spread", 1.0 / 6), (SpectrumEffect.SpectrumShape)(int)Get("shape", 0),
				Get("gain", 0.5), Get("attack", 0.1), Get("release", 0.3), Get("amount", 1)),
			GeneratorType.Twinkle => new TwinkleEffect(Get("band", 4), Get("density", 0.5), Get("gate", 0.1), Get("decay", 0.3), Get("amount", 1)),
			GeneratorType.OnsetFlash => new OnsetFlashEffect(ParseColors(colors), (OnsetFlashEffect.FlashShape)(int)Get("shape", 0),
				Get("decay", 0.4), Get("amount", 1)),
			GeneratorType.Wash => new WashEffect(ParseColors(colors), (WashEffect.WashAdvanceMode)(int)Get("advanceOn", (int)WashEffect.WashAdvanceMode.SectionChangeOrTimer),
				Get("holdTime", 30), Get("minHold", 8), Get("transition", 2), Get("spread", 0), Get("amount", 1)),
			_ => throw new ArgumentException(),
		};
	}

	/// <summary>
	/// Parses a list of color strings into normalized RGB tuples. Falls back to a red/green/blue palette when fewer than two colors are given.
	/// </summary>
	private static List<(double R, double G, double B)> ParseColors(List<string> colors)
	{
		// A null list is treated as empty. Colors that ColorHelper cannot parse are dropped
		// silently, and the 0..255 channels are scaled to 0..1.
		var parsed = (colors ?? new List<string>())
			.Select(c => ColorHelper.GetColor(c))
			.Where(c => c.HasValue)
			.Select(c => (c!.Value.R / 255.0, c.Value.G / 255.0, c.Value.B / 255.0))
			.ToList();
		// Fewer than two usable colors, including an empty or null list, is replaced by red, green
		// and blue, so color effects always have at least two colors.
		if (parsed.Count < 2)
		{
			parsed = new List<(double, double, double)>
			{
				(1.0, 0.0, 0.0),
				(0.0, 1.0, 0.0),
				(0.0, 0.0, 1.0),
			};
		}
		return parsed;
	}

	/// <summary>
	/// Gets the parameter information for the specified generator type.
	/// </summary>
	public static IList<EffectParameterInfo> GetParameterInfo(GeneratorType generator)
	{
		// The generator's own parameters come first and the music inputs are added to the same
		// list, so the editor shows them after the effect's parameters.
		var result = GetGeneratorParameterInfo(generator);

		// Music inputs are appended after the generator's own parameters.
		if (SupportsEnergySpeed(generator))
		{
			result.Add(new EffectParameterInfo()
			{
				Name = "energyToSpeed", Label = "Energy to Speed",
				DefaultValue = 0, Min = 0, Max = 1, Step = 0.01,
				Group = MusicParameterGroup,
			});
		}
		// Energy to Amount is offered for every generator, unlike energy to speed, background and
		// onset gating.
		result.Add(new EffectParameterInfo()
		{
			Name = "energyToAmount", Label = "Energy to Amount",
			DefaultValue = 0, Min = 0, Max = 1, Step = 0.01,
			Group = MusicParameterGroup,
		});
		if (SupportsBackground(generator))
		{
			result.Add(new EffectParameterInfo()
			{
				Name = "background", Label = "Background",
				DefaultValue = 0, Min = 0, Max = 1, Step = 0.01,
				Group = MusicParameterGroup,
			});
		}

		if (SupportsOnsetGating(generator))
		{
			result.Add(new EffectParameterInfo()
			{
				Name = "onsetFilter",
				Label = "Audio Trigger Onsets",
				DefaultValue = 0,
				Type = "select",
				Options = new List<EffectParameterOption>
				{
					new EffectParameterOption() { Value = 0, Label = "All Onsets" },
					new EffectParameterOption() { Value = 1, Label = "Kick Only" }
				},
				Group = MusicParameterGroup,
			});
			// The interval is edited in seconds; CreateEffect multiplies it by 1000 before it
			// reaches ConfigureMusic.
			result.Add(new EffectParameterInfo()
			{
				Name = "minTriggerInterval",
				Label = "Min Trigger Interval (s)",
				DefaultValue = 0,
				Min = 0,
				Max = 2,
				Step = 0.05,
				Group = MusicParameterGroup,
			});
		}

		return result;
	}

	/// <summary>Whether a generator has a speed value that energy configuration can modulate; event/trigger effects have no continuous pacing to scale.</summary>
	public static bool SupportsEnergySpeed(GeneratorType generator)
	{
		// Event-driven generators are excluded because they have no continuous pattern speed to
		// scale.
		return generator != GeneratorType.SoundReactive && generator != GeneratorType.Spectrum && generator != GeneratorType.OnsetFlash;
	}

	/// <summary>Whether a generator supports the music style background floor (<see cref="MusicStyle"/>); the same generators as <see cref="EffectGenerator.GetAffects"/> <see cref="EffectAffects.IntensityOnly"/>, plus <see cref="GeneratorType.OnsetFlash"/>.</summary>
	public static bool SupportsBackground(GeneratorType generator)
	{
		// OnsetFlash is included explicitly because GetAffects classes it as None.
		return GetAffects(generator) == EffectAffects.IntensityOnly || generator == GeneratorType.OnsetFlash;
	}

	/// <summary>Whether a generator offers the audio trigger onset filter and the minimum trigger interval.</summary>
	public static bool SupportsOnsetGating(GeneratorType generator)
	{
		// This is the set of generators whose editor shows the onset filter and the minimum
		// trigger interval. DeliverAudioTrigger applies them to any generator configured with
		// them.
		return generator switch
		{
			GeneratorType.RampUpDown => true,
			GeneratorType.Sinus => true,
			GeneratorType.Strobe => true,
			GeneratorType.Breathing => true,
			GeneratorType.Pulse => true,
			GeneratorType.Chaser => true,
			GeneratorType.OnsetFlash => true,
			_ => false,
		};
	}

	/// <summary>
	/// Pattern speed parameter for effects that run in one direction only.
	/// </summary>
	private static EffectParameterInfo PatternSpeedInfo() => new EffectParameterInfo()
	{
		Name = "patternSpeed",
		Label = "Pattern Speed",
		DefaultValue = 0.02,
		Min = 0.001,
		Max = 0.1,
		Step = 0.001
	};

	/// <summary>
	/// Common pacing parameter for effects that support forward or reverse
	/// direction (Rainbow, Ramp Up/Down, Sinus, Chaser): Pattern Speed with a
	/// negative minimum so direction is set by sign. Negative speed runs the
	/// pattern in reverse.
	/// </summary>
	private static EffectParameterInfo ReversiblePatternSpeedInfo() => new EffectParameterInfo()
	{
		Name = "patternSpeed",
		Label = "Pattern Speed",
		DefaultValue = 0.02,
		Min = -0.1,
		Max = 0.1,
		Step = 0.001
	};

	/// <summary>
	/// Common intensity parameter used by effects whose Amount maps to it.
	/// </summary>
	private static EffectParameterInfo AmountInfo() => new EffectParameterInfo()
	{
		Name = "amount",
		Label = "Amount",
		DefaultValue = 1.0,
		Min = 0,
		Max = 1.0,
		Step = 0.01
	};

	private static List<EffectParameterInfo> GetGeneratorParameterInfo(GeneratorType generator)
	{
		return generator switch
		{
			GeneratorType.RampUpDown => new List<EffectParameterInfo>()
			{
				ReversiblePatternSpeedInfo(),
				AmountInfo(),
				new EffectParameterInfo()
				{
					Name = "syncMode",
					Label = "Sync Mode",
					DefaultValue = 0,
					Type = "select",
					Options = new List<EffectParameterOption>
					{
						new EffectParameterOption() { Value = (int)RampUpDownEffect.RampSyncMode.Internal, Label = "Internal" },
						new EffectParameterOption() { Value = (int)RampUpDownEffect.RampSyncMode.ResetOnDownbeat, Label = "Reset on Downbeat" },
						new EffectParameterOption() { Value = (int)RampUpDownEffect.RampSyncMode.OneCyclePerBar, Label = "One Cycle Per Bar" },
						new EffectParameterOption() { Value = (int)RampUpDownEffect.RampSyncMode.ResetOnAudioTrigger, Label = "Reset on Audio Trigger" },
						new EffectParameterOption() { Value = (int)RampUpDownEffect.RampSyncMode.ResetOnExternalTrigger, Label = "Reset on External Trigger" }
					}
				}
			},
			GeneratorType.Rainbow => new List<EffectParameterInfo>()
			{
				ReversiblePatternSpeedInfo(),
				new EffectParameterInfo()
				{
					Name = "colorSpread",
					Label = "Color Spread",
					DefaultValue = 0.02,
					Min = 0.001,
					Max = 0.2,
					Step = 0.001
				}
			},
			GeneratorType.Sinus => new List<EffectParameterInfo>()
			{
				ReversiblePatternSpeedInfo(),
				new EffectParameterInfo()
				{
					Name = "spread",
					Label = "Spread",
					DefaultValue = 0.02,
					Min = 0.001,
					Max = 0.2,
					Step = 0.001
				},
				AmountInfo(),
				new EffectParameterInfo()
				{
					Name = "applyMode",
					Label = "Apply Mode",
					DefaultValue = 0,
					Type = "select",
					Options = new List<EffectParameterOption>
					{
						new EffectParameterOption() { Value = (int)SinusEffect.SinusApplyMode.PerFixture, Label = "Per Fixture" },
						new EffectParameterOption() { Value = (int)SinusEffect.SinusApplyMode.Synchronized, Label = "Synchronized" }
					}
				},
				new EffectParameterInfo()
				{
					Name = "syncMode",
					Label = "Sync Mode",
					DefaultValue = 0,
					Type = "select",
					Options = new List<EffectParameterOption>
					{
						new EffectParameterOption() { Value = (int)SinusEffect.SinusSyncMode.Internal, Label = "Internal" },
						new EffectParameterOption() { Value = (int)SinusEffect.SinusSyncMode.ResetOnDownbeat, Label = "Reset on Downbeat" },
						new EffectParameterOption() { Value = (int)SinusEffect.SinusSyncMode.OneCyclePerBar, Label = "One Cycle Per Bar" },
						new EffectParameterOption() { Value = (int)SinusEffect.SinusSyncMode.ResetOnAudioTrigger, Label = "Reset on Audio Trigger" },
						new EffectParameterOption() { Value = (int)SinusEffect.SinusSyncMode.ResetOnExternalTrigger, Label = "Reset on External Trigger" }
					}
				}
			},
			GeneratorType.Lightning => new List<EffectParameterInfo>()
			{
				PatternSpeedInfo(),
				new EffectParameterInfo()
				{
					Name = "strikeChance",
					Label = "Strike Chance",
					DefaultValue = 0.04,
					Min = 0.01,
					Max = 0.2,
					Step = 0.01
				},
				AmountInfo()
			},
			GeneratorType.Crackling => new List<EffectParameterInfo>()
			{
				PatternSpeedInfo(),
				new EffectParameterInfo()
				{
					Name = "activity",
					Label = "Activity",
					DefaultValue = 0.5,
					Min = 0.0,
					Max = 1.0,
					Step = 0.01
				},
				AmountInfo()
			},
			GeneratorType.Flickering => new List<EffectParameterInfo>()
			{
				PatternSpeedInfo(),
				new EffectParameterInfo()
				{
					Name = "turbulence",
					Label = "Turbulence",
					DefaultValue = 0.2,
					Min = 0.0,
					Max = 1.0,
					Step = 0.01
				},
				new EffectParameterInfo()
				{
					Name = "amount",
					Label = "Amount",
					DefaultValue = 0.3,
					Min = 0.0,
					Max = 1.0,
					Step = 0.01
				}
			},
			GeneratorType.Strobe => new List<EffectParameterInfo>()
			{
				PatternSpeedInfo(),
				new EffectParameterInfo()
				{
					Name = "rate",
					Label = "Rate",
					DefaultValue = 0.5,
					Min = 0.0,
					Max = 1.0,
					Step = 0.01
				},
				AmountInfo(),
				new EffectParameterInfo()
				{
					Name = "syncMode",
					Label = "Sync Mode",
					DefaultValue = 0,
					Type = "select",
					Options = new List<EffectParameterOption>
					{
						new EffectParameterOption() { Value = (int)StrobeEffect.StrobeSyncMode.Internal, Label = "Internal" },
						new EffectParameterOption() { Value = (int)StrobeEffect.StrobeSyncMode.Beat, Label = "Flash on Downbeat" },
						new EffectParameterOption() { Value = (int)StrobeEffect.StrobeSyncMode.BeatStep, Label = "Flash on All Beats" },
						new EffectParameterOption() { Value = (int)StrobeEffect.StrobeSyncMode.AudioTrigger, Label = "Flash on Audio Trigger" },
						new EffectParameterOption() { Value = (int)StrobeEffect.StrobeSyncMode.ExternalTrigger, Label = "Flash on External Trigger" }
					}
				}
			},
			GeneratorType.Breathing => new List<EffectParameterInfo>()
			{
				PatternSpeedInfo(),
				new EffectParameterInfo()
				{
					Name = "speed",
					Label = "Speed",
					DefaultValue = 0.3,
					Min = 0.0,
					Max = 1.0,
					Step = 0.01
				},
				AmountInfo(),
				new EffectParameterInfo()
				{
					Name = "syncMode",
					Label = "Sync Mode",
					DefaultValue = 0,
					Type = "select",
					Options = new List<EffectParameterOption>
					{
						new EffectParameterOption() { Value = (int)BreathingEffect.BreathingSyncMode.Internal, Label = "Internal" },
						new EffectParameterOption() { Value = (int)BreathingEffect.BreathingSyncMode.ResetOnDownbeat, Label = "Reset on Downbeat" },
						new EffectParameterOption() { Value = (int)BreathingEffect.BreathingSyncMode.OneBreathPerBar, Label = "One Breath Per Bar" },
						new EffectParameterOption() { Value = (int)BreathingEffect.BreathingSyncMode.ResetOnAudioTrigger, Label = "Reset on Audio Trigger" },
						new EffectParameterOption() { Value = (int)BreathingEffect.BreathingSyncMode.ResetOnExternalTrigger, Label = "Reset on External Trigger" }
					}
				}
			},
			GeneratorType.Fire => new List<EffectParameterInfo>()
			{
				PatternSpeedInfo(),
				new EffectParameterInfo()
				{
					Name = "turbulence",
					Label = "Turbulence",
					DefaultValue = 0.5,
					Min = 0.0,
					Max = 1.0,
					Step = 0.01
				},
				AmountInfo()
			},
			GeneratorType.TVSimulation => new List<EffectParameterInfo>()
			{
				PatternSpeedInfo(),
				new EffectParameterInfo()
				{
					Name = "changeRate",
					Label = "Change Rate",
					DefaultValue = 0.5,
					Min = 0.0,
					Max = 1.0,
					Step = 0.01
				},
				AmountInfo()
			},
			GeneratorType.Welding => new List<EffectParameterInfo>()
			{
				PatternSpeedInfo(),
				new EffectParameterInfo()
				{
					Name = "frequency",
					Label = "Frequency",
					DefaultValue = 0.5,
					Min = 0.0,
					Max = 1.0,
					Step = 0.01
				},
				AmountInfo()
			},
			GeneratorType.Pulse => new List<EffectParameterInfo>()
			{
				new EffectParameterInfo()
				{
					Name = "mode",
					Label = "Mode",
					DefaultValue = 1,
					Type = "select",
					Options = new List<EffectParameterOption>
					{
						new EffectParameterOption() { Value = (int)PulseEffect.PulseMode.SingleInternal, Label = "Single - Internal" },
						new EffectParameterOption() { Value = (int)PulseEffect.PulseMode.DoubleInternal, Label = "Double - Internal" },
						new EffectParameterOption() { Value = (int)PulseEffect.PulseMode.MetronomeDownbeat, Label = "Metronome - Downbeat" },
						new EffectParameterOption() { Value = (int)PulseEffect.PulseMode.MetronomeAllBeats, Label = "Metronome - All Beats" },
						new EffectParameterOption() { Value = (int)PulseEffect.PulseMode.AudioTrigger, Label = "Audio Trigger" },
						new EffectParameterOption() { Value = (int)PulseEffect.PulseMode.ExternalTrigger, Label = "External Trigger" }
					}
				},
				new EffectParameterInfo()
				{
					Name = "bpm",
					Label = "Pulse Speed",
					DefaultValue = 0.3,
					Min = 0.0,
					Max = 1.0,
					Step = 0.01
				},
				new EffectParameterInfo()
				{
					Name = "pulseLength",
					Label = "Pulse Length",
					DefaultValue = 0.5,
					Min = 0.01,
					Max = 1.0,
					Step = 0.01
				},
				new EffectParameterInfo()
				{
					Name = "attack",
					Label = "Attack",
					DefaultValue = 0.3,
					Min = 0.0,
					Max = 1.0,
					Step = 0.01
				},
				new EffectParameterInfo()
				{
					Name = "decay",
					Label = "Decay",
					DefaultValue = 0.7,
					Min = 0.0,
					Max = 1.0,
					Step = 0.01
				},
				new EffectParameterInfo()
				{
					Name = "smoothing",
					Label = "Smoothing",
					DefaultValue = 1.0,
					Min = 0.0,
					Max = 1.0,
					Step = 0.01
				},
				new EffectParameterInfo()
				{
					Name = "secondaryScale",
					Label = "Secondary Intensity",
					DefaultValue = 0.4,
					Min = 0.0,
					Max = 1.0,
					Step = 0.01
				},
			},
			GeneratorType.Chaser => new List<EffectParameterInfo>()
			{
				ReversiblePatternSpeedInfo(),
				new EffectParameterInfo()
				{
					Name = "smoothing",
					Label = "Smoothing",
					DefaultValue = 1.0,
					Min = 0.0,
					Max = 1.0,
					Step = 0.01
				},
				new EffectParameterInfo()
				{
					Name = "spread",
					Label = "Spread",
					DefaultValue = 0.02,
					Min = 0.001,
					Max = 0.2,
					Step = 0.001
				},
				AmountInfo(),
				new EffectParameterInfo()
				{
					Name = "applyMode",
					Label = "Apply Mode",
					DefaultValue = 0,
					Type = "select",
					Options = new List<EffectParameterOption>
					{
						new EffectParameterOption() { Value = (int)ChaserEffect.ChaserApplyMode.PerFixture, Label = "Per Fixture" },
						new EffectParameterOption() { Value = (int)ChaserEffect.ChaserApplyMode.Synchronized, Label = "Synchronized" }
					}
				},
				new EffectParameterInfo()
				{
					Name = "syncMode",
					Label = "Sync Mode",
					DefaultValue = 0,
					Type = "select",
					Options = new List<EffectParameterOption>
					{
						new EffectParameterOption() { Value = (int)ChaserEffect.ChaserSyncMode.Internal, Label = "Internal" },
						new EffectParameterOption() { Value = (int)ChaserEffect.ChaserSyncMode.ResetOnDownbeat, Label = "Reset on Downbeat" },
						new EffectParameterOption() { Value = (int)ChaserEffect.ChaserSyncMode.StepOnDownbeat, Label = "Step on Downbeat" },
						new EffectParameterOption() { Value = (int)ChaserEffect.ChaserSyncMode.StepOnAllBeats, Label = "Step on All Beats" },
						new EffectParameterOption() { Value = (int)ChaserEffect.ChaserSyncMode.StepOnAudioTrigger, Label = "Step on Audio Trigger" },
						new EffectParameterOption() { Value = (int)ChaserEffect.ChaserSyncMode.StepOnExternalTrigger, Label = "Step on External Trigger" },
						new EffectParameterOption() { Value = (int)ChaserEffect.ChaserSyncMode.StepOnSectionChange, Label = "Step on Section Change" }
					}
				}
			},
			GeneratorType.SoundReactive => new List<EffectParameterInfo>()
			{
				new EffectParameterInfo()
				{
					Name = "band", Label = "Band", DefaultValue = 0,
					Type = "select",
					Options = new List<EffectParameterOption>
					{
						new EffectParameterOption() { Value = 0, Label = "Bass" },
						new EffectParameterOption() { Value = 1, Label = "Low Mid" },
						new EffectParameterOption() { Value = 2, Label = "Mid" },
						new EffectParameterOption() { Value = 3, Label = "High Mid" },
						new EffectParameterOption() { Value = 4, Label = "Treble" },
						new EffectParameterOption() { Value = 5, Label = "Air" },
						new EffectParameterOption() { Value = 6, Label = "Full Spectrum" }
					}
				},
				new EffectParameterInfo() { Name = "gain", Label = "Gain", DefaultValue = 0.5, Min = 0, Max = 1, Step = 0.01 },
				new EffectParameterInfo() { Name = "attack", Label = "Attack", DefaultValue = 0.1, Min = 0, Max = 1, Step = 0.01 },
				new EffectParameterInfo() { Name = "release", Label = "Release", DefaultValue = 0.3, Min = 0, Max = 1, Step = 0.01 },
				new EffectParameterInfo() { Name = "gate", Label = "Gate", DefaultValue = 0, Min = 0, Max = 1, Step = 0.01 },
				AmountInfo(),
			},
			GeneratorType.Spectrum => new List<EffectParameterInfo>()
			{
				new EffectParameterInfo()
				{
					Name = "shape", Label = "Shape", DefaultValue = 0,
					Type = "select",
					Options = new List<EffectParameterOption>
					{
						new EffectParameterOption() { Value = (int)SpectrumEffect.SpectrumShape.Forward, Label = "Forward (Bass First)" },
						new EffectParameterOption() { Value = (int)SpectrumEffect.SpectrumShape.Backward, Label = "Backward (Bass Last)" },
						new EffectParameterOption() { Value = (int)SpectrumEffect.SpectrumShape.CenterOut, Label = "Center Out (Bass in the Middle)" }
					}
				},
				new EffectParameterInfo() { Name = "spread", Label = "Spread", DefaultValue = 1.0 / 6, Min = 0.01, Max = 1, Step = 0.001 },
				new EffectParameterInfo() { Name = "gain", Label = "Gain", DefaultValue = 0.5, Min = 0, Max = 1, Step = 0.01 },
				new EffectParameterInfo() { Name = "attack", Label = "Attack", DefaultValue = 0.1, Min = 0, Max = 1, Step = 0.01 },
				new EffectParameterInfo() { Name = "release", Label = "Release", DefaultValue = 0.3, Min = 0, Max = 1, Step = 0.01 },
				AmountInfo(),
			},
			GeneratorType.Twinkle => new List<EffectParameterInfo>()
			{
				new EffectParameterInfo()
				{
					Name = "band", Label = "Band", DefaultValue = 4,
					Type = "select",
					Options = new List<EffectParameterOption>
					{
						new EffectParameterOption() { Value = 0, Label = "Bass" },
						new EffectParameterOption() { Value = 1, Label = "Low Mid" },
						new EffectParameterOption() { Value = 2, Label = "Mid" },
						new EffectParameterOption() { Value = 3, Label = "High Mid" },
						new EffectParameterOption() { Value = 4, Label = "Treble" },
						new EffectParameterOption() { Value = 5, Label = "Air" },
						new EffectParameterOption() { Value = 6, Label = "Full Spectrum" }
					}
				},
				new EffectParameterInfo() { Name = "density", Label = "Density", DefaultValue = 0.5, Min = 0, Max = 1, Step = 0.01 },
				new EffectParameterInfo() { Name = "gate", Label = "Gate", DefaultValue = 0.1, Min = 0, Max = 1, Step = 0.01 },
				new EffectParameterInfo() { Name = "decay", Label = "Decay", DefaultValue = 0.3, Min = 0, Max = 1, Step = 0.01 },
				AmountInfo(),
			},
			GeneratorType.OnsetFlash => new List<EffectParameterInfo>()
			{
				new EffectParameterInfo()
				{
					Name = "shape", Label = "Shape", DefaultValue = 0,
					Type = "select",
					Options = new List<EffectParameterOption>
					{
						new EffectParameterOption() { Value = (int)OnsetFlashEffect.FlashShape.All, Label = "All Fixtures" },
						new EffectParameterOption() { Value = (int)OnsetFlashEffect.FlashShape.RandomFixture, Label = "Random Fixture" },
						new EffectParameterOption() { Value = (int)OnsetFlashEffect.FlashShape.Run, Label = "Run Left to Right" }
					}
				},
				new EffectParameterInfo() { Name = "decay", Label = "Decay", DefaultValue = 0.4, Min = 0, Max = 1, Step = 0.01 },
				AmountInfo(),
			},
			GeneratorType.Wash => new List<EffectParameterInfo>()
			{
				new EffectParameterInfo()
				{
					Name = "advanceOn", Label = "Advance On", DefaultValue = (int)WashEffect.WashAdvanceMode.SectionChangeOrTimer,
					Type = "select",
					Options = new List<EffectParameterOption>
					{
						new EffectParameterOption() { Value = (int)WashEffect.WashAdvanceMode.SectionChange, Label = "Section Change" },
						new EffectParameterOption() { Value = (int)WashEffect.WashAdvanceMode.Timer, Label = "Timer" },
						new EffectParameterOption() { Value = (int)WashEffect.WashAdvanceMode.SectionChangeOrTimer, Label = "Section Change or Timer" }
					}
				},
				new EffectParameterInfo() { Name = "holdTime", Label = "Timer (s)", DefaultValue = 30, Min = 2, Max = 300, Step = 1 },
				new EffectParameterInfo() { Name = "minHold", Label = "Minimum Hold (s)", DefaultValue = 8, Min = 0, Max = 60, Step = 1 },
				new EffectParameterInfo() { Name = "transition", Label = "Transition (s)", DefaultValue = 2, Min = 0, Max = 10, Step = 0.1 },
				new EffectParameterInfo() { Name = "spread", Label = "Spread", DefaultValue = 0, Min = 0, Max = 1, Step = 0.01 },
				AmountInfo(),
			},
			_ => new List<EffectParameterInfo>()
		};
	}

	/// <summary>
	/// Only these generators read a color list in CreateGenerator; every other type ignores the
	/// colors passed in.
	/// </summary>
	public static bool HasColors(GeneratorType generator)
	{
		return generator == GeneratorType.Chaser || generator == GeneratorType.OnsetFlash
			|| generator == GeneratorType.Wash;
	}
}

using System;

namespace JalneTec.RalriTia.BusinessObject.Effects
{
    /// <summary>
    /// A cos^1.6 brightness curve, optionally restarted against the music.
    /// </summary>
    /// <remarks>
    /// The curve is <c>Math.Pow((cos(2π·phase) + 1) / 2, 1.6)</c> and nothing about it
    /// changes. What changes is where <c>phase</c> restarts.
    ///
    /// Every variant below does it at the same point: when the engine asks for the
    /// next frame, before <c>ApplyToModifier</c> reads <c>phase</c>. Settling it at
    /// the clock gives at most one frame of latency and no torn state.
    /// </remarks>
    public class BreathingEffect : EffectGenerator
    {
        /// <summary>
        /// Effect ticks are 25 ms apart — 40 frames a second — so a variant that rides
        /// the tempo has to work out how many ticks a beat spans.
        /// </summary>
        private const double OutputFps = 40.0;

        /// <summary>
        /// Used only by OneBreathPerBar to turn the tempo into a per-tick step.
        /// </summary>
        private const int BeatsPerBar = 4;

        public enum BreathingSyncMode
        {
            /// <summary>
            /// Advances at Speed, blind to the tempo.
            /// </summary>
            Internal,

            /// <summary>
            /// Restarts the breath on every downbeat.
            /// </summary>
            ResetOnDownbeat,

            /// <summary>
            /// One breath per bar at the current tempo.
            /// </summary>
            OneBreathPerBar,

            /// <summary>
            /// Restarts the breath on each audio-analysis trigger.
            /// </summary>
            ResetOnAudioTrigger,

            /// <summary>
            /// Restarts the breath on an external DMX trigger.
            /// </summary>
            ResetOnExternalTrigger
        }

        private readonly double amount;
        private readonly double speed;
        private readonly BreathingSyncMode syncMode;

        /// <summary>
        /// Current position in the breath, 0–1. Held here so a beat-locked variant can
        /// advance it against the tempo and reset it when the beat lands.
        /// </summary>
        private double phase;

        /// <summary>
        /// Volatile because triggers set it from outside while NextFrame clears it, with the change
        /// applied on the next frame.
        /// </summary>
        private volatile bool pendingReset;

        /// <summary>
        /// The last tempo reported by OnBeat.
        /// </summary>
        private double currentBpm = 120.0;

        public BreathingEffect(double patternSpeed = 0.02,
            double speed = 0.3,
            double amount = 1.0,
            BreathingSyncMode syncMode = BreathingSyncMode.Internal) : base(patternSpeed)
        {
            this.speed = speed;
            this.amount = amount;
            this.syncMode = syncMode;
        }

        public override void OnBeat(int beatNumber, double bpm)
        {
            currentBpm = bpm;

            // Beat 1 is the downbeat.
            if (syncMode == BreathingSyncMode.ResetOnDownbeat && beatNumber == 1)
            {
                pendingReset = true;
            }
        }

        public override void OnAudioTrigger(double strength)
        {
            // `strength` is ignored: every trigger restarts the breath the same way.
            if (syncMode == BreathingEffect.BreathingSyncMode.ResetOnAudioTrigger)
            {
                pendingReset = true;
            }
        }

        public override void OnExternalTrigger(double strength)
        {
            if (syncMode == BreathingEffect.BreathingSyncMode.ResetOnExternalTrigger)
            {
                pendingReset = true;
            }
        }

        protected override bool UsesAudioAnalysis =>
            syncMode == BreathingSyncMode.ResetOnAudioTrigger;

        public override void ApplyToModifier(FixtureModifier sourceModifier,
            FixtureModifier modifier, double dimmer)
        {
            // The breath only ever dims: at its crest the source intensity passes
            // through unchanged, at its trough it is lowered by the effect's depth.
            double cosine = (Math.Cos(phase * 2.0 * Math.PI) + 1.0) / 2.0;
            // Raising to 1.6 keeps the curve near the trough longer, for example 0.5 becomes about
            // 0.33.
            cosine = Math.Pow(cosine, 1.6);
            modifier.Intensity = Clamp(
                sourceModifier.Intensity * (1.0 - Depth(dimmer, amount) * (1.0 - cosine)),
                0, 1);
        }

        protected override void NextFrame()
        {
            // The reset comes before the advance, so the first frame after a trigger shows one
            // increment past zero.
            if (pendingReset)
            {
                phase = 0;
                pendingReset = false;
            }

            double increment;

            if (syncMode == BreathingSyncMode.OneBreathPerBar)
            {
                // currentBpm / 60 is beats per second; with OutputFps ticks a second and
                // BeatsPerBar beats a bar, this is the share of a bar that passes per tick.
                increment = currentBpm / (60.0 * OutputFps * BeatsPerBar);
            }
            else
            {
                // With the default speed 0.3 this is 0.0075 per tick before SpeedScale.
                increment = (0.003 + speed * 0.015) * SpeedScale;
            }

            phase += increment;

            if (phase >= 1)
            {
                // Subtracting instead of resetting to zero keeps the leftover, so the breath stays
                // in step.
                phase -= 1;
            }
        }
    }
}

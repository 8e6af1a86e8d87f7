using System;
using System.Collections.Generic;
using System.Threading;

namespace JalneTec.RalriTia.BusinessObject.Effects
{
    /// <summary>
    /// Cycles a fixture through a colour list, one slot at a time.
    /// </summary>
    public class ChaserEffect : EffectGenerator
    {
        public enum ChaserApplyMode
        {
            PerFixture,
            Synchronized
        }

        public enum ChaserSyncMode
        {
            /// <summary>
            /// Free-runs at the pattern speed.
            /// </summary>
            Internal,

            /// <summary>
            /// Snaps the colour cycle to its first slot on the music's downbeat and then
            /// free-runs.
            /// </summary>
            ResetOnDownbeat,

            /// <summary>
            /// Advances one slot on the music's downbeat instead of free-running.
            /// </summary>
            StepOnDownbeat,

            /// <summary>
            /// Advances one slot on every beat.
            /// </summary>
            StepOnAllBeats,

            /// <summary>
            /// Advances one slot per audio-analysis trigger.
            /// </summary>
            StepOnAudioTrigger,

            /// <summary>
            /// Advances one slot per external DMX trigger.
            /// </summary>
            StepOnExternalTrigger,

            /// <summary>
            /// Advances one slot when the music analysis reports a new section, a drop
            /// or a breakdown.
            /// </summary>
            StepOnSectionChange
        }

        private readonly double smoothing;
        private readonly double spread;
        private readonly double amount;
        private readonly ChaserApplyMode applyMode;
        private readonly ChaserSyncMode syncMode;
        private readonly List<(double red, double green, double blue)> colors;
        private double x;
        /// <summary>
        /// Volatile for the same reason as in the breathing effect: callbacks set it and NextFrame
        /// clears it.
        /// </summary>
        private volatile bool pendingReset;

        /// <summary>
        /// Steps queued since the last frame, counted rather than held as a flag so
        /// that several steps landing before the next frame are not lost.
        /// </summary>
        private int pendingSteps;

        public int ColorCount => colors.Count;

        public ChaserSyncMode SyncMode => syncMode;

        private static bool IsStepMode(ChaserSyncMode m)
        {
            return m == ChaserSyncMode.StepOnDownbeat || m == ChaserSyncMode.StepOnAllBeats
                || m == ChaserSyncMode.StepOnAudioTrigger
                || m == ChaserSyncMode.StepOnExternalTrigger
                || m == ChaserSyncMode.StepOnSectionChange;
        }

        public ChaserEffect(double patternSpeed = 0.02,
            double smoothing = 1.0,
            double spread = 0.02,
            double amount = 1.0,
            ChaserApplyMode applyMode = ChaserApplyMode.PerFixture,
            List<(double red, double green, double blue)> colors = null,
            ChaserSyncMode syncMode = ChaserSyncMode.Internal) : base(IsStepMode(syncMode) ? 0 : patternSpeed)
        {
            this.smoothing = smoothing;
            this.spread = spread;
            this.amount = amount;
            this.applyMode = applyMode;
            this.syncMode = syncMode;
            this.colors = colors ?? new List<(double red, double green, double blue)>
            {
                (1.0, 0.0, 0.0),
                (0.0, 1.0, 0.0),
                (0.0, 0.0, 1.0),
            };
        }

        public override void OnBeat(int beatNumber, double bpm)
        {
            switch (syncMode)
            {
                // When a guard is false, the case falls through to no other branch, and
                // non-downbeats are ignored.
                case ChaserSyncMode.ResetOnDownbeat when beatNumber == 1:
                    pendingReset = true;
                    break;
                case ChaserSyncMode.StepOnDownbeat when beatNumber == 1:
                    Interlocked.Increment(ref pendingSteps);
                    break;
                case ChaserSyncMode.StepOnAllBeats:
                    Interlocked.Increment(ref pendingSteps);
                    break;
            }
        }

        public override void OnAudioTrigger(double strength)
        {
            if (syncMode == ChaserSyncMode.StepOnAudioTrigger)
                Interlocked.Increment(ref pendingSteps);
            // `strength` is ignored: every trigger advances one slot.
        }

        public override void OnExternalTrigger(double strength)
        {
            if (syncMode == ChaserSyncMode.StepOnExternalTrigger)
                Interlocked.Increment(ref pendingSteps);
        }

        public override void OnMusicEvent(MusicEventKinds kind, double activity)
        {
            if (syncMode != ChaserSyncMode.StepOnSectionChange)
                return;

            if (IsSectionChange(kind))
                Interlocked.Increment(ref pendingSteps);
        }

        /// <summary>
        /// Which music events count as a section change.
        /// </summary>
        public static bool IsSectionChange(MusicEventKinds kind)
        {
            return kind == MusicEventKinds.Section || kind == MusicEventKinds.Drop
                || kind == MusicEventKinds.Breakdown;
        }

        protected override bool UsesAudioAnalysis =>
            syncMode == ChaserSyncMode.StepOnAudioTrigger
            || syncMode == ChaserSyncMode.StepOnSectionChange;

        protected override bool UsesMusicSignals =>
            syncMode == ChaserSyncMode.StepOnSectionChange;

        public override void ApplyToModifier(FixtureModifier sourceModifier,
            FixtureModifier modifier, double dimmer)
        {
            // An empty colour list leaves the modifier untouched.
            if (colors.Count == 0)
                return;

            double position;

            // Synchronized gives every fixture the same position. PerFixture offsets each
            // successive fixture by spread within a frame, and NextFrame resets the offset.
            if (applyMode == ChaserApplyMode.Synchronized)
            {
                position = patternPosition;
            }
            else
            {
                position = x;

                x += spread;
                if (x >= 1.0)
                    x--;
            }

            (double red, double green, double blue) = GetColorAtPosition(position);
            double depth = Depth(dimmer, amount);
            // Depth blends from the source colour, 0, to the chase colour, 1.
            modifier.Red = sourceModifier.Red + depth * (red - sourceModifier.Red);
            modifier.Green = sourceModifier.Green + depth * (green - sourceModifier.Green);
            modifier.Blue = sourceModifier.Blue + depth * (blue - sourceModifier.Blue);
        }

        private (double red, double green, double blue) GetColorAtPosition(double position)
        {
            int colorCount = colors.Count;

            if (colorCount == 1)
                return colors[0];

            // With 3 colours, position 0.5 gives raw 1.5, which is slot 1 halfway to slot 2.
            double raw = position * colorCount;
            
            double rounded = Math.Round(raw);
            // Snaps values within rounding error of a whole slot, so a step landing at
            // 0.9999999999 shows slot 1 and not slot 0 at almost full blend.
            if (Math.Abs(raw - rounded) < 1e-9) raw = rounded;

            // The modulo guards a position of 1.0 turning into an index past the end.
            int colorIndex = (int)raw % colorCount;
            
            double fraction = raw - Math.Floor(raw);
            
            var current = colors[colorIndex];
            var next = colors[(colorIndex + 1) % colorCount];

            // With smoothing of 1 the colour blends across the whole slot.
            if (smoothing >= 1.0)
                return Lerp(current, next, fraction);

            // With smoothing 0.25 the colour holds until 75% of the slot and then fades over the
            // last quarter. With smoothing 0 or less it never fades.
            double fadeStart = 1.0 - smoothing;
            if (smoothing <= 0 || fraction <= fadeStart)
                return current;

            double t = (fraction - fadeStart) / smoothing;
            return Lerp(current, next, t);
        }

        private static (double red, double green, double blue) Lerp(
            (double red, double green, double blue) a,
            (double red, double green, double blue) b,
            double t) =>
            (a.red + (b.red - a.red) * t,
             a.green + (b.green - a.green) * t,
             a.blue + (b.blue - a.blue) * t);

        protected override void NextFrame()
        {
            if (pendingReset)
            {
                pendingReset = false;
                patternPosition = 0;
            }

            // Takes the queued steps and clears them in one atomic step, so a trigger arriving at
            // the same moment is kept for the next frame.
            int steps = Interlocked.Exchange(ref pendingSteps, 0);

            if (steps > 0)
            {
                // One step moves patternPosition by one slot, 1/colorCount; steps queued
                // since the last frame are applied together.
                double slot = 1.0 / Math.Max(colors.Count, 1);
                // The double modulo keeps the result in [0, 1) even if the sum is negative.
                patternPosition = ((patternPosition + steps * slot) % 1.0 + 1.0) % 1.0;
            }

            // Each frame restarts the per-fixture offsets at the shared position.
            x = patternPosition;
        }
    }
}

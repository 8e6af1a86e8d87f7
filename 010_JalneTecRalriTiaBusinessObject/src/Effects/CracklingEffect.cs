/*
 * Makes a random flicker that dims a fixture's intensity. NextFrame picks one flicker value per
 * tick, 0 to 1, and ApplyToModifier reads it for every fixture, scaling the source intensity by 1
 * − depth × (1 − flicker). A flicker near 1 leaves the light almost untouched, and one near 0 dims
 * it by the full depth. Once started, a burst runs for several ticks of deep, uneven dips.
 */
using System;

namespace JalneTec.RalriTia.BusinessObject.Effects
{
    public class CracklingEffect : EffectGenerator
    {
        private readonly double amount;
        private readonly double activity;
        private double currentFlicker;
        private int burstFramesRemaining;
        private readonly Random random = new Random();

        public CracklingEffect(double patternSpeed = 0.02,
            double activity = 0.5,
            double amount = 1.0) : base(patternSpeed)
        {
            this.activity = activity;
            this.amount = amount;
        }

        public override void ApplyToModifier(FixtureModifier sourceModifier,
            FixtureModifier modifier, double dimmer)
        {
            modifier.Intensity = Clamp(
                sourceModifier.Intensity * (1.0 - Depth(dimmer, amount) * (1.0 - currentFlicker)),
                0, 1);
        }

        protected override void NextFrame()
        {
            if (burstFramesRemaining > 0)
            {
                burstFramesRemaining--;

                // Within a burst, about 30% of ticks flare to 0.30–0.70 and the rest stay dark at
                // 0–0.15.
                if (random.NextDouble() < 0.30)
                    currentFlicker = 0.30 + random.NextDouble() * 0.40;
                else
                    currentFlicker = random.NextDouble() * 0.15;

                return;
            }

            double roll = random.NextDouble();
            // Both thresholds grow with activity and SpeedScale. With activity 0.5 and a
            // SpeedScale of 1, a roll under 0.075 starts a burst, a roll from 0.075 to 0.15 gives
            // a single partial dip, and anything higher holds near full at 0.92–1.0.
            double burstThreshold = activity * 0.15 * SpeedScale;
            double partialThreshold = activity * 0.30 * SpeedScale;

            if (roll < burstThreshold)
            {
                // Next(6) gives 0–5, so a burst lasts 2–7 more ticks.
                burstFramesRemaining = 2 + random.Next(6);
                currentFlicker = random.NextDouble() * 0.20;
            }
            else if (roll < partialThreshold)
            {
                currentFlicker = 0.20 + random.NextDouble() * 0.30;
            }
            else
            {
                currentFlicker = 0.92 + random.NextDouble() * 0.08;
            }
        }
    }
}

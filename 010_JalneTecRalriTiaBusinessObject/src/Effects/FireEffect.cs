using JalneTec.RalriTia.Common;

namespace JalneTec.RalriTia.BusinessObject.Effects;

/// <summary>
/// Turbulent flame-light generator. Intensity is a stochastic walk driven by a damped spring:
/// random flare impulses feed a velocity that decays, so intensity snaps between a calm
/// middle band and short flare excursions instead of drifting smoothly. Rare deep dips stand
/// in for live fire's unstable lean. Heat colors draw from a narrow orange-to-yellow hue span
/// with its own small wander on top, keeping multiple fixtures close in one hue family.
/// </summary>
public class FireEffect(
   double patternSpeed = 0.02,
   double turbulence = 0.5,
   double amount = 1)
   : EffectGenerator(patternSpeed, 1)
{
      private readonly double amount = amount;
      private readonly double turbulence = turbulence;
      private double velocity;
      private readonly System.Random random = new();

      //  Start from the band's neutral middle, not black, so the base look is present
      //  frames before the first flicker roll arms.
      private double currentIntensity = 0.8;
      private double targetIntensity = 0.8;

      //  Start inside the hue span (0.02..0.12 orange-red to yellow).
      private double currentHue = 0.08;
      private double targetHue = 0.08;

      public override void ApplyToModifier( FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer )
      {
         // The Depth result scales how far currentIntensity pulls the source down. With a Depth of
         // 0.5 and a currentIntensity of 0.6, the output is source × (1 − 0.5 × 0.4) = source ×
         // 0.8. The clamp holds the result in 0..1.
         modifier.Intensity = EffectGenerator.Clamp( sourceModifier.Intensity * ( 1.0 - EffectGenerator.Depth( dimmer, this.amount ) * ( 1.0 - this.currentIntensity ) ), 0, 1 );

         var rgb = ColorExtensions.HSL2RGB_float( this.currentHue, 1.0, 0.5 );
         // The colour blend uses Depth(dimmer, 1), not this.amount, so amount scales only the
         // intensity pull and never the hue.
         modifier.Red = sourceModifier.Red + EffectGenerator.Depth( dimmer, 1 ) * ( rgb.red - sourceModifier.Red );
         modifier.Green = sourceModifier.Green + EffectGenerator.Depth( dimmer, 1 ) * ( rgb.green - sourceModifier.Green );
         modifier.Blue = sourceModifier.Blue + EffectGenerator.Depth( dimmer, 1 ) * ( rgb.blue - sourceModifier.Blue );
      }

      protected override void NextFrame()
      {
         //  Flare trigger: turbulence scales how often new targets are drawn, and how many
         //  of them are deep dips.
         if( this.random.NextDouble() < ( 0.2 + this.turbulence * 0.3 ) * this.SpeedScale )
         {
            // At turbulence 0.5, each draw becomes a deep dip with chance 0.05. Dips span
            // 0.25..0.55 and stop where the calm 0.55..1 band starts.
            if( this.random.NextDouble() < 0.1 * this.turbulence )
            {
               this.targetIntensity = 0.25 + ( this.random.NextDouble() * 0.3 ); //  the occasional deep dip
            }
            else
            {
               this.targetIntensity = 0.55 + ( this.random.NextDouble() * 0.45 ); //  calm to bright flare
            }
         }

         //  Each frame the flare impulse pushes intensity toward the target, and the
         //  velocity decays: snap followed by a short settle, not a creep.
         var impulse = 0.1 + this.turbulence * 0.15;
         this.velocity += ( this.targetIntensity - this.currentIntensity ) * impulse;
         // The damping runs after the impulse, so the push added this frame is halved at once.
         // With turbulence 0.5 (impulse 0.175), a gap of 0.2 and zero velocity, velocity becomes
         // 0.035 × 0.55 ≈ 0.019.
         this.velocity *= 0.55;
         this.velocity += ( this.random.NextDouble() - 0.5 ) * 0.03 * this.turbulence;
         // The spring and jitter can overshoot, so the clamp keeps currentIntensity in 0..1.
         // Velocity is not reset when the clamp bites.
         this.currentIntensity = EffectGenerator.Clamp( this.currentIntensity + this.velocity, 0, 1 );

         //  Hue wander: occasionally pick a new target inside the narrow heat span, then ease
         //  toward it. The band stays orange-red through yellow; it never leaves the family.
         if( this.random.NextDouble() < 0.15 )
         {
            this.targetHue = 0.02 + ( this.random.NextDouble() * 0.1 );
         }
         // Each frame covers 10% of the remaining gap. This convex step keeps the hue between its
         // start and the target, so it stays inside 0.02..0.12.
         this.currentHue += ( this.targetHue - this.currentHue ) * 0.1;
      }
}

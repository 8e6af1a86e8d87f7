namespace JalneTec.RalriTia.BusinessObject.Effects;

/// <summary>
/// Subtle intensity micro-flicker: a stochastic walk driven by a damped spring.
/// Random flicker impulses feed a velocity that decays, so intensity snaps between a near
/// full plateau and deeper dips instead of smoothly drifting. A rare heavy dip stands in
/// for a light briefly flicking off.
/// </summary>
public class FlickeringEffect(
   double patternSpeed = 0.02,
   double turbulence = 0.5,
   double amount = 0.3)
   : EffectGenerator(patternSpeed, 1)
{
      private readonly double amount = amount;
      private readonly double turbulence = turbulence;
      private double velocity;
      private readonly System.Random random = new();
      private double currentIntensity = 1.0;
      private double targetIntensity = 1.0;

      public override void ApplyToModifier( FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer )
      {
         // With the default amount of 0.3 the fixture keeps most of its level. A Depth of 0.3 and
         // a heavy dip to 0.05 give source × (1 − 0.3 × 0.95) ≈ source × 0.715.
         modifier.Intensity = EffectGenerator.Clamp( sourceModifier.Intensity * ( 1.0 - EffectGenerator.Depth( dimmer, this.amount ) * ( 1.0 - this.currentIntensity ) ), 0, 1 );
      }

      protected override void NextFrame()
      {
         //  Flicker trigger: turbulence scales how often new targets are drawn, and how many
         //  of them are heavy dips.
         if( this.random.NextDouble() < ( 0.15 + this.turbulence * 0.25 ) * this.SpeedScale )
         {
            // At turbulence 0.5, each draw becomes a heavy dip with chance 0.04.
            if( this.random.NextDouble() < 0.08 * this.turbulence )
            {
               this.targetIntensity = 0.05 + ( this.random.NextDouble() * 0.25 ); //  the occasional heavy dip
            }
            else
            {
               this.targetIntensity = 0.3 + ( this.random.NextDouble() * 0.7 ); //  near-full to partially dimmed
            }
         }

         //  Each frame the flicker impulse pushes intensity toward the target, and the
         //  velocity decays: snap followed by a short settle, not a creep.
         var impulse = 0.15 + ( this.turbulence * 0.25 );
         this.velocity += ( this.targetIntensity - this.currentIntensity ) * impulse;
         // The damping is stronger than FireEffect's 0.55, so each flicker settles in fewer
         // frames.
         this.velocity *= 0.45;
         this.velocity += ( this.random.NextDouble() - 0.5 ) * 0.05 * this.turbulence;
         this.currentIntensity = EffectGenerator.Clamp( this.currentIntensity + this.velocity, 0, 1 );
      }
}

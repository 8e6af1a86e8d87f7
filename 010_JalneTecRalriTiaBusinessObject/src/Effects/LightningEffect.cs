namespace JalneTec.RalriTia.BusinessObject.Effects;

/// <summary>
/// Thunder-lightning flash effect: intensity is pinned at 0 between strikes; a strike
/// trigger fires a short flash burst whose intensity decays geometrically and sparks
/// occasional restrikes, then exits to zero. A short cooldown follows each burst so no
/// strike is back-to-back.
/// </summary>
public class LightningEffect(
   double patternSpeed = 0.02,
   double strikeChance = 0.03,
   double amount = 1)
   : EffectGenerator(patternSpeed, 1)
{
      private readonly double amount = amount;
      private readonly double strikeChance = strikeChance;
      private double flashIntensity;
      private int flashFramesRemaining;
      private int cooldownFrames;
      private readonly System.Random random = new();

      public override void ApplyToModifier( FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer )
      {
         var intensity = this.flashIntensity;
         // Between strikes flashIntensity is 0, so the fixture drops by the full Depth factor
         // rather than holding its level.
         modifier.Intensity = EffectGenerator.Clamp( sourceModifier.Intensity * ( 1.0 - EffectGenerator.Depth( dimmer, this.amount ) * ( 1.0 - intensity ) ), 0, 1 );
      }

      protected override void NextFrame()
      {
         // Cooldown is checked first, so no strike can be rolled until it has run out.
         if( this.cooldownFrames > 0 )
         {
            --this.cooldownFrames;
            this.flashIntensity = 0;
            return;
         }

         if( this.flashFramesRemaining > 0 )
         {
            --this.flashFramesRemaining;

            //  Chance for a restrike within the burst: a fresh peak instead of a decay step,
            //  making the strike look structured rather than a single hit
            if( this.flashFramesRemaining > 0 && this.random.NextDouble() < 0.3 )
            {
               this.flashIntensity = 0.7 + ( this.random.NextDouble() * 0.3 );
            }
            else
            {
               this.flashIntensity *= 0.5;
            }

            if( this.flashFramesRemaining == 0 )
            {
               // Random.Next(5) returns 0..4, so the cooldown lasts 3..7 frames. The burst length
               // on the strike below uses the same range.
               this.cooldownFrames = 3 + this.random.Next( 5 );
            }
            return;
         }

         //  Higher speed makes a new strike more likely each frame
         if( this.random.NextDouble() < this.strikeChance * this.SpeedScale )
         {
            this.flashIntensity = 0.85 + ( this.random.NextDouble() * 0.15 );
            this.flashFramesRemaining = 3 + this.random.Next( 5 );
         }
         else
         {
            this.flashIntensity = 0;
         }
      }
}

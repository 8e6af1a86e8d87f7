using JalneTec.RalriTia.Common;

namespace JalneTec.RalriTia.BusinessObject.Effects;

/// <summary>
/// Hue per fixture: each tick restarts the hue at the pattern position, and each fixture call moves
/// it on by colorSpread.
/// </summary>
public class RainbowEffect : EffectGenerator
{
      private double hue;
      private double colorSpread;

      public RainbowEffect(
         double patternSpeed = 0.02,
         double colorSpread = 0.02)
         : base( patternSpeed, 1 )
      {
         this.colorSpread = colorSpread;
      }

      public override void ApplyToModifier( FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer )
      {
         var rgb = ColorExtensions.HSL2RGB_float( this.hue, 1.0, 0.5 );
         // The hue advances per ApplyToModifier call, so call order sets each fixture's colour.
         // The default 0.02 spreads 50 fixtures over the full wheel.
         this.hue += this.colorSpread; //  Next fixture in line gets the next hue
         if( this.hue >= 1 )
         {
            // The hue resets to 0 instead of wrapping, so any overshoot is dropped. For example,
            // 0.99 + 0.02 gives 0, not 0.01.
            this.hue = 0;
         }

         //  Blend from the source color toward the rainbow color by the dimmer depth
         modifier.Red = sourceModifier.Red + EffectGenerator.Depth( dimmer, 1 ) * ( rgb.red - sourceModifier.Red );
         modifier.Green = sourceModifier.Green + EffectGenerator.Depth( dimmer, 1 ) * ( rgb.green - sourceModifier.Green );
         modifier.Blue = sourceModifier.Blue + EffectGenerator.Depth( dimmer, 1 ) * ( rgb.blue - sourceModifier.Blue );
      }

      protected override void NextFrame()
      {
         this.hue = this.patternPosition; //  Synchronize hue with pattern position
      }
}

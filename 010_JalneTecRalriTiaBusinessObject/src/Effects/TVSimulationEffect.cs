namespace JalneTec.RalriTia.BusinessObject.Effects;

/// <summary>
/// The flicker of a television in a dark room: the colour and brightness jump to a new random
/// scene now and then and wander a little in between.
/// </summary>
public class TVSimulationEffect(
   double patternSpeed = 0.02,
   double changeRate = 0.5,
   double amount = 1.0,
   int? seed = null)
   : EffectGenerator(patternSpeed, 1)
{
   private readonly double changeRate = EffectGenerator.Clamp(changeRate, 0, 1);
   private readonly double amount = EffectGenerator.Clamp(amount, 0, 1);
   private readonly System.Random random = seed.HasValue ? new System.Random(seed.Value) : new System.Random();
   private (double red, double green, double blue) color = (0.6, 0.7, 1.0);
   private double brightness = 0.7;
   private double flicker = 1.0;

   public override void ApplyToModifier(FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer)
   {
      var depth = EffectGenerator.Depth(dimmer, this.amount);
      modifier.Red = sourceModifier.Red + depth * (this.color.red - sourceModifier.Red);
      modifier.Green = sourceModifier.Green + depth * (this.color.green - sourceModifier.Green);
      modifier.Blue = sourceModifier.Blue + depth * (this.color.blue - sourceModifier.Blue);
      modifier.Intensity = EffectGenerator.Clamp(sourceModifier.Intensity * (1.0 - depth * (1.0 - this.brightness * this.flicker)), 0, 1);
   }

   protected override void NextFrame()
   {
      // A scene cut: up to about two a second at full change rate.
      if (this.random.NextDouble() < this.changeRate * 0.05 * this.SpeedScale)
      {
         // Mostly cool, bluish tones with the odd warm scene.
         var warm = this.random.NextDouble() < 0.25;
         this.color = warm
            ? (0.8 + this.random.NextDouble() * 0.2, 0.5 + this.random.NextDouble() * 0.3, 0.3 + this.random.NextDouble() * 0.3)
            : (0.3 + this.random.NextDouble() * 0.4, 0.4 + this.random.NextDouble() * 0.4, 0.7 + this.random.NextDouble() * 0.3);
         this.brightness = 0.3 + this.random.NextDouble() * 0.7;
      }

      // Small frame-to-frame wander of the picture.
      this.flicker = EffectGenerator.Clamp(this.flicker + (this.random.NextDouble() - 0.5) * 0.1, 0.85, 1.0);
   }
}

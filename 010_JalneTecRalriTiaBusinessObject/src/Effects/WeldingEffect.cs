namespace JalneTec.RalriTia.BusinessObject.Effects;

/// <summary>
/// An arc welder: bursts of hard blue-white flicker with dark pauses in between; the frequency
/// sets how often a burst starts.
/// </summary>
public class WeldingEffect(
   double patternSpeed = 0.02,
   double frequency = 0.5,
   double amount = 1.0,
   int? seed = null)
   : EffectGenerator(patternSpeed, 1)
{
   private static readonly (double red, double green, double blue) ArcColor = (0.75, 0.85, 1.0);

   private readonly double frequency = EffectGenerator.Clamp(frequency, 0, 1);
   private readonly double amount = EffectGenerator.Clamp(amount, 0, 1);
   private readonly System.Random random = seed.HasValue ? new System.Random(seed.Value) : new System.Random();
   private int burstFramesRemaining;
   private double level;

   public override void ApplyToModifier(FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer)
   {
      var depth = EffectGenerator.Depth(dimmer, this.amount);
      modifier.Red = sourceModifier.Red + depth * (ArcColor.red - sourceModifier.Red);
      modifier.Green = sourceModifier.Green + depth * (ArcColor.green - sourceModifier.Green);
      modifier.Blue = sourceModifier.Blue + depth * (ArcColor.blue - sourceModifier.Blue);
      modifier.Intensity = EffectGenerator.Clamp(sourceModifier.Intensity * (1.0 - depth * (1.0 - this.level)), 0, 1);
   }

   protected override void NextFrame()
   {
      if (this.burstFramesRemaining > 0)
      {
         --this.burstFramesRemaining;
         // The arc sputters between half and full brightness, with the odd dropout.
         this.level = this.random.NextDouble() < 0.1 ? 0.0 : 0.5 + this.random.NextDouble() * 0.5;
         return;
      }

      this.level = 0;
      if (this.random.NextDouble() < this.frequency * 0.05 * this.SpeedScale)
      {
         // A burst lasts 0.5 to 3 seconds.
         this.burstFramesRemaining = 20 + this.random.Next(100);
      }
   }
}

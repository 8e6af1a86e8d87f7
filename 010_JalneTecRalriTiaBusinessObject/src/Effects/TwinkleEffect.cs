using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject.Effects;

/// <summary>
/// Random fixtures sparkle with the level of one audio band: the louder the band, the more
/// sparks; each spark fades out by the decay. Below the gate nothing sparkles.
/// </summary>
public class TwinkleEffect(
   double band = 4,
   double density = 0.5,
   double gate = 0.1,
   double decay = 0.3,
   double amount = 1.0,
   int? seed = null)
   : EffectGenerator(0, 1)
{
   public const int MaxFixtures = 512;

   private readonly AudioBands band = (AudioBands)EffectGenerator.Clamp((int)band, 0, 6);
   private readonly double density = EffectGenerator.Clamp(density, 0, 1);
   private readonly double gate = EffectGenerator.Clamp(gate, 0, 1);
   private readonly double decay = EffectGenerator.Clamp(decay, 0, 1);
   private readonly double amount = EffectGenerator.Clamp(amount, 0, 1);
   private readonly System.Random random = seed.HasValue ? new System.Random(seed.Value) : new System.Random();
   private readonly double[] levels = new double[MaxFixtures];
   private double latestLevel; //  band level, set off the generation thread
   private int fixtureIndex;   //  cursor within the current tick, reset in NextFrame
   private int fixtureCount;   //  fixtures seen last tick

   public override void OnAudioFrame(AudioAnalysisFrame frame)
   {
      this.latestLevel = frame.GetBand(this.band);
   }

   protected override bool UsesAudioAnalysis => true;

   public override void ApplyToModifier(FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer)
   {
      var level = this.levels[this.fixtureIndex % MaxFixtures];
      ++this.fixtureIndex;
      modifier.Intensity = EffectGenerator.Clamp(sourceModifier.Intensity * (1.0 - EffectGenerator.Depth(dimmer, this.amount) * (1.0 - level)), 0, 1);
   }

   protected override void NextFrame()
   {
      this.fixtureCount = System.Math.Min(this.fixtureIndex, MaxFixtures);
      this.fixtureIndex = 0;

      // The decay time runs from 50 ms to 1 s.
      var decayFactor = System.Math.Exp(-OutputFrameMs / (50.0 + this.decay * 950.0));
      var level = this.latestLevel;
      var chance = level < this.gate ? 0.0 : this.density * level;
      for (var i = 0; i < this.fixtureCount; ++i)
      {
         this.levels[i] *= decayFactor;
         if (this.random.NextDouble() < chance)
            this.levels[i] = 1.0;
      }
   }

}

using JalneTec.WelvaLio.Contract;
using System;

namespace JalneTec.RalriTia.BusinessObject.Effects;

/// <summary>
/// Spatial visualizer: a window of audio band levels painted across the layer. Each fixture
/// reads the attack/release-enveloped level of the band assigned to its position; positions
/// advance by the spread from fixture to fixture within a tick. The effect always asks for
/// the per-frame analysis publish (UsesAudioAnalysis).
/// </summary>
public class SpectrumEffect : EffectGenerator
{
   //  The six bands of the analysis frame form one line; positions between two bands
   //  interpolate between them.
   public const int BandCount = 6;

   public enum SpectrumShape
   {
      //  Low bands first along the line
      Forward = 0,
      //  High bands first
      Backward = 1,
      //  Low bands in the middle, high bands toward both edges
      CenterOut = 2
   }

   public const double DefaultSpread = 1.0 / BandCount;

   private readonly double spread;
   private readonly SpectrumShape shape;
   private readonly double gain;
   private readonly double attack;
   private readonly double release;
   private readonly double amount;

   //  Raw band levels - set off the generation thread; envelopes owned by the generation thread only
   private readonly double[] latestLevels = new double[BandCount];
   private readonly double[] envelopes = new double[BandCount];
   private double x; //  position of the next fixture within this tick

   /// <summary>
   /// A pattern speed of 0 is passed, so fixture positions come only from spread and the per-tick
   /// restart of x.
   /// </summary>
   public SpectrumEffect(
      double spread = DefaultSpread,
      SpectrumShape shape = SpectrumShape.Forward,
      double gain = 0.5,
      double attack = 0.1,
      double release = 0.3,
      double amount = 1.0)
      : base(0.0, 1)
   {
            // The lower bound keeps x advancing between fixtures.
            this.spread = EffectGenerator.Clamp(spread, 0.001, 1.0);
            this.shape = shape;
            this.gain = EffectGenerator.Clamp(gain, 0, 1);
            this.attack = EffectGenerator.Clamp(attack, 0, 1);
            this.release = EffectGenerator.Clamp(release, 0, 1);
            this.amount = EffectGenerator.Clamp(amount, 0, 1);
   }

   protected override bool UsesAudioAnalysis => true;

   public override void OnAudioFrame(AudioAnalysisFrame frame)
   {
      //  One analyzed frame in, one set of band levels out, in AudioBands order.
      for (var i = 0; i < BandCount; ++i)
      {
         this.latestLevels[i] = frame.GetBand((AudioBands)i);
      }
   }

   /// <summary>
   /// Envelope level of one of the six bands, 0..1.
   /// </summary>
   public double GetBandLevel(int band) => this.envelopes[band];

   /// <summary>
   /// Band coordinate (0..5, fractional) for a position: 6 times the position for Forward,
   /// its mirror for Backward and a doubled distance from the middle for CenterOut.
   /// Clamped into the 0..5 band line.
   /// </summary>
   public static double BandCoordinate(double position, SpectrumShape shape, double spread)
   {
      var p = EffectGenerator.Clamp(position, 0, 1);
      switch (shape)
      {
         case SpectrumShape.Backward:
            // With a spread of 1/6, position 0 maps to band 5 and position 5/6 to band 0.
            return EffectGenerator.Clamp((1.0 - spread - p) * BandCount, 0, 5);
         case SpectrumShape.CenterOut:
         {
            // d is the distance of the fixture window's centre from the middle, doubled into 0..1.
            // With a spread of 1/6, position 0 gives 5 and position 5/12 gives 0.
            var d = Math.Abs(p + (spread / 2.0) - 0.5) * 2.0;
            var denom = 1.0 - (2.0 * spread);
            // With a spread of 0.5 or more the denominator is 0 or negative, so every position
            // reads band 0.
            return denom <= 0 ? 0 : EffectGenerator.Clamp(((d - spread) / denom) * (BandCount - 1), 0, 5);
         }
         default: //  Forward
            // For example, position 0.5 gives band coordinate 3.
            return EffectGenerator.Clamp(p * BandCount, 0, 5);
      }
   }

   /// <summary>
   /// Window level at a position, 0..1: linear interpolation of the two bands the window
   /// covers there (clamped at the ends of the line).
   /// </summary>
   public double LevelAt(double position)
   {
      var coordinate = BandCoordinate(position, this.shape, this.spread);
            var index = (int)coordinate;
            var fraction = coordinate - index;
            // The coordinate is clamped to 0..5, so only band 5 lacks an upper neighbour to
            // interpolate with.
            if (index >= BandCount - 1)
            {
                return this.envelopes[BandCount - 1];
            }

            // For example, a coordinate of 2.25 gives 0.75 × band 2 + 0.25 × band 3.
            return this.envelopes[index] + ((this.envelopes[index + 1] - this.envelopes[index]) * fraction);
   }

   public override void ApplyToModifier(FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer)
   {
            var position = this.x;
            this.x += this.spread;
            // The tolerance catches sums that drift just under 1, such as six steps of 1/6. Max
            // stops the result going slightly negative.
            if (this.x >= 1.0 - 1e-9)
            {
                this.x = Math.Max(this.x - 1.0, 0);
            }

      var intensity = this.LevelAt(position);
      modifier.Intensity = EffectGenerator.Clamp(sourceModifier.Intensity * (1.0 - EffectGenerator.Depth(dimmer, this.amount) * (1.0 - intensity)), 0, 1);
   }

   protected override void NextFrame()
   {
      //  Per-band attack/release smoothing, once per generation tick (one analyzed frame).
      //  Time constants in the same units as SoundReactiveEffect.
      var attackTick = 1.0 - Math.Exp(-25.0 / (1.0 + (this.attack * 300.0)));
      var releaseTick = 1.0 - Math.Exp(-25.0 / (20.0 + (this.release * 1200.0)));
      for (var band = 0; band < BandCount; ++band)
      {
         var target = Math.Clamp(this.latestLevels[band] * (this.gain * 2.0), 0, 1);
         var envelope = this.envelopes[band];
         envelope += (target - envelope) * (target > envelope ? attackTick : releaseTick);
         this.envelopes[band] = envelope;
      }

      this.x = 0; //  the window restarts at the first fixture each tick
   }
}

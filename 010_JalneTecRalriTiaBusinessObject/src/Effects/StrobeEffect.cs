using System.Threading;

namespace JalneTec.RalriTia.BusinessObject.Effects;

/// <summary>
/// Short full-intensity flashes with the light dropped in between: at a free-running rate, or on
/// the downbeat, on every beat, on audio triggers or on external triggers.
/// </summary>
public class StrobeEffect(
   double patternSpeed = 0.02,
   double rate = 0.5,
   double amount = 1.0,
   StrobeEffect.StrobeSyncMode syncMode = StrobeEffect.StrobeSyncMode.Internal)
   : EffectGenerator(patternSpeed, 1)
{
   public enum StrobeSyncMode
   {
      Internal = 0,
      Beat = 1,
      BeatStep = 2,
      AudioTrigger = 3,
      ExternalTrigger = 4
   }

   /// <summary>Rate 0..1 maps onto 0.5..25 flashes a second.</summary>
   private const double MinHz = 0.5;
   private const double MaxHz = 25.0;

   private readonly double amount = EffectGenerator.Clamp(amount, 0, 1);
   private readonly double hz = MinHz + EffectGenerator.Clamp(rate, 0, 1) * (MaxHz - MinHz);
   private double cycle;
   private int pendingFlashes;
   private bool on;

   public override void OnBeat(int beatNumber, double bpm)
   {
      if (syncMode == StrobeSyncMode.BeatStep || (syncMode == StrobeSyncMode.Beat && beatNumber == 1))
         Interlocked.Increment(ref this.pendingFlashes);
   }

   public override void OnAudioTrigger(double strength)
   {
      if (syncMode == StrobeSyncMode.AudioTrigger)
         Interlocked.Increment(ref this.pendingFlashes);
   }

   public override void OnExternalTrigger(double strength)
   {
      if (syncMode == StrobeSyncMode.ExternalTrigger)
         Interlocked.Increment(ref this.pendingFlashes);
   }

   protected override bool UsesAudioAnalysis => syncMode == StrobeSyncMode.AudioTrigger;

   public override void ApplyToModifier(FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer)
   {
      // A flash keeps the source level; between flashes the level drops by the effect depth.
      modifier.Intensity = this.on
         ? sourceModifier.Intensity
         : EffectGenerator.Clamp(sourceModifier.Intensity * (1.0 - EffectGenerator.Depth(dimmer, this.amount)), 0, 1);
   }

   protected override void NextFrame()
   {
      if (syncMode == StrobeSyncMode.Internal)
      {
         // One frame on at the start of every cycle.
         this.cycle += this.hz * OutputFrameMs / 1000.0 * this.SpeedScale;
         this.on = this.cycle >= 1.0;
         if (this.on)
            this.cycle %= 1.0;
         return;
      }

      this.on = Interlocked.Exchange(ref this.pendingFlashes, 0) > 0;
   }
}

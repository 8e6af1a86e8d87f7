using JalneTec.WelvaLio.Contract;
using System;

namespace JalneTec.RalriTia.BusinessObject.Effects;

/// <summary>
/// Continuous intensity driven by one band of the audio analysis frame: attack/release
/// envelope follower with a noise gate and gain. Runs inside the normal generation tick,
/// reading the latest analyzed band level; the effect always asks for the per-frame
/// analysis publish (UsesAudioAnalysis).
/// </summary>
public class SoundReactiveEffect(
   double patternSpeed = 0.02,
   double band = 0.0,
   double gain = 0.5,
   double attack = 0.1,
   double release = 0.3,
   double gate = 0.0,
   double amount = 1.0)
   : EffectGenerator(patternSpeed, 1)
{
      //  Envelope timing: one 25 ms step per generation tick
      private const double FrameMs = 25.0;

      /// <summary>
      /// The (int) cast truncates, so a band of 2.7 selects band 2. The clamp keeps the cast inside
      /// 0..6.
      /// </summary>
      private readonly AudioBands band = (AudioBands)EffectGenerator.Clamp((int)band, 0, 6);
      private readonly double gain = EffectGenerator.Clamp(gain, 0, 1);
      private readonly double attack = EffectGenerator.Clamp(attack, 0, 1);
      private readonly double release = EffectGenerator.Clamp(release, 0, 1);
      private readonly double gate = EffectGenerator.Clamp(gate, 0, 1);
      private readonly double amount = EffectGenerator.Clamp(amount, 0, 1);
      private double latestLevel; //  raw selected band level; set off the generation thread
      private double envelope;    //  gated, gained, smoothed 0..1; owned by the generation thread

      public override void OnAudioFrame(AudioAnalysisFrame frame)
      {
         this.latestLevel = frame.GetBand(this.band);
      }

      protected override bool UsesAudioAnalysis => true;

      public override void ApplyToModifier(FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer)
      {
         modifier.Intensity = EffectGenerator.Clamp(sourceModifier.Intensity * (1.0 - EffectGenerator.Depth(dimmer, this.amount) * (1.0 - this.envelope)), 0, 1);
      }

      protected override void NextFrame()
      {
         //  Gained and gated level as the envelope target
         var target = Math.Clamp(this.latestLevel * (this.gain * 2.0), 0, 1);
         // The gate is compared after gain, so raising the gain lets quieter levels through.
         if (target < this.gate)
         {
            target = 0;
         }

         //  Attack/release time constants in ms, one FrameMs step per tick
         var tauMs = target > this.envelope
            ? 1.0 + (this.attack * 300.0)
            : 20.0 + (this.release * 1200.0);
         this.envelope += (target - this.envelope) * (1.0 - Math.Exp(-FrameMs / tauMs));
      }
}

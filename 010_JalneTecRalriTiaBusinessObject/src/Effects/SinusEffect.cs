using System;

namespace JalneTec.RalriTia.BusinessObject.Effects;

public class SinusEffect : EffectGenerator
{
      //  Fixed evaluation rate for the bar-locked mode
      private const double OutputFps = 40.0;
      private const int BeatsPerBar = 4; //  supported time signature: 4/4 only

      //  PerFixture staggers a traveling wave using Spread; Synchronized drives every
      //  fixture from the shared ping-pong position so they breathe in lockstep
      public enum SinusApplyMode
      {
         PerFixture = 0,
         Synchronized = 1
      }

      //  Restart-timing source; ResetOn* keep internal speed, OneCyclePerBar locks the
      //  period to one bar
      public enum SinusSyncMode
      {
         Internal = 0,
         ResetOnDownbeat = 1,             //  restart on beat 1 of the bar
         OneCyclePerBar = 2,              //  speed locked to one cycle per 4/4 bar
         ResetOnAudioTrigger = 3,         //  restart on analyzed audio onsets
         ResetOnExternalTrigger = 4       //  restart on an external trigger
      }

      private readonly double spread;
      private readonly double amount;
      private readonly SinusApplyMode applyMode;
      private readonly SinusSyncMode syncMode;
      private double x;
      private double currentBpm = 120.0; //  last bpm known through OnBeat
      private volatile bool pendingReset;

      private static bool IsSpeedLocked( SinusSyncMode m ) => m == SinusSyncMode.OneCyclePerBar;

      public SinusEffect(
         double patternSpeed = 0.02,
         double spread = 0.02,
         double amount = 1,
         SinusApplyMode applyMode = SinusApplyMode.PerFixture,
         SinusSyncMode syncMode = SinusSyncMode.Internal)
         : base( IsSpeedLocked( syncMode ) ? 0.0 : patternSpeed, 1 )
      {
         this.spread = spread;
         this.amount = amount;
         this.applyMode = applyMode;
         this.syncMode = syncMode;
      }

      public override void OnBeat( int beatNumber, double bpm )
      {
         this.currentBpm = bpm;
         if( this.syncMode == SinusSyncMode.ResetOnDownbeat && beatNumber == 1 )
         {
            this.pendingReset = true;
         }
      }

      public override void OnAudioTrigger( double strength )
      {
         if( this.syncMode == SinusSyncMode.ResetOnAudioTrigger )
         {
            this.pendingReset = true;
         }
      }

      public override void OnExternalTrigger( double strength )
      {
         if( this.syncMode == SinusSyncMode.ResetOnExternalTrigger )
         {
            this.pendingReset = true;
         }
      }

      //  Only the audio trigger mode needs the per-frame analysis publish.
      protected override bool UsesAudioAnalysis => this.syncMode == SinusSyncMode.ResetOnAudioTrigger;

      public override void ApplyToModifier( FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer )
      {
         if( this.applyMode == SinusApplyMode.Synchronized )
         {
            //  Every fixture follows the shared ping-pong position, so the pattern
            //  breathes in phase across the whole layer.
            var value = Easing.SinInOut.Ease( this.pingPongPosition );
            modifier.Intensity = sourceModifier.Intensity * ( 1.0 - EffectGenerator.Depth( dimmer, this.amount ) * value );
            return;
         }

         //  PerFixture: value peaks at x = 0.5, where x is the effect phase plus the
         //  fixture's offset in units of spread.
         var encoded = -Math.Cos( Math.PI * this.x * 2.0 ) / 2.0 + 0.5;
         modifier.Intensity = EffectGenerator.Clamp( sourceModifier.Intensity * ( 1.0 - EffectGenerator.Depth( dimmer, this.amount ) * encoded ), 0, 1 );
         // x advances per ApplyToModifier call, so the wave's spatial order follows fixture call
         // order. At spread 0.02, 50 fixtures span one period.
         this.x += this.spread; //  Next fixture in line is offset by the spread
         if( this.x >= 1.0 )
         {
            // The reset to 0 drops any overshoot past 1, so with a spread that does not divide 1,
            // the wave restarts early.
            this.x = 0;
         }
      }

      protected override void NextFrame()
      {
         var recalcClock = false;

         //  Consume the pending reset
         if( this.pendingReset )
         {
            this.patternPosition = 0;
            this.pendingReset = false;
            recalcClock = true;
         }

         //  One cycle per 4/4 bar: bpm / 60 beats per second over BeatsPerBar beats,
         //  advanced once per frame at OutputFps
         if( IsSpeedLocked( this.syncMode ) )
         {
            // At 120 bpm: 2 beats/s ÷ 4 = 0.5 cycles/s, ÷ 40 = 0.0125 per frame, which is 80
            // frames or 2 s per bar.
            var step = this.currentBpm / 60.0 / BeatsPerBar / OutputFps;
            this.patternPosition = ( this.patternPosition + step ) % 1.0;
            recalcClock = true;
         }

         if( recalcClock )
         {
            this.CalcPosition();
         }
         // This must run after the reset and the bar step, so the first fixture of this tick uses
         // the updated phase.
         this.x = this.patternPosition; //  the first fixture starts at the effect phase
      }
}

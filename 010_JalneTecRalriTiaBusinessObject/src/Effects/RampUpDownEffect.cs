namespace JalneTec.RalriTia.BusinessObject.Effects;

public class RampUpDownEffect : EffectGenerator
{
      //  Fixed evaluation rate for the bar-locked mode
      private const double OutputFps = 40.0;
      private const int BeatsPerBar = 4; //  supported time signature: 4/4 only

      //  Restart-timing source; ResetOn* keep internal speed, OneCyclePerBar locks the
      //  period to one bar
      public enum RampSyncMode
      {
         Internal = 0,
         ResetOnDownbeat = 1,             //  restart on beat 1 of the bar
         OneCyclePerBar = 2,              //  speed locked to one cycle per 4/4 bar
         ResetOnAudioTrigger = 3,         //  restart on analyzed audio onsets
         ResetOnExternalTrigger = 4       //  restart on an external trigger
      }

      private readonly double amount;
      private readonly RampSyncMode syncMode;
      /// <summary>
      /// 120 bpm is used for the bar-locked step until the first OnBeat arrives.
      /// </summary>
      private double currentBpm = 120.0; //  last bpm known through OnBeat
      private volatile bool pendingReset;

      /// <summary>
      /// This is static because the constructor uses it in the base call, before the instance
      /// exists.
      /// </summary>
      private static bool IsSpeedLocked( RampSyncMode m ) => m == RampSyncMode.OneCyclePerBar;

      public RampUpDownEffect(
         double patternSpeed = 0.02,
         double amount = 1,
         RampSyncMode syncMode = RampSyncMode.Internal)
         : base( IsSpeedLocked( syncMode ) ? 0.0 : patternSpeed, 1 )
      {
         this.amount = amount;
         this.syncMode = syncMode;
      }

      public override void OnBeat( int beatNumber, double bpm )
      {
         this.currentBpm = bpm;
         if( this.syncMode == RampSyncMode.ResetOnDownbeat && beatNumber == 1 )
         {
            this.pendingReset = true;
         }
      }

      public override void OnAudioTrigger( double strength )
      {
         if( this.syncMode == RampSyncMode.ResetOnAudioTrigger )
         {
            this.pendingReset = true;
         }
      }

      public override void OnExternalTrigger( double strength )
      {
         if( this.syncMode == RampSyncMode.ResetOnExternalTrigger )
         {
            this.pendingReset = true;
         }
      }

      //  Only the audio trigger mode needs the per-frame analysis publish.
      protected override bool UsesAudioAnalysis => this.syncMode == RampSyncMode.ResetOnAudioTrigger;

      public override void ApplyToModifier( FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer )
      {
         // A pingPongPosition of 0 leaves the source intensity unchanged. At 1 with a Depth of 1,
         // the fixture goes dark.
         modifier.Intensity = sourceModifier.Intensity * ( 1.0 - EffectGenerator.Depth( dimmer, this.amount ) * this.pingPongPosition );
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
            // CalcPosition is called only on frames where this method changed patternPosition.
            this.CalcPosition();
         }
      }
}

using System.Threading;

namespace JalneTec.RalriTia.BusinessObject.Effects;

/// <summary>
/// Periodic intensity pulse with a pulse-shaped envelope (one peak per cycle, or two for
/// the double shape, dark otherwise). Timing source is set by <see cref="PulseMode"/>:
/// internal clock, music beats, audio triggers or an external trigger. The triggered
/// modes record the trigger into a pending value that the next frame consumes (latest
/// wins) and restarts the pulse from it.
/// </summary>
public class PulseEffect : EffectGenerator
{
      //  Pulse source: internal clock, music beats, audio or external triggers
      public enum PulseMode
      {
         SingleInternal = 0,
         DoubleInternal = 1,
         MetronomeDownbeat = 2,
         MetronomeAllBeats = 3,
         AudioTrigger = 4,
         ExternalTrigger = 5
      }

      private readonly double bpm;
      private readonly double amount;
      private readonly PulseMode mode;
      private readonly double secondaryScale;
      private readonly double pulseLength;
      private readonly double attack;
      private readonly double decay;
      private readonly double smoothing;
      private double phase;                       //  0..1 position within the pulse cycle
      private double currentIntensity;            //  calculated envelope intensity for the current phase

      //  Trigger state: set off the generation thread, consumed in NextFrame
      private volatile int pendingBeat;     //  0 none; 1 full pulse; other beat numbers use secondaryScale
      private double beatIntensityScale = 1; //  1 for a full pulse, secondaryScale for other beats

      private bool IsMetronomeMode => this.mode is PulseMode.MetronomeDownbeat or PulseMode.MetronomeAllBeats;
      private bool IsTriggeredMode => this.IsMetronomeMode || this.mode is PulseMode.AudioTrigger or PulseMode.ExternalTrigger;
      private bool IsDoubleShape => this.mode == PulseMode.DoubleInternal;

      //  The envelope widths scale with the pulse length; the default 0.5 gives a Scale of 1
      private double Scale => this.pulseLength * 2.0;
      /// <summary>
      /// The rest point lies at or past the end of the pulse. At Scale 1 the single pulse ends at
      /// 0.25 and rests there. The double pulse ends at 0.28 and rests at 0.3, so holding at the
      /// threshold is always dark.
      /// </summary>
      private double RestThreshold => this.IsDoubleShape ? this.Scale * 0.3 : this.Scale * 0.25;

      public PulseEffect(
         double patternSpeed = 0.02,
         double bpm = 0.3,
         double amount = 1,
         PulseMode mode = PulseMode.DoubleInternal,
         double secondaryScale = 0.4,
         double pulseLength = 0.5,
         double attack = 0.3,
         double decay = 0.7,
         double smoothing = 1)
         : base( patternSpeed, 1 )
      {
         this.bpm = bpm;
         this.amount = amount;
         this.mode = mode;
         this.secondaryScale = secondaryScale;
         //  Minimum pulse length 0.01; the 0..1 shares are clamped so the divisions in
         //  ShapePulse stay finite
         this.pulseLength = System.Math.Max( pulseLength, 0.01 );
         this.attack = EffectGenerator.Clamp( attack, 0, 1 );
         this.decay = EffectGenerator.Clamp( decay, 0, 1 );
         this.smoothing = EffectGenerator.Clamp( smoothing, 0, 1 );
         // Phase 1 lands in the dark part of the cycle only while 0.25 × Scale ≤ 1, that is, while
         // pulseLength ≤ 2.
         this.phase = this.IsTriggeredMode ? 1 : 0; //  full rest until the first trigger
      }

      public override void OnBeat( int beatNumber, double bpm )
      {
         //  Downbeat mode fires on beat number 1 only
         if( this.mode == PulseMode.MetronomeDownbeat && beatNumber != 1 )
         {
            return;
         }

         if( this.IsMetronomeMode )
         {
            // In AllBeats mode, beat 1 gives a full pulse and every other beat number gives
            // secondaryScale. In Downbeat mode, only beat 1 gets this far.
            this.pendingBeat = beatNumber; //  1 = downbeat, other beats get the secondary scale
         }
      }

      public override void OnAudioTrigger( double strength )
      {
         if( this.mode == PulseMode.AudioTrigger )
         {
            this.pendingBeat = 1;
         }
      }

      public override void OnExternalTrigger( double strength )
      {
         if( this.mode == PulseMode.ExternalTrigger )
         {
            this.pendingBeat = 1;
         }
      }

      //  Only the audio trigger mode needs the per-frame analysis publish.
      protected override bool UsesAudioAnalysis => this.mode == PulseMode.AudioTrigger;

      public override void ApplyToModifier( FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer )
      {
         // beatIntensityScale is set only by triggered modes. The internal modes keep it at its
         // initial 1.
         var intensity = this.currentIntensity * this.beatIntensityScale;
         modifier.Intensity = EffectGenerator.Clamp( sourceModifier.Intensity * ( 1.0 - EffectGenerator.Depth( dimmer, this.amount ) * ( 1.0 - intensity ) ), 0, 1 );
      }

      protected override void NextFrame()
      {
         //  Phase step per frame, derived from the bpm setting
         var phaseStep = 0.005 + ( this.bpm * 0.025 );

         if( this.IsTriggeredMode )
         {
            //  Consume the pending trigger
            var beat = Interlocked.Exchange( ref this.pendingBeat, 0 );
            if( beat > 0 )
            {
               this.phase = 0;
               this.beatIntensityScale = beat == 1
                  ? 1 //  downbeat or any trigger: full pulse
                  : this.secondaryScale; //  other beats: reduced pulse
            }

            //  Advance up to the rest threshold and hold there until the next trigger
            if( this.phase < this.RestThreshold )
            {
               // Triggered modes step by phaseStep alone, ignoring SpeedScale. They then hold at
               // RestThreshold until a new trigger sets phase back to 0.
               this.phase = System.Math.Min( this.phase + phaseStep, this.RestThreshold );
            }
         }
         else
         {
            this.phase += phaseStep * this.SpeedScale;
            if( this.phase >= 1 )
            {
               // The wrap subtracts 1 rather than resetting to 0, so the overshoot carries into
               // the next cycle.
               this.phase -= 1;
            }
         }

         this.currentIntensity = this.CalcIntensity( this.phase );
      }

      //  Section ends of the double shape as fractions of the cycle; the whole envelope
      //  scales by Scale, so the listed shares stay the same at any pulse length
      private const double ShapeHalf1 = 0.13;     //  end of the first pulse
      private const double ShapeHalf2 = 0.15;     //  end of the rest between the pulses
      private const double ShapeHalf3 = 0.28;     //  end of the second pulse

      //  Pulse envelope over the phase: one pulse (two for the double shape), then rest
      private double CalcIntensity( double phase )
      {
         if( this.IsDoubleShape )
         {
            var scale = this.Scale;
            var half1 = ShapeHalf1 * scale;
            var half2 = ShapeHalf2 * scale;
            var half3 = ShapeHalf3 * scale;

            //  Section 1: first pulse
            if( phase < half1 )
            {
               // At Scale 1 the first pulse spans 0..0.13, the gap 0.13..0.15, and the echo
               // 0.15..0.28. The rest fills the remainder of the cycle.
               return ShapePulse( phase / half1 );
            }

            //  Section 2: rest between the pulses
            if( phase < half2 )
            {
               return 0;
            }

            //  Section 3: second (echo) pulse, weighted by the secondary scale
            if( phase < half3 )
            {
               return ShapePulse( ( phase - half2 ) / ( half3 - half2 ) ) * this.secondaryScale;
            }

            //  Section 4: rest
            return 0;
         }

         var single = 0.25 * this.Scale;
         if( phase >= single )
         {
            return 0; //  rest for the remainder of the cycle
         }
         return ShapePulse( phase / single );
      }

      //  Single pulse shape: attack from 0 to 1, then decay back to 0
      private double ShapePulse( double t )
      {
         // This guard also covers a phase past the pulse end passed in directly.
         if( t < 0 || t >= 1 )
         {
            return 0;
         }

         var a = this.attack;
         var b = this.decay;

         //  Zero attack and decay: a single short spike
         if( a <= 0 && b <= 0 )
         {
            // With no attack and no decay, only the first 1% of the pulse width is lit.
            return t < 0.01 ? 1 : 0;
         }

         var sum = a + b;
         // Shares above 1 in total are scaled to fit. For example, 0.6 + 0.7 becomes about 0.46 +
         // 0.54. Below 1 in total, the tail after a + b stays dark.
         if( sum > 1 )
         {
            //  Renormalize the attack and decay shares across the pulse width
            a /= sum;
            b /= sum;
         }

         if( t < a )
         {
            var u = a > 0 ? t / a : 1;
            var linear = u;
            // The smoothing setting blends linear (0) and smoothstep 3u² − 2u³ (1). Both run from
            // 0 to 1, so the blend does too.
            var smooth = u * u * ( 3 - ( 2 * u ) );
            return ( linear * ( 1 - this.smoothing ) ) + ( smooth * this.smoothing );
         }

         if( t < a + b )
         {
            var u = b > 0 ? ( t - a ) / b : 1;
            var linear = 1 - u;
            var smooth = 1 - ( u * u * ( 3 - ( 2 * u ) ) );
            return ( linear * ( 1 - this.smoothing ) ) + ( smooth * this.smoothing );
         }

         return 0;
      }
}

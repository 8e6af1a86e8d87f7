using System.Collections.Generic;
using System.Threading;

namespace JalneTec.RalriTia.BusinessObject.Effects;

/// <summary>
/// Beat-strobe effect for music-driven looks. Every analyzed audio onset flashes a level to
/// full that then decays exponentially, and each flash takes the next color in the cycle
/// list. The flash hits all fixtures together, one random fixture (never the same one twice
/// in a row) or runs along the fixtures in order.
///
/// Fixtures are addressed by their order within a tick, wrapped into MaxFixtures entries.
/// Onsets recorded between two ticks give a single flash on the next tick.
/// </summary>
public class OnsetFlashEffect : EffectGenerator
{
   //  Address space: fixtures beyond this index reuse levels via mod
   public const int MaxFixtures = 512;

   public enum FlashShape { All = 0, RandomFixture = 1, Run = 2 }

   private readonly List<(double red, double green, double blue)> colors; //  cycle list
   private readonly FlashShape shape;
   private readonly double decay;   //  0..1 normalized
   private readonly double amount;  //  applied via EffectGenerator.Depth
   private readonly System.Random random;

   //  Onsets recorded off the generation thread, consumed in NextFrame
   private int pendingFlashes;

   //  Per-fixture level and color index, in parallel arrays
   private readonly double[] levels = new double[MaxFixtures];
   private readonly int[] colorIndexes = new int[MaxFixtures];

   //  Previously flashed fixture, so RandomFixture never picks the same one twice in a row
   private int lastFixture = -1;

   //  FlashShape.All flashes every fixture together off one shared level
   private double allLevel;
   private int allColorIndex;

   private int nextColorIndex;
   private int runPosition;
   private int fixtureIndex;  //  assignment cursor within the current tick, reset in NextFrame
   private int fixtureCount;  //  addressable fixtures seen last tick, for onset assignment

   /// <summary>
   /// Passing a seed makes the RandomFixture picks repeat the same sequence from run to run.
   /// </summary>
   public OnsetFlashEffect(
      List<(double red, double green, double blue)>? colors = null,
      FlashShape shape = FlashShape.All,
      double decay = 0.4,
      double amount = 1,
      int? seed = null)
      : base(0, 1)
   {
      //  Empty or null cycle list starts as a single white entry, so the effect is never dark
      this.colors = colors?.Count > 0 ? colors : [( 1.0, 1.0, 1.0 )];
      this.shape = shape;
      // The clamp keeps the decay time constant used in NextFrame between 10 and 200 ms.
      this.decay = EffectGenerator.Clamp( decay, 0, 1 );
      this.amount = EffectGenerator.Clamp( amount, 0, 1 );
      this.random = seed.HasValue ? new System.Random( seed.Value ) : new System.Random();
   }

   protected override bool UsesAudioAnalysis => true;

   public override void OnAudioTrigger( double strength )
   {
      // This runs off the generation thread. Interlocked pairs with the Exchange in NextFrame, so
      // no onset is lost between the read and the reset.
      Interlocked.Increment( ref this.pendingFlashes );
   }

   public override void ApplyToModifier( FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer )
   {
      //  Per-fixture levels are addressed by order within the tick, capped to the
      //  address space; the All shape reads the single shared level
      var fixture = this.fixtureIndex % MaxFixtures;
      ++this.fixtureIndex;

      double level;
      int colorIndex;
      if( this.shape == FlashShape.All )
      {
         level = this.allLevel;
         colorIndex = this.allColorIndex;
      }
      else
      {
         level = this.levels[fixture];
         colorIndex = this.colorIndexes[fixture];
      }
      // Colour indexes come from nextColorIndex, which wraps by colors.Count.
      var flashColor = this.colors[colorIndex];

      var depth = EffectGenerator.Depth( dimmer, this.amount );

      //  Color: blend from the source color toward the flash color; intensity: source
      //  intensity follows the flash level
      modifier.Red = sourceModifier.Red + depth * ( flashColor.red - sourceModifier.Red );
      modifier.Green = sourceModifier.Green + depth * ( flashColor.green - sourceModifier.Green );
      modifier.Blue = sourceModifier.Blue + depth * ( flashColor.blue - sourceModifier.Blue );
      modifier.Intensity = EffectGenerator.Clamp( sourceModifier.Intensity * ( 1.0 - depth * ( 1.0 - level ) ), 0, 1 );
   }

   protected override void NextFrame()
   {
      // This stores how many ApplyToModifier calls the previous tick made, capped at MaxFixtures,
      // before the cursor is reset for the next one.
      this.fixtureCount = System.Math.Min( this.fixtureIndex, MaxFixtures );
      this.fixtureIndex = 0;

      //  Per-tick decay over a 25 ms frame; the time constant runs from 10 ms (decay 0)
      //  to 200 ms (decay 1)
      var decayFactor = System.Math.Exp( -25.0 / ( 10.0 + this.decay * 190.0 ) );
      this.allLevel *= decayFactor;
      for( var i = 0; i < this.fixtureCount; ++i )
      {
         this.levels[i] *= decayFactor;
      }

      //  Consume the onsets; any number of them since the last tick flashes once
      var onsets = Interlocked.Exchange( ref this.pendingFlashes, 0 );
      if( onsets == 0 )
      {
         return;
      }

      var colorIndex = this.nextColorIndex;
      // The colour cycle advances only on frames that flash, so successive flashes step through
      // the list in order.
      this.nextColorIndex = ( this.nextColorIndex + 1 ) % this.colors.Count;

      if( this.shape == FlashShape.All )
      {
         // The All shape returns here, before lastFixture or runPosition are touched.
         this.allLevel = 1.0;
         this.allColorIndex = colorIndex;
         return;
      }

      //  The fixture count of the last tick is used; the minimum of 1 guards the first frame.
      var count = System.Math.Max( this.fixtureCount, 1 );

      int target;
      if( this.shape == FlashShape.Run )
      {
         // runPosition is stored unwrapped and reduced by the current count here. If the fixture
         // count changes, the run carries on from that remainder.
         target = this.runPosition % count;
         this.runPosition = target + 1;
      }
      else //  RandomFixture
      {
         target = this.random.Next( count );
         if( count > 1 && target == this.lastFixture )
         {
            //  Reroll one of the other count - 1 fixtures so the same one never flashes
            //  twice in a row; a count of 1 has nothing else to pick.
            target = ( target + 1 + this.random.Next( count - 1 ) ) % count;
         }
      }

      this.lastFixture = target;
      this.levels[target] = 1.0;
      this.colorIndexes[target] = colorIndex;
   }

   //  Getters by fixture index, wrapped into the MaxFixtures space

   public double GetLevel( int fixture ) => this.shape == FlashShape.All
      ? this.allLevel
      : this.levels[fixture % MaxFixtures];

   /// <summary>
   /// The fixture index must be non-negative, because C# % keeps the sign of a negative index,
   /// which would give an invalid array index.
   /// </summary>
   public int GetColorIndex( int fixture ) => this.shape == FlashShape.All
      ? this.allColorIndex
      : this.colorIndexes[fixture % MaxFixtures];
}

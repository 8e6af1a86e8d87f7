namespace JalneTec.RalriTia.BusinessObject.Effects;

/// <summary>
/// A slow colour wash: all fixtures show one colour of the list and cross-fade to the next on a
/// section change of the music, after a hold time, or on whichever comes first. Spread shifts each
/// fixture further along the list.
/// </summary>
public class WashEffect : EffectGenerator
{
   public enum WashAdvanceMode
   {
      SectionChange = 0,
      Timer = 1,
      SectionChangeOrTimer = 2
   }

   private readonly List<(double red, double green, double blue)> colors;
   private readonly WashAdvanceMode advanceMode;
   private readonly double holdMs;
   private readonly double minHoldMs;
   private readonly double transitionMs;
   private readonly double spread;
   private readonly double amount;

   private double position;      //  colour index of the wash, fractional during a transition
   private double heldMs;        //  time since the last advance
   private double fadeFrom;      //  position at the start of the running transition
   private double fadeElapsedMs = double.MaxValue;
   private volatile bool sectionChanged;
   private int fixtureIndex;     //  cursor within the current tick, reset in NextFrame

   public WashEffect(
      List<(double R, double G, double B)>? colors = null,
      WashAdvanceMode advanceMode = WashAdvanceMode.SectionChangeOrTimer,
      double holdTime = 30,
      double minHold = 8,
      double transition = 2,
      double spread = 0,
      double amount = 1.0)
      : base(0, 1)
   {
      this.colors = colors?.Count > 0 ? colors.Select(c => (c.R, c.G, c.B)).ToList() : [(1.0, 0.0, 0.0), (0.0, 1.0, 0.0), (0.0, 0.0, 1.0)];
      this.advanceMode = advanceMode;
      this.holdMs = Math.Max(0, holdTime) * 1000.0;
      this.minHoldMs = Math.Max(0, minHold) * 1000.0;
      this.transitionMs = Math.Max(0, transition) * 1000.0;
      this.spread = EffectGenerator.Clamp(spread, 0, 1);
      this.amount = EffectGenerator.Clamp(amount, 0, 1);
   }

   protected override bool UsesMusicSignals => this.advanceMode != WashAdvanceMode.Timer;

   public override void OnMusicEvent(MusicEventKinds kind, double activity)
   {
      if (ChaserEffect.IsSectionChange(kind))
         this.sectionChanged = true;
   }

   public override void ApplyToModifier(FixtureModifier sourceModifier, FixtureModifier modifier, double dimmer)
   {
      var count = this.colors.Count;
      // Spread 1 moves each fixture one whole colour along the list.
      var at = (this.position + this.fixtureIndex * this.spread) % count;
      ++this.fixtureIndex;
      var from = this.colors[(int)at];
      var to = this.colors[((int)at + 1) % count];
      var t = at - Math.Floor(at);
      var depth = EffectGenerator.Depth(dimmer, this.amount);
      modifier.Red = sourceModifier.Red + depth * (from.red + (to.red - from.red) * t - sourceModifier.Red);
      modifier.Green = sourceModifier.Green + depth * (from.green + (to.green - from.green) * t - sourceModifier.Green);
      modifier.Blue = sourceModifier.Blue + depth * (from.blue + (to.blue - from.blue) * t - sourceModifier.Blue);
   }

   protected override void NextFrame()
   {
      this.fixtureIndex = 0;
      this.heldMs += OutputFrameMs;

      var section = this.sectionChanged;
      this.sectionChanged = false;
      var advance = this.heldMs >= this.minHoldMs && this.advanceMode switch
      {
         WashAdvanceMode.SectionChange => section,
         WashAdvanceMode.Timer => this.heldMs >= this.holdMs,
         _ => section || this.heldMs >= this.holdMs,
      };

      if (advance)
      {
         this.heldMs = 0;
         this.fadeFrom = Math.Round(this.position) % this.colors.Count;
         this.fadeElapsedMs = 0;
      }

      if (this.fadeElapsedMs <= this.transitionMs)
      {
         this.fadeElapsedMs += OutputFrameMs;
         var progress = this.transitionMs <= 0 ? 1.0 : Math.Min(1.0, this.fadeElapsedMs / this.transitionMs);
         this.position = (this.fadeFrom + Easing.SinInOut.Ease(progress)) % this.colors.Count;
      }
   }
}

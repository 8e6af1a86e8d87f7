namespace JalneTec.RalriTia.BusinessObject.Effects;

/// <summary>
/// Easing curves that map a 0..1 position onto a 0..1 value.
/// </summary>
public static class Easing
{
   public sealed class Curve(Func<double, double> ease)
   {
      public double Ease(double position) => ease(Math.Clamp(position, 0, 1));
   }

   /// <summary>Sine in and out: starts and ends slowly, 0.5 at the middle.</summary>
   public static readonly Curve SinInOut = new(t => (1 - Math.Cos(Math.PI * t)) / 2);
}

/*
 * Favorite that adds a play duration in milliseconds.
 */
namespace JalneTec.RalriTia.WebModel
{
   public class FavoritePlayModel : FavoriteModel
   {
      public double DurationMS { get; set; }
   }
}

/*
 * Favorite that adds enabled flag, play target, days, state and status text.
 */
namespace JalneTec.RalriTia.WebModel
{
   public class FavoriteScheduleModel : FavoriteModel
   {
      public bool Enabled { get; set; }

      public string PlayType { get; set; }

      public string PlayCode { get; set; }

      public string Days { get; set; }

      public string State { get; set; }

      public string Status { get; set; }
   }
}

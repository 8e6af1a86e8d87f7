/*
 * Polymorphic favorite base for System.Text.Json, which tags each serialized favorite with a type
 * discriminator: "base", "schedule" or "play".
 */
namespace JalneTec.RalriTia.WebModel
{
   [System.Text.Json.Serialization.JsonDerivedType(typeof(FavoriteModel), "base")]
   [System.Text.Json.Serialization.JsonDerivedType(typeof(FavoriteScheduleModel), "schedule")]
   [System.Text.Json.Serialization.JsonDerivedType(typeof(FavoritePlayModel), "play")]
   public class FavoriteModel
   {
      /// <summary>
      /// Numeric identifier; Type, Name and Code hold plain text.
      /// </summary>
      public int Id { get; set; }

      public string Type { get; set; }

      public string Name { get; set; }

      public string Code { get; set; }
   }
}

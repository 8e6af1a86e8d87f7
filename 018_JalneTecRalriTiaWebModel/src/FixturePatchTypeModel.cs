namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   /// One distinct fixture type found in a patch import. Manufacturer, Profile and Personality
   /// default to empty text, never null unless assigned.
   /// </summary>
   public class FixturePatchTypeModel
   {
      /// <summary>
      /// The key a FixturePatchTypeMappingModel uses to refer back to this type.
      /// </summary>
      public string Key { get; set; }

      public string Manufacturer { get; set; } = string.Empty;

      public string Profile { get; set; } = string.Empty;

      public string Personality { get; set; } = string.Empty;

      public int RowCount { get; set; }

      /// <summary>
      ///    How the type resolved: "existing" (reusing a profile in the site), "library"
      ///    (created from a template code) or "unresolved".
      /// </summary>
      public string Match { get; set; }

      /// <summary>
      ///    The resolved mapping when Match == "existing": the profile to embed.
      /// </summary>
      public FixturePatchTypeMappingModel Resolved { get; set; }

      /// <summary>
      ///    A suggested mapping to use Personality for the type — by manufacturer/name
      ///    similarity, optionally pinned to a specific personality — even when no existing
      ///    profile matches.
      /// </summary>
      public FixturePatchTypeMappingModel Suggestion { get; set; }

      /// <summary>
      ///    A display label for the suggestion (the matched library fixture).
      /// </summary>
      public string SuggestionLabel { get; set; }
   }
}

namespace JalneTec.RalriTia.WebModel
{
   public class FixturePatchTypeMappingModel
   {
      /// <summary>
      /// Key pairs this mapping with the FixturePatchTypeModel of the same Key. Personality empty
      /// means the profile default.
      /// </summary>
      public string Key { get; set; }

      /// <summary>
      ///    The library template code to use for this type (null = use a matching existing
      ///    profile or skip the type).
      /// </summary>
      public string TemplateCode { get; set; }

      /// <summary>
      ///    Use this existing profile (overrides TemplateCode).
      /// </summary>
      public int? FixtureProfileId { get; set; }

      /// <summary>
      ///    The personality to use; empty = the profile default.
      /// </summary>
      public string Personality { get; set; }
   }
}

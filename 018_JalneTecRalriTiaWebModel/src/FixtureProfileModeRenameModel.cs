namespace JalneTec.RalriTia.WebModel
{
   /// <summary>
   /// One mode rename, matched by From against the document's current mode names.
   /// </summary>
   public class FixtureProfileModeRenameModel
   {
      /// <summary>
      ///    The document's current mode (AvailableMode) name.
      /// </summary>
      public string From { get; set; }

      /// <summary>
      ///    The new mode name; empty leaves the mode named.
      /// </summary>
      public string To { get; set; }
   }
}

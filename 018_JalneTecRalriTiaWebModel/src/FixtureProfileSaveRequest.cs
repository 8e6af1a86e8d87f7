using System.Collections.Generic;
using JalneTec.RalriTia.BusinessObject.JsonProfile;

namespace JalneTec.RalriTia.WebModel
{
   public class FixtureProfileSaveRequest
   {
      /// <summary>
      ///    Null creates a new (non-library) profile.
      /// </summary>
      public int? FixtureProfileId { get; set; }

      /// <summary>
      /// The whole profile document to save; together with a null FixtureProfileId it becomes a new
      /// profile.
      /// </summary>
      public JsonProfileDocument Document { get; set; }

      /// <summary>
      ///    Document-mode mode renames (e.g. XLSX-template modes): the document's old mode
      ///    names are matched onto these — cascading fixtures, presets, groups and previews
      ///    exactly like the personality-mode renames.
      /// </summary>
      public List<FixtureProfileModeRenameModel> ModeRenames { get; set; }
   }
}

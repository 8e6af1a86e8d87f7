/*
 * Save outcome: whether it saved, the resulting profile entry and validation details.
 */
namespace JalneTec.RalriTia.WebModel
{
   public class FixtureProfileSaveResultModel
   {
      public bool Saved { get; set; }

      public FixtureProfileLibraryModel Profile { get; set; }

      public FixtureProfileValidationModel Validation { get; set; }
   }
}

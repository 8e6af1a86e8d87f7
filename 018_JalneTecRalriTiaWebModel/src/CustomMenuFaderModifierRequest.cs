/*
 * Adds a required fixture instance id and a modifier list, empty by default, to the inherited menu
 * id and item path.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class CustomMenuFaderModifierRequest : CustomMenuFadersRequest
  {
    public int FixtureInstanceId { get; set; }

    public IList<FixtureControlModifierModel> Modifiers { get; set; } = new List<FixtureControlModifierModel>();
  }
}

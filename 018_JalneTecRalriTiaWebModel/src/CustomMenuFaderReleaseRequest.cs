/*
 * Adds an optional fixture instance id to the inherited menu id and item path.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class CustomMenuFaderReleaseRequest : CustomMenuFadersRequest
  {
    public int? FixtureInstanceId { get; set; }
  }
}

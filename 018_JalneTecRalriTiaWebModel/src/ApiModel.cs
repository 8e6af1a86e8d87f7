/*
 * Pairs an API's integer id with its name.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class ApiModel
  {
    public int ApiId { get; set; }

    public string Name { get; set; }
  }
}

/*
 * Holds an integer API id and a name, the same two properties as ApiModel.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class AuthApiModel
  {
    public int ApiId { get; set; }

    public string Name { get; set; }
  }
}

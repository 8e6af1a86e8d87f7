/*
 * Holds one API key row with its creation time; FirstUsed and LastUsed are nullable and stay null
 * unless set.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class ApiKeyListItemModel
  {
    public int ApiId { get; set; }
    public string Name { get; set; }
    public string Type { get; set; }
    public DateTimeOffset Created { get; set; }
    public DateTimeOffset? FirstUsed { get; set; }
    public DateTimeOffset? LastUsed { get; set; }
  }
}

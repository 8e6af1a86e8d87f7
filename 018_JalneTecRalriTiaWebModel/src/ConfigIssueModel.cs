/*
 * Describes one configuration issue by code, name, severity, description text and a URL, all as
 * strings.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class ConfigIssueModel
  {
    public string Code { get; set; }
    public string Name { get; set; }
    public string Severity { get; set; }
    public string ErrorDescription { get; set; }
    public string Url { get; set; }
  }
}

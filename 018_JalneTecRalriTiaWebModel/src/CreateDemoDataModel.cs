/*
 * Holds a type string and a code string for creating demo data.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class CreateDemoDataModel
  {
    public string Type { get; set; }
    public string Code { get; set; }
  }
}

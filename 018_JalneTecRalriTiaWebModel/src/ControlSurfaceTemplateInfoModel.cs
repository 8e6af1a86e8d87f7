/*
 * Describes a control surface template by model, names, transport and type, with a companion file
 * list that is null unless set; each companion has an optional size in bytes and an availability
 * flag.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class ControlSurfaceTemplateInfoModel
  {
    public string Model { get; set; }
    public string DisplayName { get; set; }
    public string Description { get; set; }
    public string Transport { get; set; }
    public string Type { get; set; }
    public List<ControlSurfaceTemplateCompanionModel> CompanionFiles { get; set; }
  }

  public class ControlSurfaceTemplateCompanionModel
  {
    public string Kind { get; set; }
    public string DisplayName { get; set; }
    public string FileName { get; set; }
    public long? SizeBytes { get; set; }
    public bool Available { get; set; }
  }
}

/*
 * Carries a single Mapping string, with no parsing done here.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class CueRemapSlotIdsModel
  {
    public string Mapping { get; set; }
  }
}

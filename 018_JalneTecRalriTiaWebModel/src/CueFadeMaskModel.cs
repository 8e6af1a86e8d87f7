/*
 * Pairs a CosmosId with a bool array Bitmask; Enabled defaults to true and Bitmask to null.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class CueFadeMaskModel
  {
    public int CueFadeMaskId { get; set; }
    public int CosmosId { get; set; }
    public bool[] Bitmask { get; set; }
    public bool Enabled { get; set; } = true;
  }
}

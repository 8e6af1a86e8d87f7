/*
 * Holds a name and a list of fader strips, both empty by default.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class CustomMenuFadersModel
  {
    public string Name { get; set; } = string.Empty;

    public List<CustomMenuFaderStripModel> Strips { get; set; } = new();
  }
}

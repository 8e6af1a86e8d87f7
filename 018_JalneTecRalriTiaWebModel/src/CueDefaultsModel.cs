/*
 * Holds a default CueLoop integer and fade-in and fade-out durations in milliseconds.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class CueDefaultsModel
  {
    public int CueLoop { get; set; }
    public int CueFadeInDurationMS { get; set; }
    public int CueFadeOutDurationMS { get; set; }
  }
}

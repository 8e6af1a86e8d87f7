/*
 * Holds one palette stop: required red, green and blue doubles, optional white, amber and
 * ultraviolet doubles, and a Hex string.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class ColorPaletteStopModel
  {
    public double Red { get; set; }
    public double Green { get; set; }
    public double Blue { get; set; }
    public double? White { get; set; }
    public double? Amber { get; set; }
    public double? UltraViolet { get; set; }
    public string Hex { get; set; }
  }
}

/*
 * Defines a control surface bank with default indicator colors, a message pairing a surface id
 * with its active bank index, and a button appearance. ButtonAppearanceModel defaults to an empty
 * icon, font size 12, "Blue" background and indicator when active, and a "Black" background with
 * an "Off" indicator when inactive.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class ControlSurfaceBankModel
  {
    public int ControlSurfaceBankId { get; set; }
    public int BankIndex { get; set; }
    public string Label { get; set; }
    public string DefaultIndicatorColorActive { get; set; }
    public string DefaultIndicatorColorInactive { get; set; }
  }

  public class ControlSurfaceBankChangedModel
  {
    public int ControlSurfaceId { get; set; }
    public int ActiveBankIndex { get; set; }
  }

  public class ButtonAppearanceModel
  {
    public string Icon { get; set; } = string.Empty;
    public double FontSize { get; set; } = 12;
    public string BackgroundColorActive { get; set; } = "Blue";
    public string IndicatorColorActive { get; set; } = "Blue";
    public string BackgroundColorInactive { get; set; } = "Black";
    public string IndicatorColorInactive { get; set; } = "Off";
  }
}

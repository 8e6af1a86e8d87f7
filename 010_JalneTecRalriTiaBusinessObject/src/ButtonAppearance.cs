/*
 * Holds a button's icon, font size, and colour names for background and indicator; active states
 * default to blue, inactive ones to black or off.
 */
using System.Text.Json;
using static System.Net.WebRequestMethods;

namespace JalneTec.RalriTia.BusinessObject
{
	public class ButtonAppearance
	{
		public string Icon { get; set; } = string.Empty;
		public double FontSize { get; set; } = 12;
		public string BackgroundColorActive { get; set; } = "Blue";
		public string BackgroundColorInactive { get; set; } = "Black";
		public string IndicatorColorActive { get; set; } = "Blue";
		public string IndicatorColorInactive { get; set; } = "Off";
	}
}

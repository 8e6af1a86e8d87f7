/*
 * Groups SettingModel entries under one display Header and one Sections value. Unknown is the
 * enum's zero value, so a header whose section is never set reports Unknown.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

public class SettingHeaderModel
{
	public enum Sections
	{
		Unknown,
		Network,
		LinkedUnits,
		Protocol,
		Mqtt,
		System,
		WhiteLabel,
		Preferences,
		Installer,
		Advanced
	}
	public string Header { get; set; }
	public Sections Section { get; set; }
	public List<SettingModel> Settings { get; set; }
}

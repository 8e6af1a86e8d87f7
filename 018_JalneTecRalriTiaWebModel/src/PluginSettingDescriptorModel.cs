using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// One setting a plugin declares, as the settings tab shows it; Type is the setting type's name in
/// upper case.
/// </summary>
public class PluginSettingDescriptorModel
{
	public string Key { get; set; }
	public string Label { get; set; }
	public string Type { get; set; }
	public string Description { get; set; }
	public string DefaultValue { get; set; }
	public bool Secret { get; set; }
	public List<PluginSettingChoiceModel> Choices { get; set; } = new();
}

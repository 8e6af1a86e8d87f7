/*
 * A selectable option that pairs a stored Value with its display Label.
 */
namespace JalneTec.RalriTia.WebModel;

public class PluginSettingChoiceModel
{
	public string Value { get; set; }
	public string Label { get; set; }
}

/*
 * Flat preset summary whose two flags mark it as ambient and as available as a scene.
 */
namespace JalneTec.RalriTia.WebModel;

public class SearchPresetModel
{
	public int PresetId { get; set; }
	public string Code { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public bool IsAmbient { get; set; }
	public bool AvailableAsScene { get; set; }
}

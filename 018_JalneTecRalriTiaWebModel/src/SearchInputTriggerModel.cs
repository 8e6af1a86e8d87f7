/*
 * Flat input trigger summary made only of settable properties, with no logic or defaults.
 */
namespace JalneTec.RalriTia.WebModel;

public class SearchInputTriggerModel
{
	public int InputTriggerId { get; set; }
	public string Code { get; set; }
	public string Name { get; set; }
	public bool Enabled { get; set; }
	public string Type { get; set; }
	public string DescriptionText { get; set; }
}

using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// One input mapping row for the list: PortTypeText and
/// InputText/OutputText are EInputMappingText-formatted strings
/// the client puts in its own columns; BlockedOutputs are the
/// mapping's blocked ports' short names.
/// </summary>
public class SearchInputMappingModel
{
	public int InputMappingId { get; set; }
	/// <summary>
	/// The raw short name, while PortTypeText is the formatted display form.
	/// </summary>
	public string PortType { get; set; }
	public string PortTypeText { get; set; }
	public string InputText { get; set; }
	public string OutputText { get; set; }
	/// <summary>
	/// Starts empty, so a mapping with no blocked ports sends [].
	/// </summary>
	public IList<string> BlockedOutputs { get; set; } = new List<string>();
	public bool Enabled { get; set; }
}

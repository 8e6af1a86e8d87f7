namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// A physical output's sDMX shape. Max-universe fields are 0 when
/// the port type has no limit of that kind.
/// </summary>
public class PortTypeModel
{
	/// <summary>
	/// 0 means unlimited, so check for 0 before comparing a universe number against it.
	/// </summary>
	public int MaxUniverseId { get; set; }
	public int MaxUniverseCount { get; set; }
	public string OutputType { get; set; }
	public bool SupportsUniverseId { get; set; }
}

using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// One active input on a routing port (e.g. an ArtNet controller at
/// one address). Grouping into one tile per source, with its
/// universes rolled up, is left to the client.
/// </summary>
public class RoutingSourceModel
{
	/// <summary>
	/// Identifies this source entry, so the client's per-source grouping can key on it.
	/// </summary>
	public string Key { get; set; }

	/// <summary>
	/// Short name of the input driver (e.g. "ArtNet", "ACN"), not
	/// the numeric protocol id.
	/// </summary>
	public string PortType { get; set; }
	public string Address { get; set; }

	/// <summary>
	/// Client-provided display name for the address (e.g. an
	/// ArtNet node report); null when the client didn't say one.
	/// </summary>
	public string Name { get; set; }
	public bool Staging { get; set; }
	/// <summary>
	/// One entry per universe this source sends, including universes routed nowhere, which have
	/// empty Outputs.
	/// </summary>
	public IList<RoutingUniverseModel> Universes { get; set; }
}

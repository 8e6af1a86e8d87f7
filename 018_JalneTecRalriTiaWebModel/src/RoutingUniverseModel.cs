using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// One universe of a routing source, with where it is going. Input
/// activity is time-based in the router (no per-frame hook), so the
/// rate is averaged over a short window and Live only means "was
/// heard recently" with about that much lag.
/// </summary>
public class RoutingUniverseModel
{
	public int UniverseId { get; set; }
	public string UniverseText { get; set; }
	public int CosmosId { get; set; }
	/// <summary>
	/// A source that loses a universe to a higher priority still appears, with empty Outputs.
	/// </summary>
	public int Priority { get; set; }
	/// <summary>
	/// Averaged over the router's window, so a sender that just stopped still shows a non-zero rate
	/// for a while.
	/// </summary>
	public double FramesPerSecond { get; set; }

	/// <summary>
	/// Milliseconds since the last frame was seen; a large or
	/// negative value means this source has been silent since this
	/// process last heard one of its exact universes.
	/// </summary>
	public int AgeMS { get; set; }
	/// <summary>
	/// Reflects recency, not individual frames; read AgeMS to see how stale the source is.
	/// </summary>
	public bool Live { get; set; }

	/// <summary>
	/// Empty when nothing is currently routed from this source -
	/// e.g. it lost the universe to a higher-priority source, or it
	/// feeds a recorder the output universes don't show.
	/// </summary>
	public IList<RoutingOutputModel> Outputs { get; set; }
}

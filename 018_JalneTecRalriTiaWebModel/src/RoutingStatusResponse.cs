using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// The effective output-priority order (highest priority first):
/// parking (start-up hold or parking fader), then streaming, then
/// recording, then listening. Booleans report what is feeding the
/// console's status overlay; the headliner is the first of those in
/// that order that is reported.
/// </summary>
public class RoutingStatusResponse : BaseResponse
{
	public bool RoutingEnabled { get; set; }
	/// <summary>
	/// For example, with Parked false, Streaming true and RecordingPortType "USER", streaming is
	/// the headliner, because streaming ranks above recording.
	/// </summary>
	public bool Parked { get; set; }
	public bool Streaming { get; set; }

	/// <summary>
	/// Short name of the input type the recorder is capturing from
	/// (e.g. "USER"), or null when the recorder is idle.
	/// </summary>
	public string RecordingPortType { get; set; }
	/// <summary>
	/// No initializer, so this may be null; an empty list means nothing is being listened to.
	/// </summary>
	public IList<string> ListeningPortTypes { get; set; }
	/// <summary>
	/// Milliseconds, per the MS suffix; for example, 2000 is two seconds.
	/// </summary>
	public int InputLossTimeoutMS { get; set; }
	public string InputLossOperation { get; set; }

	/// <summary>
	/// True when routingMasterDimmer is included - it is excluded
	/// only on a monitor-mode process, where the router neither
	/// sends nor receives.
	/// </summary>
	public bool MasterDimmerAppliedToRouting { get; set; }

	/// <summary>
	/// Every active source on a routing port, with what it feeds.
	/// Empty when routing is disabled or no input is live.
	/// </summary>
	public IList<RoutingSourceModel> Sources { get; set; }
}

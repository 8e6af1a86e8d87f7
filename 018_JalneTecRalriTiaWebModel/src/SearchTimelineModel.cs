using System;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Timeline summary for a line of the timeline list.
/// DurationText is the backend-rendered mag:sec.
/// TimecodeChaseMode is EChaseModes' key text.
/// </summary>
public class SearchTimelineModel
{
	public int TimelineId { get; set; }
	public String Name { get; set; }
	public String Code { get; set; }
	public String DurationText { get; set; }
	/// <summary>
	/// Non-nullable, so an unset stream reads as 0.
	/// </summary>
	public int TimecodeStreamId { get; set; }
	/// <summary>
	/// Defaults to "OFF", so an unset chase mode is never null.
	/// </summary>
	public String TimecodeChaseMode { get; set; } = "OFF";
}

using System;
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Full schedule record for the create/edit form, in the
/// client's wall clock - the server converts to/from UTC at
/// its boundary (sunrise endpoints carry offset minutes
/// instead of dates).
/// </summary>
public class ScheduleModel : DataEntityModel
{
	public int ScheduleId { get; set; }
	public string Name { get; set; }
	public string Code { get; set; }
	public bool Enabled { get; set; }

	/// <summary>
	/// FIXED reads StartTime; the offset minutes field serves the sunrise-style modes.
	/// </summary>
	public string StartTimeMode { get; set; } = "FIXED";
	public TimeSpan StartTime { get; set; }
	public int StartTimeOffsetMinutes { get; set; }

	public string EndTimeMode { get; set; } = "FIXED";
	/// <summary>
	/// Nullable, unlike StartTime, so a schedule may carry no end time.
	/// </summary>
	public TimeSpan? EndTime { get; set; }
	public int EndTimeOffsetMinutes { get; set; }

	/// <summary>
	/// Date only, with no time or zone. A null EndDate leaves the range open.
	/// </summary>
	public DateOnly StartDate { get; set; }
	public DateOnly? EndDate { get; set; }

	/// <summary>
	/// DayOfWeek values; empty set means every day. Travels as
	/// an array (HashSet is JsonInclude-only).
	/// </summary>
	public HashSet<string> Days { get; set; }

	public bool Favorite { get; set; }

	/// <summary>
	/// Starts as a new empty action, so a freshly made model never has a null Action.
	/// </summary>
	public TriggerActionModel Action { get; set; } = new();
}

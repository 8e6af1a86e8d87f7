using JalneTec.RalriTia.BusinessObject;
using System;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// One row of the scheduler's status table: the schedule with
/// its next run time (null when it cannot run again), in the
/// client's wall clock. Carries no action - that is the
/// dialog's business (calling the list repeatedly is fine
/// locally).
/// </summary>
public class ScheduleStatusModel
{
	public int ScheduleId { get; set; }
	public string Name { get; set; }
	public string Code { get; set; }
	public bool Enabled { get; set; }
	public string Description { get; set; }
	public DateTime? NextStart { get; set; }

	/// <summary>
	/// NextStart is computed once from the given now, so the row does not update as time passes. A
	/// null input throws here.
	/// </summary>
	public ScheduleStatusModel(Schedule input, DateTime now)
	{
		ScheduleId = input.ScheduleId;
		Name = input.Name;
		Code = input.Code;
		Enabled = input.Enabled;
		Description = input.Description;
		// Pass now in the client's wall clock, because NextStart is reported in it.
		NextStart = input.NextStart(now);
	}
}

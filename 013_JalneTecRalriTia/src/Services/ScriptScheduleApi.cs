/*
 * Lets scripts switch schedules by code. enable and disable load the schedule, change its Enabled
 * flag and save it, while toggle goes through trigger-action dispatch. A code with no schedule
 * only logs a warning.
 */
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services;

/// <summary>dmx.schedule — enable, disable and toggle schedules by code.</summary>
public class ScriptScheduleApi
{
    private readonly ScriptApi parent;

    public ScriptScheduleApi(ScriptApi parent)
    {
        this.parent = parent;
    }

    public void enable(string code)
    {
        SetEnabled(code, true);
    }

    public void disable(string code)
    {
        SetEnabled(code, false);
    }

    public void toggle(string code)
    {
        // This path does no lookup here, so an unknown code gets no warning from this class.
        parent.Dispatch(new TriggerActionBase()
        {
            Type = TriggerActionTypes.ScheduleToggle,
            PlayCode = code
        });
    }

    /// <summary>True/false for a schedule's enabled state, or null when it doesn't exist.</summary>
    public bool? isEnabled(string code)
    {
        Schedule schedule = parent.Await(parent.GetScheduleByCode(code));
        if (schedule == null)
        {
            parent.Warn($"schedule with code {code} doesn't exist");
            return null;
        }
        return schedule.Enabled;
    }

    private void SetEnabled(string code, bool enabled)
    {
        Schedule schedule = parent.Await(parent.GetScheduleByCode(code));
        if (schedule == null)
        {
            parent.Warn($"schedule with code {code} doesn't exist");
            return;
        }
        // Skips the save when nothing changes, e.g. enable on an already enabled schedule writes
        // nothing.
        if (schedule.Enabled == enabled)
        {
            return;
        }
        schedule.Enabled = enabled;
        parent.Await(parent.SaveSchedule(schedule));
    }
}

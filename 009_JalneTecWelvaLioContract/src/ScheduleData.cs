/*
 * Schedule status snapshot with fixed identity (id, code, name) and mutable state, next start,
 * next end and status text. Update merges another snapshot's mutable fields; CreatedAt is set at
 * construction and never copied.
 */
namespace JalneTec.WelvaLio.Contract;

public class ScheduleData
{
    public DateTime CreatedAt { get; } = DateTime.UtcNow;

    public string StatusText { get; set; } = string.Empty;

    public ScheduleData(int internalId, string code, string name)
    {
        InternalId = internalId;
        Code = code;
        Name = name;
    }

    public int InternalId { get; init; }
    public string Code { get; init; }
    public string Name { get; init; }
    public ScheduleStates State { get; set; }
    public DateTime? NextStart { get; set; }
    public DateTime? NextEnd { get; set; }

    /// <summary>
    /// Each differing field of the four is copied; returns false when all of them already match.
    /// Identity fields and CreatedAt are not compared, and a null s throws.
    /// </summary>
    public bool Update(ScheduleData s)
    {
        bool changed = false;

        if (State != s.State)
        {
            State = s.State;
            changed = true;
        }

        if (NextStart != s.NextStart)
        {
            NextStart = s.NextStart;
            changed = true;
        }

        if (NextEnd != s.NextEnd)
        {
            NextEnd = s.NextEnd;
            changed = true;
        }

        if (StatusText != s.StatusText)
        {
            StatusText = s.StatusText;
            changed = true;
        }

        return changed;
    }
}

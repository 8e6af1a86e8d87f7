using JalneTec.RalriTia.Common;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Runs an action on the chosen days between a start and an end time. All times are local
    /// wall-clock times; an end at or before the start ends on the next day.
    /// </summary>
    public class Schedule : DataEntity
    {
        // Occurrences are searched this many days back and ahead.
        private const int SearchDays = 8;

        public int ScheduleId { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public bool Enabled { get; set; }

        public TimeSpan StartTime { get; set; }

        public ScheduleTimeModes StartTimeMode { get; set; }

        public int StartTimeOffsetMinutes { get; set; }

        /// <summary>Null when the schedule has no end: it runs until another one takes over.</summary>
        public TimeSpan? EndTime { get; set; }

        public ScheduleTimeModes EndTimeMode { get; set; }

        public int EndTimeOffsetMinutes { get; set; }

        public DateOnly StartDate { get; set; }

        public DateOnly? EndDate { get; set; }

        /// <summary>The days the schedule runs on; empty means every day.</summary>
        public HashSet<DayOfWeek> Days { get; set; } = new();

        public string ExternalId { get; set; }

        public bool Favorite { get; set; }

        public TriggerActionBase Action { get; set; }

        /// <summary>Gives the sunrise and sunset for the Sunrise and Sunset modes.</summary>
        [JsonIgnore]
        public ISunTimeProvider SunTimeProvider { get; set; }

        /// <summary>Among schedules due at the same time the higher priority runs.</summary>
        public int EffectivePriority => Action?.Priority ?? 0;

        public bool UsesSunTimes => IsSunMode(StartTimeMode) || (EndTime.HasValue && IsSunMode(EndTimeMode));

        /// <summary>The start time of day on the given date, or null when the sun time is unknown.</summary>
        public TimeSpan? GetStartTime(DateOnly date) => GetTime(date, StartTimeMode, StartTime, StartTimeOffsetMinutes);

        /// <summary>The start of the occurrence in progress, or of the last one begun, at or before now.</summary>
        public DateTime? LastStartTime(DateTime now)
        {
            var today = DateOnly.FromDateTime(now);
            for (int i = 0; i <= SearchDays; i++)
            {
                if (GetOccurrence(today.AddDays(-i)) is { } occurrence && occurrence.Start <= now)
                    return occurrence.Start;
            }
            return null;
        }

        /// <summary>True while an occurrence is in progress: started and not yet ended.</summary>
        public bool IsTimeToRun(DateTime now)
        {
            var today = DateOnly.FromDateTime(now);
            for (int i = 0; i <= SearchDays; i++)
            {
                if (GetOccurrence(today.AddDays(-i)) is { } occurrence && occurrence.Start <= now)
                    return occurrence.End == null || now < occurrence.End;
            }
            return false;
        }

        public bool HasEnded(DateTime now) => !IsTimeToRun(now);

        /// <summary>The days as short names from Monday on, e.g. "Fri, Sat"; no days or all seven give "Every day".</summary>
        public static string DaysShortTextRenderer(ICollection<DayOfWeek> days)
        {
            if (days == null || days.Count == 0 || days.Count == 7)
                return "Every day";
            return string.Join(", ", days.OrderBy(d => ((int)d + 6) % 7).Select(d => System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat.GetAbbreviatedDayName(d)));
        }

        /// <summary>The first start after now, or null when there is none within a week or the range has ended.</summary>
        public DateTime? NextStart(DateTime now)
        {
            var today = DateOnly.FromDateTime(now);
            for (int i = 0; i <= SearchDays; i++)
            {
                if (GetOccurrence(today.AddDays(i)) is { } occurrence && occurrence.Start > now)
                    return occurrence.Start;
            }
            return null;
        }

        /// <summary>The end of the occurrence in progress, else of the next one; null without an end time.</summary>
        public DateTime? NextEnd(DateTime now)
        {
            if (IsTimeToRun(now))
            {
                var today = DateOnly.FromDateTime(now);
                for (int i = 0; i <= SearchDays; i++)
                {
                    if (GetOccurrence(today.AddDays(-i)) is { } occurrence && occurrence.Start <= now)
                        return occurrence.End;
                }
            }

            var next = NextStart(now);
            return next == null ? null : GetOccurrence(DateOnly.FromDateTime(next.Value))?.End;
        }

        private (DateTime Start, DateTime? End)? GetOccurrence(DateOnly date)
        {
            if (date < StartDate || (EndDate.HasValue && date > EndDate.Value))
                return null;
            if (Days != null && Days.Count > 0 && !Days.Contains(date.DayOfWeek))
                return null;

            var start = GetStartTime(date);
            if (start == null)
                return null;

            DateTime startAt = date.ToDateTime(TimeOnly.MinValue) + start.Value;
            if (EndTime == null)
                return (startAt, null);

            // A sun-based end uses the sun time of the start day; an end at or before the start
            // falls on the next day.
            var end = GetTime(date, EndTimeMode, EndTime.Value, EndTimeOffsetMinutes);
            if (end == null)
                return (startAt, null);
            DateTime endAt = date.ToDateTime(TimeOnly.MinValue) + end.Value;
            if (endAt <= startAt)
                endAt = endAt.AddDays(1);
            return (startAt, endAt);
        }

        private TimeSpan? GetTime(DateOnly date, ScheduleTimeModes mode, TimeSpan time, int offsetMinutes)
        {
            if (!IsSunMode(mode))
                return time;

            var sunTimes = SunTimeProvider?.IsConfigured == true ? SunTimeProvider.GetSunTimes(date) : null;
            var sunTime = mode == ScheduleTimeModes.Sunrise ? sunTimes?.Sunrise : sunTimes?.Sunset;
            return sunTime?.Add(TimeSpan.FromMinutes(offsetMinutes));
        }

        private static bool IsSunMode(ScheduleTimeModes mode) => mode is ScheduleTimeModes.Sunrise or ScheduleTimeModes.Sunset;
    }
}

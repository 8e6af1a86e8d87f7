/*
 * Exercises schedule occurrence maths: fixed start and end times on a day, and an end earlier than
 * the start that runs into the next day. It also covers day-of-week and end-date limits, and
 * starts taken from sunrise or sunset. Each test builds the same overnight cue schedule and
 * changes one aspect of it. The sun tests plug in a provider that asks the real calculator for
 * London's local times, while a schedule with no provider shows that a sun-based start never
 * occurs.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;

namespace RalriTia.Tests.BusinessObject;

public class ScheduleTests
{
    // London's sun times from the project's own calculator.
    private sealed class LondonSunTimes : ISunTimeProvider
    {
        /// <summary>
        /// FindSystemTimeZoneById throws when the host's time zone data has no entry for this IANA
        /// name.
        /// </summary>
        private static readonly TimeZoneInfo Zone = TimeZoneInfo.FindSystemTimeZoneById("Europe/London");
        public bool IsConfigured => true;
        public SunTimes? GetSunTimes(DateOnly localDate) => SunTimeCalculator.CalculateLocal(localDate, 51.5074, -0.1278, Zone);
    }

    /// <summary>
    /// Runs from 22:00 to 02:00 with no days or end date set, so an occurrence lasts four hours and
    /// crosses midnight.
    /// </summary>
    private static Schedule Overnight() => new()
    {
        Enabled = true,
        StartTime = new TimeSpan(22, 0, 0),
        EndTime = new TimeSpan(2, 0, 0),
        StartDate = new DateOnly(2024, 1, 1),
        Action = new TriggerActionBase { Type = TriggerActionTypes.Cue },
    };

    [Fact]
    public void AnEndBeforeTheStartRunsPastMidnight()
    {
        var schedule = Overnight();
        var evening = new DateTime(2024, 6, 10, 21, 0, 0);
        var afterMidnight = new DateTime(2024, 6, 11, 1, 0, 0);

        Assert.Equal(new DateTime(2024, 6, 10, 22, 0, 0), schedule.NextStart(evening));
        Assert.Equal(new DateTime(2024, 6, 11, 2, 0, 0), schedule.NextEnd(evening));
        Assert.False(schedule.IsTimeToRun(evening));

        // Still running from the evening before, which is the start it belongs to.
        Assert.True(schedule.IsTimeToRun(afterMidnight));
        // At 01:00 the running occurrence is the one that began at 22:00 the evening before, so
        // its last start and its next end fall on either side of midnight.
        Assert.Equal(new DateTime(2024, 6, 10, 22, 0, 0), schedule.LastStartTime(afterMidnight));
        Assert.Equal(new DateTime(2024, 6, 11, 2, 0, 0), schedule.NextEnd(afterMidnight));
        // An occurrence already counts as ended at its end instant itself, not only after it.
        Assert.True(schedule.HasEnded(new DateTime(2024, 6, 11, 2, 0, 0)));
    }

    [Fact]
    public void DaysAndTheDateRangeLimitTheOccurrences()
    {
        var schedule = Overnight();
        schedule.Days = [DayOfWeek.Friday];
        schedule.EndDate = new DateOnly(2024, 6, 14);

        // Monday 10 June: the next run is on Friday 14 June, and after that day nothing is left.
        Assert.Equal(new DateTime(2024, 6, 14, 22, 0, 0), schedule.NextStart(new DateTime(2024, 6, 10, 12, 0, 0)));
        // After the only Friday start that the end date still allows, there is no later start
        // left, so the result is null.
        Assert.Null(schedule.NextStart(new DateTime(2024, 6, 14, 23, 0, 0)));
        // One in the morning after the end date is still due, because it belongs to the Friday
        // occurrence that started within the range; the end date limits starts, not their ends.
        Assert.True(schedule.IsTimeToRun(new DateTime(2024, 6, 15, 1, 0, 0)));
    }

    [Fact]
    public void ASunsetStartTakesTheOffsetOnTopOfThatDaysSunset()
    {
        var schedule = Overnight();
        schedule.StartTimeMode = ScheduleTimeModes.Sunset;
        // Minus 30 minutes on a sunset near 21:21 gives about 20:51, and the range below allows
        // five minutes either side.
        schedule.StartTimeOffsetMinutes = -30;
        schedule.SunTimeProvider = new LondonSunTimes();

        Assert.True(schedule.UsesSunTimes);
        // Sunset in London on 21 June 2024 is about 21:21 local time.
        var start = schedule.NextStart(new DateTime(2024, 6, 21, 12, 0, 0))!.Value;
        Assert.InRange(start, new DateTime(2024, 6, 21, 20, 46, 0), new DateTime(2024, 6, 21, 20, 56, 0));
        // Only the start follows the sun; the end stays at the fixed 02:00 on the next morning.
        Assert.Equal(new DateTime(2024, 6, 22, 2, 0, 0), schedule.NextEnd(new DateTime(2024, 6, 21, 12, 0, 0)));
    }

    [Fact]
    public void ASunTimeWithoutALocationNeverStarts()
    {
        var schedule = Overnight();
        schedule.StartTimeMode = ScheduleTimeModes.Sunrise;

        // With no sun time provider there is no sunrise to start from, so the schedule has no next
        // start and is never due to run.
        Assert.Null(schedule.NextStart(new DateTime(2024, 6, 21, 12, 0, 0)));
        Assert.False(schedule.IsTimeToRun(new DateTime(2024, 6, 21, 12, 0, 0)));
    }
}

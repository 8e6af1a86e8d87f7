/*
 * Drives ScheduleManager by calling CheckSchedules with chosen times on one fixed day instead of a
 * running clock. The start callback adds each schedule code to started and returns an end action
 * that adds the code to ended; setting failure makes the start throw. Each test builds a manager,
 * runs checks at given hours and reads states from GetScheduleData.
 */
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging.Abstractions;

namespace RalriTia.Tests.BusinessLogic;

public class ScheduleManagerTests
{
    /// <summary>
    /// Every schedule window and every check time is an offset in hours from this day.
    /// </summary>
    private static readonly DateTime Day = new(2026, 6, 1);
    private readonly List<string> started = new();
    private readonly List<string> ended = new();
    /// <summary>
    /// Null lets starts succeed; once set, every start call throws it.
    /// </summary>
    private Exception failure;

    private ScheduleManager CreateManager(params Schedule[] schedules)
    {
        // The manager calls this with the check time and the schedule, and keeps the returned
        // function to end the schedule later.
        var manager = new ScheduleManager(NullLoggerFactory.Instance, (now, schedule) =>
        {
            if (failure != null)
                throw failure;
            started.Add(schedule.Code);
            return Task.FromResult<Func<Task>>(() => { ended.Add(schedule.Code); return Task.CompletedTask; });
        });
        manager.RefreshScheduler(schedules);
        return manager;
    }

    /// <summary>
    /// Each schedule starts on Day and runs a Cue action with play code C1; priority defaults to 0.
    /// </summary>
    private static Schedule Schedule(int id, int startHour, int endHour, byte priority = 0) => new()
    {
        ScheduleId = id,
        Code = "S" + id,
        Name = "Schedule " + id,
        Enabled = true,
        StartDate = DateOnly.FromDateTime(Day),
        StartTime = TimeSpan.FromHours(startHour),
        EndTime = TimeSpan.FromHours(endHour),
        Action = new TriggerActionBase { Type = TriggerActionTypes.Cue, PlayCode = "C1", Priority = priority },
    };

    /// <summary>
    /// Single throws unless exactly one entry has the id.
    /// </summary>
    private static ScheduleStates State(ScheduleManager manager, int id) => manager.GetScheduleData().Single(x => x.InternalId == id).State;

    [Fact]
    public async Task StartsTheActionWhenItsTimeComesAndEndsItAfterwards()
    {
        var manager = CreateManager(Schedule(1, 11, 13));

        // At hour 10 the 11–13 window has not opened, so nothing starts and the status reports the
        // coming start.
        await manager.CheckSchedules(Day.AddHours(10));
        Assert.Empty(started);
        Assert.StartsWith("Start at", manager.GetScheduleData()[0].StatusText);

        await manager.CheckSchedules(Day.AddHours(11));
        // The check at 12 finds the schedule already running, so started still holds only one S1.
        await manager.CheckSchedules(Day.AddHours(12));
        Assert.Equal(new[] { "S1" }, started);
        Assert.Equal(ScheduleStates.Running, State(manager, 1));

        // At 13.5 the window has closed, so the end action runs once.
        await manager.CheckSchedules(Day.AddHours(13.5));
        Assert.Equal(new[] { "S1" }, ended);
        Assert.NotEqual(ScheduleStates.Running, State(manager, 1));
    }

    [Fact]
    public async Task HigherPriorityScheduleTakesOver()
    {
        var manager = CreateManager(Schedule(1, 10, 14), Schedule(2, 11, 12, priority: 5));

        // At 10.5 only S1 runs; at 11.5 S2, with priority 5 and inside its window, starts and S1
        // is ended.
        await manager.CheckSchedules(Day.AddHours(10.5));
        await manager.CheckSchedules(Day.AddHours(11.5));

        Assert.Equal(new[] { "S1", "S2" }, started);
        Assert.Equal(new[] { "S1" }, ended);
    }

    [Fact]
    public async Task DisabledEditedOrSnoozedSchedulesDoNotStart()
    {
        var disabled = Schedule(1, 11, 13);
        disabled.Enabled = false;
        var manager = CreateManager(disabled, Schedule(2, 11, 13));
        // Schedule 2 is in edit mode, so at hour 12 it reports InEditor and does not start.
        manager.SetScheduleInEditMode(2);

        await manager.CheckSchedules(Day.AddHours(12));
        Assert.Equal((ScheduleStates.Disabled, ScheduleStates.InEditor), (State(manager, 1), State(manager, 2)));

        manager.RemoveScheduleFromEditMode(2);
        // A snooze until hour 15 keeps every schedule from starting at 12, and the returned info
        // says so.
        manager.SnoozeUntil = Day.AddHours(15);
        var info = await manager.CheckSchedules(Day.AddHours(12));

        Assert.Empty(started);
        Assert.StartsWith("Schedules snoozed until", info);
    }

    [Fact]
    public async Task FailedStartIsNotRetriedAtOnce()
    {
        var manager = CreateManager(Schedule(1, 11, 13));
        failure = new InvalidOperationException("cue missing");

        // The failed start at 12 puts the schedule in Error; with failure cleared, the check at
        // 12.1 still does not start it.
        await manager.CheckSchedules(Day.AddHours(12));
        failure = null;
        await manager.CheckSchedules(Day.AddHours(12.1));

        Assert.Empty(started);
        Assert.Equal(ScheduleStates.Error, State(manager, 1));
    }

    [Fact]
    public async Task FailedEndActionIsNotRetriedOnEveryCheck()
    {
        var endCalls = 0;
        var manager = new ScheduleManager(NullLoggerFactory.Instance, (now, schedule) =>
            Task.FromResult<Func<Task>>(() => { endCalls++; return Task.FromException(new InvalidOperationException("device unreachable")); }));
        manager.RefreshScheduler([Schedule(1, 11, 12)]);

        await manager.CheckSchedules(Day.AddHours(11.5));
        // The end at 12.5 throws out of CheckSchedules; the check at 12.6 does not call the end
        // action again, so endCalls stays at 1.
        await Assert.ThrowsAsync<InvalidOperationException>(() => manager.CheckSchedules(Day.AddHours(12.5)));
        await manager.CheckSchedules(Day.AddHours(12.6));

        Assert.Equal(1, endCalls);
        Assert.NotEqual(ScheduleStates.Running, State(manager, 1));
    }
}

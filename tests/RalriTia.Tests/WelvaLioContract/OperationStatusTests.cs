/*
 * Checks OperationStatus in two areas. Schedule lists are replaced by ID, with a flag telling
 * whether anything changed. What is playing is tracked, including the summary text, the last
 * started entry and the light and sound flags.
 */
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging.Abstractions;

namespace RalriTia.Tests.WelvaLioContract;

public class OperationStatusTests
{
    private static ScheduleData Schedule(int id, ScheduleStates state) => new(id, "S" + id, "Schedule " + id) { State = state };

    [Fact]
    public void ScheduleUpdateAddsRemovesAndUpdatesById()
    {
        var status = new OperationStatus(NullLogger.Instance);
        Assert.True(status.UpdateScheduleData([Schedule(1, ScheduleStates.Disabled), Schedule(2, ScheduleStates.Disabled)]));
        // Kept to check that an updated schedule stays the same object.
        var kept = status.Schedules[2];

        // Schedule 1 is dropped, 2 is updated in place and 3 is added.
        Assert.True(status.UpdateScheduleData([Schedule(2, ScheduleStates.Running), Schedule(3, ScheduleStates.Disabled)]));

        Assert.Equal([2, 3], status.Schedules.Keys.Order());
        Assert.Same(kept, status.Schedules[2]);
        // Lookup works by ID or by code: Running counts as enabled, Disabled does not, and an
        // unknown code gives null.
        Assert.True(status.IsScheduleEnabled(2));
        Assert.False(status.IsScheduleEnabled("S3"));
        Assert.Null(status.IsScheduleEnabled("S1"));
    }

    [Fact]
    public void SameSchedulesAgainAreNotAChange()
    {
        var status = new OperationStatus(NullLogger.Instance);
        status.UpdateScheduleData([Schedule(1, ScheduleStates.Disabled)]);

        // The same data again is not a change, but a different name and status text is, and so is
        // an empty list, which clears every schedule.
        Assert.False(status.UpdateScheduleData([Schedule(1, ScheduleStates.Disabled)]));
        Assert.True(status.UpdateScheduleData([new ScheduleData(1, "S1", "x") { State = ScheduleStates.Disabled, StatusText = "next at 10:00" }]));
        Assert.True(status.UpdateScheduleData([]));
        Assert.Empty(status.Schedules);
    }

    [Fact]
    public void OutputDetailsPreferTimelinesThenTheNewestCue()
    {
        var status = new OperationStatus(NullLogger.Instance);
        status.StartPlaying(PlayingDataTypes.Cue, 5, "INTRO", null, null, true, false, false, "a");

        // A single cue is shown by its code in brackets and reported as the last started entry.
        Assert.Equal("Cue: [INTRO]", status.GetOutputDetails(true, out var last));
        Assert.Equal(5, last.InternalId);
        Assert.True(status.LightActive);
        Assert.False(status.SoundActive);

        status.StartPlaying(PlayingDataTypes.Timeline, 1, "SHOW", "Show", null, false, true, false, "b");
        status.StartPlaying(PlayingDataTypes.Timeline, 2, "SHOW2", "Show 2", null, false, true, false, "c");
        // Timelines are counted and take over the summary from the cue that is still playing.
        Assert.Equal("Playing 2 timelines", status.GetOutputDetails(false, out _));

        Assert.True(status.EndAllPlaying(PlayingDataTypes.Timeline));
        Assert.True(status.EndPlaying(PlayingDataTypes.Cue, 5));
        // Ending the same cue a second time reports that nothing ended.
        Assert.False(status.EndPlaying(PlayingDataTypes.Cue, 5));
        // With nothing playing the summary is empty and both flags are off.
        Assert.Equal(string.Empty, status.GetOutputDetails(false, out _));
        Assert.False(status.LightActive || status.SoundActive);
    }
}

/*
 * Round-trips cues, timelines and schedules through Transform's to-web and back methods. It checks
 * the values the conversions change on the way: enum names turned into upper-case text, reordered
 * lists, clamped numbers, defaults for empty day sets and IDs for new tracks. Transform.Timeline
 * takes the web model together with an existing timeline, so each test passes a fresh
 * SampleTimeline.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio.Contract;
using TimelineEvent = JalneTec.RalriTia.BusinessObject.TimelineEvent;

namespace RalriTia.Tests.WebModel;

public class TransformTests
{
    /// <summary>
    /// UTC keeps the zone conversion from shifting any time these tests compare.
    /// </summary>
    private static readonly TimeZoneInfo Zone = TimeZoneInfo.Utc;

    [Fact]
    public void CueRoundTripsThroughItsWebModel()
    {
        var cue = new Cue
        {
            CueId = 7, Name = "Intro", Code = "C7", Description = "Opening look", CueType = CueTypes.DmxSnapshot,
            UsedCosmosIds = new() { 2, 1 }, SoundId = 3, SoundVolume = 0.5, Dimmer = 0.8, Priority = 50, ZoneId = 4,
            InPointMS = 100, OutPointMS = 900, Favorite = true,
        };

        var model = Transform.CueToWeb(Zone, cue);
        var back = Transform.Cue(model);

        // The web model carries the cue type as its upper-case enum name plus display text.
        Assert.Equal(("DMXSNAPSHOT", "Static Cue"), (model.CueType, model.CueTypeText));
        // The IDs were given as 2, 1 and come out sorted.
        Assert.Equal(new[] { 1, 2 }, model.UsedCosmosIds);
        Assert.Equal((cue.Name, cue.Code, cue.Description, cue.SoundId, cue.SoundVolume, cue.Dimmer, cue.Priority, cue.ZoneId, cue.InPointMS, cue.OutPointMS, cue.Favorite),
            (back.Name, back.Code, back.Description, back.SoundId, back.SoundVolume, back.Dimmer, back.Priority, back.ZoneId, back.InPointMS, back.OutPointMS, back.Favorite));
    }

    /// <summary>
    /// Priority from the web is held to the range 1 through 200: 0 rises to 1, and 300 drops to
    /// 200.
    /// </summary>
    [Theory]
    [InlineData(0, 1)]
    [InlineData(300, 200)]
    public void CuePriorityFromTheWebIsClamped(int sent, int stored)
    {
        Assert.Equal((byte)stored, Transform.Cue(new CueModel { Priority = sent }).Priority);
    }

    /// <summary>
    /// The tracks are listed out of sort order, and the comment event sits on a track, so the tests
    /// can see tracks being reordered and the comment's track being dropped.
    /// </summary>
    private static Timeline SampleTimeline() => new()
    {
        TimelineId = 3, Name = "Show", Code = "T3", DurationMS = 60000,
        Tracks = new()
        {
            new() { TimelineTrackId = 11, Name = "Lights", Type = TimelineEventTypes.Cue, SortOrder = 1 },
            new() { TimelineTrackId = 12, Name = "Music", Type = TimelineEventTypes.Sound, SortOrder = 0 },
        },
        Events = new()
        {
            new() { TimelineEventId = 21, Type = TimelineEventTypes.Cue, PlayCode = "C7", TimestampMS = 1000, DurationMS = 5000, TimelineTrackId = 11 },
            new() { TimelineEventId = 22, Type = TimelineEventTypes.Comment, Name = "Chorus", TimestampMS = 2000, DurationMS = 500, TimelineTrackId = 11 },
        },
    };

    [Fact]
    public void TimelineWithTracksRoundTripsThroughItsWebModel()
    {
        var timeline = SampleTimeline();

        var model = Transform.TimelineToWeb(Zone, timeline);
        var back = Transform.Timeline(model, SampleTimeline());

        // Tracks go to the web by SortOrder, Music (0) before Lights (1), with their types as
        // upper-case names.
        Assert.Equal(new[] { ("Music", "SOUND"), ("Lights", "CUE") }, model.Tracks.Select(t => (t.Name, t.Type)));
        // Both existing track IDs survive the trip back, though not necessarily in order, hence
        // the sort.
        Assert.Equal(new[] { 11, 12 }, back.Tracks.Select(t => t.TimelineTrackId).Order());
        // The comment event comes back with no PlayCode and no track, while the cue event keeps
        // both.
        Assert.Equal(new[] { (TimelineEventTypes.Cue, "C7", (int?)11), (TimelineEventTypes.Comment, null, null) },
            back.Events.Select(e => (e.Type, e.PlayCode, e.TimelineTrackId)));
    }

    [Fact]
    public void NewTracksGetNegativeIdsAndUnknownEventTypesSurvive()
    {
        var model = Transform.TimelineToWeb(Zone, SampleTimeline());
        // ID 0 marks a track that is not stored yet.
        model.Tracks.Add(new TimelineTrackModel { TimelineTrackId = 0, Name = "More lights", Type = "CUE", SortOrder = 2 });
        model.Events.Add(new TimelineEventModel { TimelineEventId = 23, Type = "LASER", TimestampMS = 3000 });

        var back = Transform.Timeline(model, SampleTimeline());
        var laser = back.Events.Single(e => e.TimelineEventId == 23);

        // The new track is given -1 rather than keeping 0.
        Assert.Equal(-1, back.Tracks.Single(t => t.Name == "More lights").TimelineTrackId);
        // An event type Transform does not know becomes Unknown, with its text kept in RawType,
        // and that text is sent back to the web unchanged.
        Assert.Equal((TimelineEventTypes.Unknown, "LASER"), (laser.Type, laser.RawType));
        Assert.Equal("LASER", Transform.TimelineEventToWeb(Zone, laser).Type);
    }

    [Fact]
    public void TrackOfAnEventTypeWithoutTracksIsRefused()
    {
        // COMMENT is refused as a track type, which matches comment events losing their track on
        // the way back.
        Assert.Throws<ArgumentException>(() => Transform.TimelineTrack(new TimelineTrackModel { Name = "x", Type = "COMMENT" }));
    }

    [Fact]
    public void ScheduleRoundTripsThroughItsWebModel()
    {
        var schedule = new Schedule
        {
            ScheduleId = 5, Name = "Evening", Code = "S5", Enabled = true,
            StartTime = TimeSpan.FromHours(18), EndTime = TimeSpan.FromHours(23), StartDate = new DateOnly(2026, 1, 1),
            Days = new() { DayOfWeek.Friday, DayOfWeek.Saturday },
            Action = new TriggerActionBase { Type = TriggerActionTypes.Timeline, PlayCode = "T3", Priority = 20 },
        };

        var model = Transform.ScheduleToWeb(Zone, schedule);
        var back = Transform.Schedule(model);

        // Days go to the web as a set of upper-case day names.
        Assert.Equal(new HashSet<string> { "FRIDAY", "SATURDAY" }, model.Days);
        Assert.Equal((schedule.Name, schedule.Code, schedule.Enabled, schedule.StartTime, schedule.EndTime, schedule.StartDate),
            (back.Name, back.Code, back.Enabled, back.StartTime, back.EndTime, back.StartDate));
        Assert.Equal(schedule.Days, back.Days);
        Assert.Equal((TriggerActionTypes.Timeline, "T3", (byte)20), (back.Action.Type, back.Action.PlayCode, back.Action.Priority));
    }

    [Fact]
    public void ScheduleWithoutDaysIsShownAndStoredForEveryDay()
    {
        // The schedule has no days and a bare action; the 900-minute offset is set on the web
        // model afterwards.
        var model = Transform.ScheduleToWeb(Zone, new Schedule { Action = new TriggerActionBase() });
        model.StartTimeOffsetMinutes = 900;

        var back = Transform.Schedule(model);

        // An empty day set is shown as all seven days and stored as seven.
        Assert.Equal(7, model.Days.Count);
        Assert.Equal(7, back.Days.Count);
        // 900 minutes comes back as 720, so the stored offset is held to at most 720.
        Assert.Equal(720, back.StartTimeOffsetMinutes);
    }
}

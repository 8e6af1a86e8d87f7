/*
 * Exercises timelines against a real SQLite data manager in a temporary folder unique to each test
 * instance, and also checks timecode arithmetic and the chase service's play decision. The first
 * test stores a cue and its snapshot file, builds a timeline through the message server, and waits
 * for the cue's bytes on the output rig.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using RalriTia.Tests.WelvaLio;
using ConfigManager = RalriTia.Tests.DataAccess.DataManagerTests.ConfigManager;
using Timeline = JalneTec.RalriTia.BusinessObject.Timeline;
using TimelineEvent = JalneTec.RalriTia.BusinessObject.TimelineEvent;

namespace RalriTia.Tests.RalriTia;

public class TimelineTests : IDisposable
{
    /// <summary>
    /// The GUID in "N" form gives each instance its own folder.
    /// </summary>
    private readonly HostConfig hostConfig = new(Path.Combine(Path.GetTempPath(), "ralritia-timeline-" + Guid.NewGuid().ToString("N")));

    public void Dispose()
    {
        // Pooled connections can keep the database file open, which would block the directory
        // delete.
        SqliteConnection.ClearAllPools();
        if (Directory.Exists(hostConfig.DataFolder))
            Directory.Delete(hostConfig.DataFolder, true);
    }

    [Fact]
    public async Task StoredTimelinePlaysItsCueOut()
    {
        Directory.CreateDirectory(hostConfig.CueFolder);
        var configManager = ConfigManager.For(hostConfig);
        var dataManager = new DataManager(NullLoggerFactory.Instance, configManager);
        // The database has to be initialised before SaveCue; the returned id then names the cue
        // file written next.
        await dataManager.InitializeDatabase([], hostConfig);
        var cueId = (await dataManager.SaveCue(new Cue { Name = "Look", Code = "LOOK", CueType = CueTypes.DmxSnapshot })).Id;
        // The snapshot maps universe 1 to the two bytes 33 and 44 that the listener later waits
        // for.
        File.WriteAllText(Path.Combine(hostConfig.CueFolder, Cue.GetCueFileName(cueId, CueTypes.DmxSnapshot)),
            JsonConvert.SerializeObject(new Dictionary<int, byte[]> { [1] = [33, 44] }));

        using var acnListener = OutputPipelineTests.Listen(25668);
        using var rig = new OutputPipelineTests.Rig(25668, 26554);
        var messageServer = new MessageServer(NullLogger<MessageServer>.Instance, NullLoggerFactory.Instance, configManager, dataManager,
            null, null, null, new NullAudioManager(NullLoggerFactory.Instance), null, null, rig.PortOperationManager, new ServiceCollection().BuildServiceProvider());
        // A single cue event at 200 ms inside a 5 s timeline with chase off, so it plays without
        // any timecode.
        var stored = new Timeline
        {
            TimelineId = 4, Code = "SHOW", Name = "Show", DurationMS = 5000, Loop = 1, TimecodeChaseMode = TimecodeChaseMode.Off,
            Events = [new TimelineEvent { TimelineEventId = 1, Type = TimelineEventTypes.Cue, PlayCode = "LOOK", TimestampMS = 200, Loop = 1 }],
        };

        var timeline = await messageServer.BuildTimelineInstance(stored);
        Assert.True(timeline.HasLightEvents);
        // A non-null result from PlayTimeline means the timeline started.
        Assert.NotNull(await rig.PortOperationManager.PlayTimeline(stored.TimelineId, stored.Code, stored.Name, timeline, stored.Loop));

        Assert.Equal(7, await OutputPipelineTests.ReceiveUniverse(acnListener, OutputPipelineTests.ParseAcn, [33, 44]));
    }

    [Fact]
    public void TimecodeCountsFramesAtItsTypesRate()
    {
        // 00:01:00:12 at 25 fps is frame 1512; drop-frame 00:10:00;00 is frame 17 982 at 1001/30 ms a frame.
        Assert.Equal(60480, TimecodeMath.ToMilliseconds(0, 1, 0, 12, ArtTimeCodeTypes.Ebu), 3);
        // The 25 fps case above works out as 1512 frames of 40 ms, which is 60 480 ms. Here, 17
        // 982 frames of 1001/30 ms give 599 999.4 ms. All values are compared to three decimals.
        Assert.Equal(599999.4, TimecodeMath.ToMilliseconds(0, 10, 0, 0, ArtTimeCodeTypes.DropFrame), 3);
        // Smpte runs at 30 frames a second, so one frame lasts 33.333 ms.
        Assert.Equal(1000.0 / 30, TimecodeMath.FrameDurationMS(ArtTimeCodeTypes.Smpte), 3);
    }

    [Fact]
    public void OnlyTimecodeOnlyTimelinesAreRefusedWithoutTimecode()
    {
        // This rig uses its own pair of ports, different from the first test's.
        using var rig = new OutputPipelineTests.Rig(25678, 26564);
        var chase = new TimecodeChaseService(NullLogger<TimecodeChaseService>.Instance,
            new TimecodeClock(NullLogger<TimecodeClock>.Instance, rig.OutputManager), rig.PortOperationManager, new ServiceCollection().BuildServiceProvider());

        // With chase off, the start position and the loop count pass through unchanged.
        var plain = chase.ResolvePlay(new Timeline { TimelineId = 1, DurationMS = 5000, Loop = 2, TimecodeChaseMode = TimecodeChaseMode.Off }, Milliseconds.FromMS(300));
        Assert.False(plain.Refused);
        Assert.Equal(Milliseconds.FromMS(300), plain.StartPos);
        Assert.Equal(2, plain.Loop);

        // A timecode-only timeline with no timecode arriving is refused, even with no start
        // position given.
        Assert.True(chase.ResolvePlay(new Timeline { TimelineId = 2, DurationMS = 5000, TimecodeChaseMode = TimecodeChaseMode.TimecodeOnly }, null).Refused);
    }
}

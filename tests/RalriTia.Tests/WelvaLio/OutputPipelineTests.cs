/*
 * Builds an in-process output pipeline and checks what it sends, with UDP listeners on loopback.
 * Rig maps cosmos 1 to an sACN stream and an Art-Net stream and drives a PortOperationManager with
 * two 25 ms timers. The tests play snapshot cues, captures, routed sACN input and timelines
 * through the Rig, then parse each received packet into universe and slots until the expected
 * first slots arrive. Each test offsets both ports by its own multiple of 10, so no two rigs bind
 * the same port. The last tests drive timeline event instances directly through preload, trigger
 * and dispose, against a timeline that never starts.
 */
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.StreamIO;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;

namespace RalriTia.Tests.WelvaLio;

/// <summary>
/// xUnit makes a new instance for each test, so each test gets its own cue folder and deletes it
/// afterwards.
/// </summary>
public class OutputPipelineTests : IDisposable
{
    /// <summary>
    /// Offsets from the standard sACN port 5568 and Art-Net port 6454.
    /// </summary>
    private const int AcnPort = 25568;
    private const int ArtNetPort = 26454;
    private readonly string folder = Directory.CreateTempSubdirectory("cues").FullName;

    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>
    /// Writes a snapshot cue as JSON mapping universe 1 to its slots; Newtonsoft writes the byte
    /// array as a base64 string.
    /// </summary>
    private string WriteCue(string name, byte[] universe1)
    {
        var path = Path.Combine(folder, name);
        File.WriteAllText(path, JsonConvert.SerializeObject(new Dictionary<int, byte[]> { [1] = universe1 }));
        return path;
    }

    /// <summary>
    /// ReuseAddress lets the listener bind a port that another socket already holds.
    /// </summary>
    internal static UdpClient Listen(int port)
    {
        var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        socket.Bind(new IPEndPoint(IPAddress.Loopback, port));
        return new UdpClient { Client = socket };
    }

    /// <summary>Receives until a packet gives the expected first slots, or fails after the timeout.</summary>
    internal static async Task<int> ReceiveUniverse(UdpClient client, Func<byte[], (int Universe, byte[] Slots)?> parse, byte[] expected)
    {
        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(10));
        (int Universe, byte[] Slots)? last = null;
        // A receive timeout ends in OperationCanceledException, which is swallowed so the loop
        // condition ends the wait.
        while (!cts.IsCancellationRequested)
        {
            try
            {
                var result = await client.ReceiveAsync(cts.Token);
                // Packets that do not parse keep the last parsed one, so the failure message shows
                // the last real slots and not nothing.
                last = parse(result.Buffer) ?? last;
                // Only the first expected.Length slots are compared; the rest of the universe is
                // ignored.
                if (last is { } l && l.Slots.AsSpan(0, expected.Length).SequenceEqual(expected))
                    return l.Universe;
            }
            catch (OperationCanceledException)
            {
            }
        }
        // Assert.Fail throws; the return below only satisfies the compiler.
        Assert.Fail($"Expected slots {string.Join(",", expected)}, last received {(last is { } x ? string.Join(",", x.Slots.Take(expected.Length)) : "nothing")}");
        return 0;
    }

    /// <summary>
    /// An E1.31 data packet has root vector 4 at offset 18, so sync packets (vector 8) are skipped;
    /// the universe is big-endian at 113, and the slots start at 126, after the start code.
    /// </summary>
    internal static (int, byte[])? ParseAcn(byte[] p) =>
        p.Length > 126 && BinaryPrimitives.ReadUInt32BigEndian(p.AsSpan(18)) == 4
            ? (BinaryPrimitives.ReadUInt16BigEndian(p.AsSpan(113)), p[126..])
            : null;

    /// <summary>
    /// Only ArtDmx (opcode 0x5000, little-endian) is accepted; SubUni at 14 and Net at 15 make the
    /// Port-Address, and the data starts at 18.
    /// </summary>
    private static (int, byte[])? ParseArtNet(byte[] p) =>
        p.Length > 18 && p.AsSpan(0, 8).SequenceEqual("Art-Net\0"u8) && BinaryPrimitives.ReadUInt16LittleEndian(p.AsSpan(8)) == 0x5000
            ? (p[14] | (p[15] << 8), p[18..])
            : null;

    internal sealed class Rig : IDisposable
    {
        public readonly OutputManager OutputManager = new(NullLogger<OutputManager>.Instance);
        public readonly AcnStream Acn;
        public readonly ArtNetStream ArtNet;
        public readonly PortOperationManager PortOperationManager;
        /// <summary>
        /// Two 25 ms timers (40 frames a second) are handed to the PortOperationManager; Rig owns
        /// them and disposes them.
        /// </summary>
        private readonly HighAccuracyTimer outputTimer = new("OUTPUT", Milliseconds.FromMS(25));
        private readonly HighAccuracyTimer scheduleTimer = new("SCHEDULE", Milliseconds.FromMS(25));

        public Rig(int acnPort, int artNetPort)
        {
            var loggerFactory = NullLoggerFactory.Instance;
            // The stream sends to acnPort on loopback, where the test's listener is bound.
            Acn = new AcnStream(loggerFactory, Guid.NewGuid(), "pipeline test", IPAddress.Loopback, 100, new byte[6], 1, acnPort);
            ArtNet = new ArtNetStream(loggerFactory, IPAddress.Loopback, IPAddress.Parse("255.0.0.0"), "test", "pipeline test", new byte[6], 1, artNetPort);
            OutputManager.SetOutput(Acn);
            OutputManager.SetOutput(ArtNet);
            // Cosmos 1 goes out as sACN universe 7 and as Art-Net universe 3 (Port-Address 2).
            Assert.True(OutputManager.AddMapping(1, StreamPortTypes.sACN, Acn.PortId, Acn.DeviceId, IPAddress.Loopback, 7, 0, null, 0, "127.0.0.1"));
            // The Art-Net mapping uses universe 3, which ReceiveUniverse returns as Port-Address
            // 2.
            Assert.True(OutputManager.AddMapping(1, StreamPortTypes.ArtNet, ArtNet.PortId, ArtNet.DeviceId, IPAddress.Loopback, 3, 0, null, 0, "127.0.0.1"));
            PortOperationManager = new PortOperationManager(loggerFactory, OutputManager, new NullAudioManager(loggerFactory),
                [outputTimer, scheduleTimer], new MasterClock());
        }

        /// <summary>
        /// Disposed in reverse order of construction: the manager first, then the outputs it uses,
        /// then the timers.
        /// </summary>
        public void Dispose()
        {
            PortOperationManager.Dispose();
            OutputManager.DisposeAllOutputs();
            outputTimer.Dispose();
            scheduleTimer.Dispose();
        }
    }

    [Fact]
    public async Task PlayedCuesAreMergedAndSentAsSacnAndArtNet()
    {
        using var acnListener = Listen(AcnPort);
        using var artNetListener = Listen(ArtNetPort);
        using var rig = new Rig(AcnPort, ArtNetPort);

        // Two cues on two layers of one universe merge at equal priority (additively by default),
        // and the channel override takes its channel over on top of both.
        await rig.PortOperationManager.PlayCue(WriteCue("a.json", [10, 20, 30, 0]), null, null, 1, 1, "A", "cue a", CueTypes.DmxSnapshot, false, 1.0);
        // Cue b plays on playback layer 1, while cue a uses the default layer.
        await rig.PortOperationManager.PlayCue(WriteCue("b.json", [5, 50, 0, 0]), null, null, 1, 2, "B", "cue b", CueTypes.DmxSnapshot, false, 1.0, playbackLayer: 1);
        rig.PortOperationManager.SetChannelOverride("test", 1, 3, 99);

        // Additive merge: 10+5, 20+50, 30+0 gives 15, 70, 30; the override then sets the third
        // slot to 99.
        byte[] expected = [15, 70, 99, 0];
        Assert.Equal(7, await ReceiveUniverse(acnListener, ParseAcn, expected));
        Assert.Equal(2, await ReceiveUniverse(artNetListener, ParseArtNet, expected));
    }

    /// <summary>
    /// Twenty frames 25 ms apart, each followed by a sync; frame i has slots i*10 and 7, so the
    /// last frame gives 190 and 7.
    /// </summary>
    private string WriteCapture()
    {
        var capture = Path.Combine(folder, "capture.pcap");
        // The writer is disposed before the path is returned, so the file is complete when a
        // player opens it.
        using (var writer = new JalneTec.WelvaLio.FileIO.PCapAcnFileWriter(capture, Guid.NewGuid(), "recorder"))
        {
            for (var i = 0; i < 20; i++)
            {
                writer.Output(DmxDataOutputPacket.CreateFullFrame(0, Milliseconds.FromMS(i * 25), i, 1, null, [(byte)(i * 10), 7], 1));
                writer.Output(DmxDataOutputPacket.CreateSync(0, Milliseconds.FromMS(i * 25), i, 1, null));
            }
        }
        return capture;
    }

    /// <summary>A timeline instance that has no master clock yet and takes no data operations.</summary>
    private sealed class UnstartedTimeline : ITimelineInstance
    {
        /// <summary>
        /// Null means the timeline has no master clock yet.
        /// </summary>
        public Milliseconds? MasterClockOffset => null;

        public void TriggerDataOperation((Milliseconds, TriggerDataOperations, object) value)
        {
        }
    }

    [Fact]
    public async Task CapturedCuePlaysItsFramesOut()
    {
        var capture = WriteCapture();
        using var acnListener = Listen(AcnPort + 10);
        using var artNetListener = Listen(ArtNetPort + 10);
        using var rig = new Rig(AcnPort + 10, ArtNetPort + 10);

        // Waiting for 190, 7 shows that the cue played through all 20 frames, not just its first.
        await rig.PortOperationManager.PlayCue(capture, Milliseconds.FromMS(25), null, 1, 3, "C", "capture", CueTypes.Capture, false, 1.0);

        // The last frame of the capture, once the cue has played through to it.
        Assert.Equal(7, await ReceiveUniverse(acnListener, ParseAcn, [190, 7]));
    }

    [Fact]
    public async Task ReceivedSacnIsRoutedToArtNet()
    {
        using var artNetListener = Listen(ArtNetPort + 20);
        using var rig = new Rig(AcnPort + 20, ArtNetPort + 20);
        // Input universe 4 is opened before routing sends it to cosmos 1, which goes out as
        // Art-Net universe 3.
        rig.OutputManager.SetInputUniverses(new Dictionary<StreamPortTypes, IReadOnlyCollection<int>> { [StreamPortTypes.sACN] = [4] });
        rig.PortOperationManager.StartRouting(new Dictionary<StreamPortTypes, IDictionary<int, int>> { [StreamPortTypes.sACN] = new Dictionary<int, int> { [4] = 1 } });

        // A console sends universe 4; it plays on cosmos 1, which goes out as Art-Net universe 3.
        using var console = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        // The receive is started before the first send so no routed packet is missed.
        var receive = ReceiveUniverse(artNetListener, ParseArtNet, [42, 43]);
        // Up to 199 packets 25 ms apart, about 5 s, each with the next sequence number; sending
        // stops once the receive completes, and i < 200 keeps the byte from wrapping.
        for (byte i = 1; !receive.IsCompleted && i < 200; i++)
        {
            await console.SendAsync(RecordTests.AcnPacket(4, i, [42, 43]), new IPEndPoint(IPAddress.Loopback, AcnPort + 20));
            await Task.Delay(25);
        }
        Assert.Equal(2, await receive);
    }

    [Fact]
    public async Task TimelinePlaysItsCueAndRunsItsPreset()
    {
        using var acnListener = Listen(AcnPort + 30);
        using var artNetListener = Listen(ArtNetPort + 30);
        using var rig = new Rig(AcnPort + 30, ArtNetPort + 30);
        var cue = WriteCue("snapshot.json", [77, 88]);
        // RunContinuationsAsynchronously keeps the test's continuation from running inside the
        // preset's start callback.
        var presetStarted = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        var timeline = new Timeline(9, "show", "SHOW") { DurationMS = Milliseconds.FromMS(5000) };
        // The snapshot cue starts at 0 ms and the preset at 100 ms on track 1, both within the
        // 5000 ms timeline.
        timeline.AddEvent(0, new TimelineEventSnapshotCue("look", async () =>
            (StaticPlayer)await rig.PortOperationManager.LoadPlayer(cue, null, null, 5, CueTypes.DmxSnapshot)));
        timeline.AddEvent(100, new TimelineEventPreset("preset", () =>
        {
            presetStarted.TrySetResult(true);
            return Task.CompletedTask;
        }, _ => { }), track: 1);

        // PlayTimeline must return a result; then both the cue's slots on universe 7 and the
        // preset start are awaited.
        Assert.NotNull(await rig.PortOperationManager.PlayTimeline(9, "SHOW", "show", timeline, 1));

        Assert.Equal(7, await ReceiveUniverse(acnListener, ParseAcn, [77, 88]));
        Assert.True(await presetStarted.Task.WaitAsync(TimeSpan.FromSeconds(10)));
    }

    [Fact]
    public async Task OutputRegisteredAgainKeepsSending()
    {
        using var acnListener = Listen(AcnPort + 40);
        using var rig = new Rig(AcnPort + 40, ArtNetPort + 40);
        // Registering the same stream again is followed by clearing and re-adding the mapping; the
        // cue must still reach universe 7.
        rig.OutputManager.SetOutput(rig.Acn);
        // The output has a new instance id, so its mapping is added again.
        rig.OutputManager.ClearMapping();
        Assert.True(rig.OutputManager.AddMapping(1, StreamPortTypes.sACN, rig.Acn.PortId, rig.Acn.DeviceId, IPAddress.Loopback, 7, 0, null, 0, "127.0.0.1"));

        await rig.PortOperationManager.PlayCue(WriteCue("a.json", [12, 34]), null, null, 1, 1, "A", "cue a", CueTypes.DmxSnapshot, false, 1.0);

        Assert.Equal(7, await ReceiveUniverse(acnListener, ParseAcn, [12, 34]));
    }

    [Fact]
    public async Task CaptureEventPreloadedTwiceStartsTheInstanceThatIsTriggered()
    {
        var capture = WriteCapture();
        using var rig = new Rig(AcnPort + 50, ArtNetPort + 50);
        var cue = new TimelineEventCaptureCue("capture", async () =>
            (FilePlayer)await rig.PortOperationManager.LoadPlayer(capture, Milliseconds.FromMS(25), null, 3, CueTypes.Capture));
        var timeline = new UnstartedTimeline();
        var first = (TimelineEventCaptureCue.Instance)cue.CreateInstance();
        var second = (TimelineEventCaptureCue.Instance)cue.CreateInstance();
        // Two instances of one capture event, preloaded for 0 ms and 5000 ms, each with its own
        // player.
        await cue.Preload(first, Milliseconds.Zero, timeline, Milliseconds.Zero);
        await cue.Preload(second, Milliseconds.FromMS(5000), timeline, Milliseconds.Zero);
        try
        {
            // The wait for Playing is subscribed before the trigger, so the change is not missed.
            var firstPlaying = first.Player!.PlaybackActive.FirstAsync(x => x == PlayerStatuses.Playing).ToTask();

            await cue.TriggerAsync(first, Milliseconds.Zero, Milliseconds.Zero);

            Assert.Equal(PlayerStatuses.Playing, await firstPlaying.WaitAsync(TimeSpan.FromSeconds(5)));
            // Triggering the first instance must leave the second one's player not playing.
            Assert.NotEqual(PlayerStatuses.Playing, second.Player!.PlaybackActive.Value);
        }
        finally
        {
            first.Dispose();
            second.Dispose();
        }
    }

    [Fact]
    public async Task DimmedPresetEventStopsOnlyFromItsLiveInstance()
    {
        var stops = 0;
        // stops counts each call of the stop action, which is what the dimmer change below can
        // trigger.
        var preset = new TimelineEventPreset("preset", () => Task.CompletedTask, _ => stops++);
        var timeline = new UnstartedTimeline();

        // An instance of an earlier pass that has ended and been disposed.
        var ended = preset.CreateInstance();
        await preset.Preload(ended, Milliseconds.Zero, timeline, Milliseconds.Zero);
        await preset.TriggerAsync(ended, Milliseconds.Zero, Milliseconds.Zero);
        ((IDisposable)ended).Dispose();

        var live = preset.CreateInstance();
        await preset.Preload(live, Milliseconds.Zero, timeline, Milliseconds.Zero);
        await preset.TriggerAsync(live, Milliseconds.Zero, Milliseconds.Zero);
        // Dimming after the earlier instance was disposed must stop only the live one, so stops
        // ends at 1, not 2.
        preset.ControllerFadeDimmer.OnNext(0.5);

        Assert.Equal(1, stops);
        ((IDisposable)live).Dispose();
    }

    [Fact]
    public async Task EndedCueInstancesNoLongerFollowTheEventDimmer()
    {
        var capture = WriteCapture();
        var snapshot = WriteCue("look.json", [1, 2]);
        using var rig = new Rig(AcnPort + 60, ArtNetPort + 60);
        var captureCue = new TimelineEventCaptureCue("capture", async () =>
            (FilePlayer)await rig.PortOperationManager.LoadPlayer(capture, Milliseconds.FromMS(25), null, 3, CueTypes.Capture));
        var snapshotCue = new TimelineEventSnapshotCue("look", async () =>
            (StaticPlayer)await rig.PortOperationManager.LoadPlayer(snapshot, null, null, 5, CueTypes.DmxSnapshot));
        var timeline = new UnstartedTimeline();

        // The instances of a pass that has ended and been disposed.
        var capturePass = (TimelineEventCaptureCue.Instance)captureCue.CreateInstance();
        var snapshotPass = (TimelineEventSnapshotCue.Instance)snapshotCue.CreateInstance();
        await captureCue.Preload(capturePass, Milliseconds.Zero, timeline, Milliseconds.Zero);
        await snapshotCue.Preload(snapshotPass, Milliseconds.Zero, timeline, Milliseconds.Zero);
        capturePass.Dispose();
        snapshotPass.Dispose();

        // The events' dimmers change after both instances were disposed; each player's
        // ControllerDimmer must still be 1.
        captureCue.Dimmer.OnNext(0.5);
        snapshotCue.Dimmer.OnNext(0.5);

        Assert.Equal((1d, 1d), (capturePass.Player!.ControllerDimmer, snapshotPass.Player!.ControllerDimmer));
    }
}

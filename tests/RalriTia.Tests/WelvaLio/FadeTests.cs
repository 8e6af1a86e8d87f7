/*
 * Plays a one-channel cue with a one-second fade through the port operation manager to a real sACN
 * stream on loopback. The test receives the UDP packets itself and checks the recorded levels for
 * a steady rise to 200. The finally block stops the clock and tears down the manager and the
 * outputs even when receiving is cancelled, so no timer or stream outlives the test.
 */
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.StreamIO;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;

namespace RalriTia.Tests.WelvaLio;

public class FadeTests : IDisposable
{
    private const int AcnPort = 25569;
    private readonly string folder = Directory.CreateTempSubdirectory("fade").FullName;

    public void Dispose() => Directory.Delete(folder, true);

    [Fact]
    public async Task CueFadesInOverItsDurationOnTheSchedulerClock()
    {
        var loggerFactory = NullLoggerFactory.Instance;
        var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        // An 8 MiB receive buffer (8 << 20) lets packets queue rather than drop while the loop is
        // busy.
        socket.ReceiveBufferSize = 8 << 20;
        socket.Bind(new IPEndPoint(IPAddress.Loopback, AcnPort));
        using var listener = new UdpClient { Client = socket };

        var outputManager = new OutputManager(NullLogger<OutputManager>.Instance);
        var acn = new AcnStream(loggerFactory, Guid.NewGuid(), "fade test", IPAddress.Loopback, 100, new byte[6], 1, AcnPort);
        outputManager.SetOutput(acn);
        // Routes universe 1 to this sACN stream on loopback.
        outputManager.AddMapping(1, StreamPortTypes.sACN, acn.PortId, acn.DeviceId, IPAddress.Loopback, 1, 0, null, 0, "127.0.0.1");

        // The debug clock moves 25 ms on every scheduler frame, however fast the frames run, so the
        // frame a level went out in tells its time.
        var clock = new DebugMasterClock(25);
        using var outputTimer = new HighAccuracyTimer("OUTPUT", Milliseconds.FromMS(25));
        using var scheduleTimer = new HighAccuracyTimer("SCHEDULE", Milliseconds.FromMS(25));
        var portOperationManager = new PortOperationManager(loggerFactory, outputManager, new NullAudioManager(loggerFactory), [outputTimer, scheduleTimer], clock);
        var cue = Path.Combine(folder, "cue.json");
        // The cue file holds one universe, 1, with a single channel at 200.
        File.WriteAllText(cue, JsonConvert.SerializeObject(new Dictionary<int, byte[]> { [1] = [200] }));
        var levels = new List<byte>();
        try
        {
            await portOperationManager.PlayCue(cue, null, null, 1, 1, "F", "fade", CueTypes.DmxSnapshot, false, 1.0, fadeInDuration: Milliseconds.FromMS(1000));

            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(10));
            // Collects levels until a packet shows 200. The token cancels the receive after 10 s,
            // which fails the test instead of hanging it.
            while (levels.Count == 0 || levels[^1] != 200)
            {
                var packet = (await listener.ReceiveAsync(cts.Token)).Buffer;
                // In an E1.31 packet the root vector at byte 18 is 4 for data, so other packet
                // kinds are skipped; byte 126 is slot 1, right after the start code.
                if (packet.Length > 126 && BinaryPrimitives.ReadUInt32BigEndian(packet.AsSpan(18)) == 4)
                    levels.Add(packet[126]);
            }
        }
        finally
        {
            clock.Stop();
            portOperationManager.Dispose();
            outputManager.DisposeAllOutputs();
        }

        // 200 over 1000 ms is 5 per 25 ms frame: the fade starts dark, rises step by step and ends
        // at full after about 40 frames.
        Assert.True(levels[0] <= 10, $"first level {levels[0]}");
        // Comparing the levels with their sorted copy checks that they never fall.
        Assert.Equal(levels.Order(), levels);
        // About 40 frames, with a few frames of slack either way.
        Assert.InRange(levels.Count, 36, 46);
        // Half way through, about 500 ms in, the level should be near 100.
        Assert.InRange(levels[levels.Count / 2], 80, 120);
    }
}

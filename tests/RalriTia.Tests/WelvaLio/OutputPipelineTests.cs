using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.StreamIO;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;

namespace RalriTia.Tests.WelvaLio;

public class OutputPipelineTests : IDisposable
{
    private const int AcnPort = 25568;
    private const int ArtNetPort = 26454;
    private readonly string folder = Directory.CreateTempSubdirectory("cues").FullName;

    public void Dispose() => Directory.Delete(folder, true);

    private string WriteCue(string name, byte[] universe1)
    {
        var path = Path.Combine(folder, name);
        File.WriteAllText(path, JsonConvert.SerializeObject(new Dictionary<int, byte[]> { [1] = universe1 }));
        return path;
    }

    private static UdpClient Listen(int port)
    {
        var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        socket.Bind(new IPEndPoint(IPAddress.Loopback, port));
        return new UdpClient { Client = socket };
    }

    /// <summary>Receives until a packet gives the expected first slots, or fails after the timeout.</summary>
    private static async Task<int> ReceiveUniverse(UdpClient client, Func<byte[], (int Universe, byte[] Slots)?> parse, byte[] expected)
    {
        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(10));
        (int Universe, byte[] Slots)? last = null;
        while (!cts.IsCancellationRequested)
        {
            try
            {
                var result = await client.ReceiveAsync(cts.Token);
                last = parse(result.Buffer) ?? last;
                if (last is { } l && l.Slots.AsSpan(0, expected.Length).SequenceEqual(expected))
                    return l.Universe;
            }
            catch (OperationCanceledException)
            {
            }
        }
        Assert.Fail($"Expected slots {string.Join(",", expected)}, last received {(last is { } x ? string.Join(",", x.Slots.Take(expected.Length)) : "nothing")}");
        return 0;
    }

    private static (int, byte[])? ParseAcn(byte[] p) =>
        p.Length > 126 && BinaryPrimitives.ReadUInt32BigEndian(p.AsSpan(18)) == 4
            ? (BinaryPrimitives.ReadUInt16BigEndian(p.AsSpan(113)), p[126..])
            : null;

    private static (int, byte[])? ParseArtNet(byte[] p) =>
        p.Length > 18 && p.AsSpan(0, 8).SequenceEqual("Art-Net\0"u8) && BinaryPrimitives.ReadUInt16LittleEndian(p.AsSpan(8)) == 0x5000
            ? (p[14] | (p[15] << 8), p[18..])
            : null;

    [Fact]
    public async Task PlayedCuesAreMergedAndSentAsSacnAndArtNet()
    {
        var loggerFactory = NullLoggerFactory.Instance;
        using var acnListener = Listen(AcnPort);
        using var artNetListener = Listen(ArtNetPort);

        var outputManager = new OutputManager(NullLogger<OutputManager>.Instance);
        var acn = new AcnStream(loggerFactory, Guid.NewGuid(), "pipeline test", IPAddress.Loopback, 100, new byte[6], 1, AcnPort);
        var artNet = new ArtNetStream(loggerFactory, IPAddress.Loopback, IPAddress.Parse("255.0.0.0"), "test", "pipeline test", new byte[6], 1, ArtNetPort);
        outputManager.SetOutput(acn);
        outputManager.SetOutput(artNet);
        // Cosmos 1 goes out as sACN universe 7 and as Art-Net universe 3 (Port-Address 2).
        Assert.True(outputManager.AddMapping(1, StreamPortTypes.sACN, acn.PortId, acn.DeviceId, IPAddress.Loopback, 7, 0, null, 0, "127.0.0.1"));
        Assert.True(outputManager.AddMapping(1, StreamPortTypes.ArtNet, artNet.PortId, artNet.DeviceId, IPAddress.Loopback, 3, 0, null, 0, "127.0.0.1"));

        using var outputTimer = new HighAccuracyTimer("OUTPUT", Milliseconds.FromMS(25));
        using var scheduleTimer = new HighAccuracyTimer("SCHEDULE", Milliseconds.FromMS(25));
        var portOperationManager = new PortOperationManager(loggerFactory, outputManager, new NullAudioManager(loggerFactory),
            [outputTimer, scheduleTimer], new MasterClock());
        try
        {
            // Two cues on one universe merge at equal priority (additively by default), and the
            // channel override takes its channel over on top of both.
            await portOperationManager.PlayCue(WriteCue("a.json", [10, 20, 30, 0]), null, null, 1, 1, "A", "cue a", CueTypes.DmxSnapshot, false, 1.0);
            await portOperationManager.PlayCue(WriteCue("b.json", [5, 50, 0, 0]), null, null, 1, 2, "B", "cue b", CueTypes.DmxSnapshot, false, 1.0);
            portOperationManager.SetChannelOverride("test", 1, 3, 99);

            byte[] expected = [15, 70, 99, 0];
            Assert.Equal(7, await ReceiveUniverse(acnListener, ParseAcn, expected));
            Assert.Equal(2, await ReceiveUniverse(artNetListener, ParseArtNet, expected));
        }
        finally
        {
            portOperationManager.Dispose();
            outputManager.DisposeAllOutputs();
        }
    }
}

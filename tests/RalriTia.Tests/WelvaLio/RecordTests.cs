/*
 * Runs end-to-end recording tests by sending hand-built E1.31 packets over loopback UDP to a
 * recorder built from OutputManager, PortOperationManager and RecordManager, then checking what
 * the recorder leaves behind. WhileRecording builds that stack and enters a record session that
 * maps input universe 4 to universe 1. It then runs the test body and disposes the managers in
 * reverse order of creation, even when the body throws. The tests cover a capture read back frame
 * by frame, a capture ended by releasing the record trigger, a conversion made before the finish
 * scheduled by that release has run, and a take with no input.
 */
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.FileIO;
using JalneTec.WelvaLio.StreamIO;
using Microsoft.Extensions.Logging.Abstractions;

namespace RalriTia.Tests.WelvaLio;

public class RecordTests : IDisposable
{
    /// <summary>
    /// Each test listens on a distinct offset from this port.
    /// </summary>
    private const int AcnPort = 25590;
    private readonly string folder = Directory.CreateTempSubdirectory("record").FullName;

    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>An E1.31 data packet as a console sends it.</summary>
    internal static byte[] AcnPacket(ushort universe, byte sequence, byte[] slots)
    {
        // The header takes 126 bytes before the slot values, so two slots give a 128-byte packet.
        var p = new byte[126 + slots.Length];
        BinaryPrimitives.WriteUInt16BigEndian(p, 0x0010);
        "ASC-E1.17\0\0\0"u8.CopyTo(p.AsSpan(4));
        // Each layer's flags-and-length word puts 0x7 in the top nibble and the byte count from
        // that layer's start to the packet end in the low twelve bits; for a 128-byte packet that
        // is 112 here, 90 at offset 38 and 13 at offset 115.
        BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(16), (ushort)(0x7000 | (p.Length - 16)));
        BinaryPrimitives.WriteUInt32BigEndian(p.AsSpan(18), 4);
        Guid.Parse("6b1c2a4e-53f0-4a55-9d5e-0f4c0a3b2d11").TryWriteBytes(p.AsSpan(22), true, out _);
        BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(38), (ushort)(0x7000 | (p.Length - 38)));
        BinaryPrimitives.WriteUInt32BigEndian(p.AsSpan(40), 2);
        "console"u8.CopyTo(p.AsSpan(44));
        p[108] = 100;
        p[111] = sequence;
        BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(113), universe);
        BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(115), (ushort)(0x7000 | (p.Length - 115)));
        p[117] = 2;
        p[118] = 0xA1;
        BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(121), 1);
        // The count is one more than the slots because it includes the start code at offset 125,
        // which stays zero from the array allocation.
        BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(123), (ushort)(slots.Length + 1));
        slots.CopyTo(p, 126);
        return p;
    }

    /// <summary>
    /// Records universe 4 of the sACN received on the given port, as cosmos 1, runs the test while
    /// the recorder records, then tears the recorder down.
    /// </summary>
    private async Task WhileRecording(int port, Func<RecordManager, PortOperationManager, UdpClient, Task> test, IScheduler? scheduler = null)
    {
        var loggerFactory = NullLoggerFactory.Instance;
        var outputManager = new OutputManager(NullLogger<OutputManager>.Instance);
        // The stream is given the same port the test's console sends to.
        outputManager.SetOutput(new AcnStream(loggerFactory, Guid.NewGuid(), "recorder", IPAddress.Loopback, 100, new byte[6], 1, port));
        // Only universe 4 is taken as sACN input; other universes sent to the port are expected to
        // be dropped.
        outputManager.SetInputUniverses(new Dictionary<StreamPortTypes, IReadOnlyCollection<int>> { [StreamPortTypes.sACN] = [4] });
        // With using var, both timers are disposed when the method exits, after the finally block
        // has disposed the managers.
        using var outputTimer = new HighAccuracyTimer("OUTPUT", Milliseconds.FromMS(25));
        using var scheduleTimer = new HighAccuracyTimer("SCHEDULE", Milliseconds.FromMS(25));
        var portOperationManager = new PortOperationManager(loggerFactory, outputManager, new NullAudioManager(loggerFactory), [outputTimer, scheduleTimer], new MasterClock())
        {
            RecorderTempFolder = folder,
            RecordPortType = StreamPortTypes.sACN,
        };
        var recordManager = new RecordManager(NullLogger<RecordManager>.Instance, portOperationManager, scheduler ?? Scheduler.Default, outputManager);
        try
        {
            // The session is disposed at the end of the try block, before the managers are torn
            // down.
            using var session = recordManager.Enter(true, FileOutputOptions.PCapAcn, Guid.NewGuid(), "recorder", () => { });
            // Universe 4 of the input is recorded.
            recordManager.Preview(new Dictionary<StreamPortTypes, IDictionary<int, int>> { [StreamPortTypes.sACN] = new Dictionary<int, int> { [4] = 1 } });
            recordManager.RecordFromPreview();

            // Port 0 lets the operating system choose a free local port for the sender.
            using var console = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            await test(recordManager, portOperationManager, console);
        }
        finally
        {
            recordManager.Dispose();
            portOperationManager.Dispose();
            outputManager.DisposeAllOutputs();
        }
    }

    [Fact]
    public Task ReceivedSacnIsRecordedToACapture() => WhileRecording(AcnPort, async (recordManager, _, console) =>
    {
        for (byte i = 1; i <= 20; i++)
        {
            await console.SendAsync(AcnPacket(4, i, [i, 99]), new IPEndPoint(IPAddress.Loopback, AcnPort));
            // Universe 9 is neither an input nor mapped, so none of these packets may appear in
            // the capture.
            await console.SendAsync(AcnPacket(9, i, [1, 1]), new IPEndPoint(IPAddress.Loopback, AcnPort));
            await Task.Delay(10);
        }
        await Task.Delay(300);
        recordManager.FinishRecord();

        Assert.NotNull(recordManager.RecordedFilename);
        // The as cast yields null if probing opens some other reader type, which the next
        // assertion catches.
        using var reader = FileFormatProber.ProbeAndOpenFile(recordManager.RecordedFilename!) as PCapAcnFileReader;
        Assert.NotNull(reader);
        var frames = new List<DmxDataFrame>();
        while (reader!.ReadFrame() is { } packet)
        {
            if (packet.Content is DmxDataFrame frame)
                frames.Add(frame);
        }
        // Only the recorded universe, under the cosmos id it is mapped to, every packet in order.
        Assert.All(frames, x => Assert.Equal(1, x.UniverseId));
        // The first slot is the loop counter, so this sequence fails if any packet was dropped,
        // repeated or reordered.
        Assert.Equal(Enumerable.Range(1, 20).Select(x => (byte)x), frames.Select(x => x.Data[0]));
    });

    [Fact]
    public Task CaptureEndedByTheTriggerKeepsItsDuration() => WhileRecording(AcnPort + 1, async (recordManager, portOperationManager, console) =>
    {
        for (byte i = 1; i <= 20; i++)
        {
            await console.SendAsync(AcnPacket(4, i, [i, 99]), new IPEndPoint(IPAddress.Loopback, AcnPort + 1));
            await Task.Delay(10);
        }
        await Task.Delay(300);
        // ToTask subscribes at once, so the finish event raised by the trigger release cannot be
        // missed.
        var finished = recordManager.RecorderFinished.FirstAsync().ToTask();
        // The record trigger is released, which ends the capture; the user then converts it.
        portOperationManager.TriggerRecorder(false);
        // The timeout makes a missing finish fail the test instead of hanging it.
        await finished.WaitAsync(TimeSpan.FromSeconds(10));
        recordManager.FinishRecord();

        Assert.NotNull(recordManager.RecordedFilename);
        Assert.True(recordManager.RecordedDurationMS > Milliseconds.Zero);
    });

    [Fact]
    public Task CaptureConvertedBeforeTheTriggerFinishRunsKeepsItsFile()
    {
        // A HistoricalScheduler runs queued work only when Start is called, so the finish queued
        // by the trigger release stays pending until after FinishRecord.
        var scheduler = new HistoricalScheduler();
        return WhileRecording(AcnPort + 2, async (recordManager, portOperationManager, console) =>
        {
            for (byte i = 1; i <= 20; i++)
            {
                await console.SendAsync(AcnPacket(4, i, [i, 99]), new IPEndPoint(IPAddress.Loopback, AcnPort + 2));
                await Task.Delay(10);
            }
            await Task.Delay(300);
            // The trigger is released and the user converts the capture before the finish that the
            // release scheduled has run.
            portOperationManager.TriggerRecorder(false);
            recordManager.FinishRecord();
            var converted = recordManager.RecordedFilename;
            scheduler.Start();

            Assert.NotNull(converted);
            // Running the queued finish must not replace or clear the file that FinishRecord
            // already produced.
            Assert.Equal(converted, recordManager.RecordedFilename);
            Assert.Equal(RecordStates.ConvertingRecording, recordManager.CurrentState.Value);
        }, scheduler);
    }

    [Fact]
    public Task CaptureWithNothingReceivedIsConvertedToNoFile() => WhileRecording(AcnPort + 3, async (recordManager, _, _) =>
    {
        await Task.Delay(300);
        // No console sends, so the take is empty and leaves no file.
        recordManager.FinishRecord();

        // The state still moves to ConvertingRecording even though no file was produced.
        Assert.Null(recordManager.RecordedFilename);
        Assert.Equal(RecordStates.ConvertingRecording, recordManager.CurrentState.Value);
    });
}

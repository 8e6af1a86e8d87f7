/*
 * Writes small E1.31 capture files into a per-test temporary folder and reads them back through
 * the processing pipeline. One test analyses a two-universe capture, converts it with a universe
 * map into a second capture, and checks the frames that come out. The other builds an index for a
 * capture, then plays it through an InputReader and checks the order and timestamps of the frames.
 */
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.FileIO;
using JalneTec.WelvaLio.Process;
using Microsoft.Extensions.Logging.Abstractions;

namespace RalriTia.Tests.WelvaLio;

public class ProcessTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own folder, and Dispose
    /// removes it with everything inside.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory("process").FullName;

    public void Dispose() => Directory.Delete(folder, true);

    [Fact]
    public async Task RemappedCueKeepsItsFramesUnderTheNewUniverseIds()
    {
        var source = Path.Combine(folder, "cue.pcap");
        using (var writer = new PCapAcnFileWriter(source, Guid.NewGuid(), "recorder"))
        {
            for (var i = 0; i < 8; i++)
            {
                var timestamp = Milliseconds.FromMS(i * 40);
                // Universe 5 carries (i, 1) and universe 7 carries (i + 50, 2), so after
                // remapping, frame 3 reads {3, 1} on universe 1 and {53, 2} on universe 2.
                writer.Output(DmxDataOutputPacket.CreateFullFrame(0, timestamp, i, 5, null, [(byte)i, 1], 1));
                writer.Output(DmxDataOutputPacket.CreateFullFrame(0, timestamp, i, 7, null, [(byte)(i + 50), 2], 1));
                // One sync packet per timestamp is what makes the analyzer report
                // SyncFrameDetected below.
                writer.Output(DmxDataOutputPacket.CreateSync(0, timestamp, i, 1, null));
            }
        }

        var context = new ProcessorContext { SourceFilename = source };
        using var inputReader = new InputReader(NullLogger.Instance, new PCapAcnFileReader(source));
        // Analysis reads the reader through to its end, so the conversion further down rewinds it
        // with the same arguments before reading again.
        inputReader.Rewind(true, false, 1);
        var analyzer = new Analyzer(NullLoggerFactory.Instance);
        await analyzer.Analyze(inputReader);

        Assert.Equal([5, 7], analyzer.Universes.Select(x => x.UniverseId).Order());
        // Length is the last timestamp, 7 × 40 = 280 ms, not eight intervals (320 ms).
        Assert.Equal((40d, 280d, true, 0), (analyzer.AdjustedIntervalMS!.Value.InternalValue, analyzer.Length.InternalValue, analyzer.SyncFrameDetected, analyzer.SequenceErrors));

        var target = Path.Combine(folder, "remapped.pcap");
        // The third argument is false here because the source has sync frames; the map sends
        // universe 5 to 1 and universe 7 to 2.
        var outputWriter = new OutputWriter(null, null, !analyzer.SyncFrameDetected, new Dictionary<int, int> { [5] = 1, [7] = 2 }, analyzer);
        using (var fileWriter = new PCapAcnFileWriter(target, Guid.NewGuid(), "recorder"))
        {
            outputWriter.FileWriter = fileWriter;
            inputReader.Rewind(true, false, 1);
            await new JalneTec.WelvaLio.Process.Convert().Execute(context, inputReader, outputWriter);
            // The remapped file is written out inside the using block, so it is closed before it
            // is read back.
            await outputWriter.WriteOutput();
        }

        using var reader = new PCapAcnFileReader(target);
        var frames = new List<DmxDataFrame>();
        while (reader.ReadFrame() is { } packet)
        {
            if (packet.Content is DmxDataFrame frame)
                frames.Add(frame);
        }
        // Eight timestamps times two universes gives 16 data frames; sync packets are not
        // DmxDataFrame and are filtered out.
        Assert.Equal(16, frames.Count);
        // Single also fails if the remap duplicated a frame.
        Assert.Equal(new byte[] { 3, 1 }, frames.Single(x => x.UniverseId == 1 && x.Data[0] == 3).Data);
        Assert.Equal(new byte[] { 53, 2 }, frames.Single(x => x.UniverseId == 2 && x.Data[0] == 53).Data);
    }

    [Fact]
    public async Task BouncedCueWithAnInPointPlaysBackwardsAfterTheForwardPass()
    {
        // Ten frames of one universe, 25 ms apart, and the cue's index.
        var path = Path.Combine(folder, "cue.pcap");
        using (var writer = new PCapAcnFileWriter(path, Guid.NewGuid(), "recorder"))
        {
            for (var i = 0; i < 10; i++)
                writer.Output(DmxDataOutputPacket.CreateFullFrame(0, Milliseconds.FromMS(i * 25), i, 1, null, [(byte)i, 1], 1));
        }
        using (var indexReader = new InputReader(NullLogger.Instance, new PCapAcnFileReader(path)))
        {
            indexReader.Rewind();
            // The index is written where IndexBuilder.GetIndexFilename expects it, which is how
            // the reader finds it further down.
            await new BuildIndex().Execute(new ProcessorContext { SourceFilename = path }, indexReader);
        }

        // The 100 ms given here equals frame 4's timestamp (4 × 25 ms), which is where the
        // expected playback starts.
        using var reader = new InputReader(NullLogger.Instance, new PCapAcnFileReader(path), Milliseconds.FromMS(100));
        reader.SetIndexFile(IndexBuilder.GetIndexFilename(path));
        reader.SetFileDetails(Milliseconds.FromMS(25));
        reader.Rewind(true, true, 1);
        var frames = new List<(double, byte)>();
        // GetFrame returns null at the end of playback, which ends the loop.
        while (await reader.GetFrame() is { } frame)
            frames.Add((frame.TimestampMS.InternalValue, frame.DmxData[0].Data[0]));

        // Frames 4 to 9 forwards from the in point, then 8 back to 4, the time rising throughout.
        Assert.Equal([(0d, (byte)4), (25, 5), (50, 6), (75, 7), (100, 8), (125, 9), (150, 8), (175, 7), (200, 6), (225, 5), (250, 4)], frames);
        // The eleven frames played are 25 ms apart, so the last one starts at 10 × 25 = 250 ms.
        Assert.Equal(250d, reader.PlayDurationMS.InternalValue);
    }
}

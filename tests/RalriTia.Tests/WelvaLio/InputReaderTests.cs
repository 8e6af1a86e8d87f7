using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.FileIO;
using JalneTec.WelvaLio.Process;
using Microsoft.Extensions.Logging.Abstractions;

namespace RalriTia.Tests.WelvaLio;

public class InputReaderTests : IDisposable
{
    private readonly string folder = Directory.CreateTempSubdirectory("reader").FullName;

    public void Dispose() => Directory.Delete(folder, true);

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
            await new BuildIndex().Execute(new ProcessorContext { SourceFilename = path }, indexReader);
        }

        using var reader = new InputReader(NullLogger.Instance, new PCapAcnFileReader(path), Milliseconds.FromMS(100));
        reader.SetIndexFile(IndexBuilder.GetIndexFilename(path));
        reader.SetFileDetails(Milliseconds.FromMS(25));
        reader.Rewind(true, true, 1);
        var frames = new List<(double, byte)>();
        while (await reader.GetFrame() is { } frame)
            frames.Add((frame.TimestampMS.InternalValue, frame.DmxData[0].Data[0]));

        // Frames 4 to 9 forwards from the in point, then 8 back to 4, the time rising throughout.
        Assert.Equal([(0d, (byte)4), (25, 5), (50, 6), (75, 7), (100, 8), (125, 9), (150, 8), (175, 7), (200, 6), (225, 5), (250, 4)], frames);
        Assert.Equal(250d, reader.PlayDurationMS.InternalValue);
    }
}

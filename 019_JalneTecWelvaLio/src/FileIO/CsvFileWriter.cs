/*
 * Writes one comma-separated line per packet. A full frame gives its sequence, timestamp and
 * universe, then Full and each data byte in decimal; a sync frame gives its sequence, timestamp
 * and sync address, then Sync. Other content types write nothing.
 */
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio.FileIO;

public class CsvFileWriter : BaseFileWriter
{
    private readonly StreamWriter streamWriter;

    public CsvFileWriter(string fileName) : base(fileName)
    {
        streamWriter = new StreamWriter(fileStream);
    }

    public override void Dispose()
    {
        // Disposing the StreamWriter also closes fileStream, because it is created without
        // leaveOpen.
        streamWriter.Flush();
        streamWriter.Dispose();
    }

    public override void Output(DmxDataOutputPacket dmxData)
    {
        switch (dmxData.Content)
        {
            case DmxDataFrame frame:
                //Full
                streamWriter.WriteLine("{0},{1},{2},Full,{3}",
                    dmxData.Content.Sequence,
                    dmxData.TimestampMS,
                    frame.UniverseId,
                    string.Join(",", frame.Data.Select(x => x.ToString())));
                break;

            case SyncFrame syncFrame:
                //Sync
                streamWriter.WriteLine("{0},{1},{2},Sync",
                    dmxData.Content.Sequence,
                    dmxData.TimestampMS,
                    syncFrame.SyncAddress);
                break;
        }
    }
}

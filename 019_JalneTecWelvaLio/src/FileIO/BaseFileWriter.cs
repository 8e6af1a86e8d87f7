/*
 * Opens the output file, replacing any existing one, for subclasses that wrap fileStream, write
 * each packet in Output and close it in Dispose; Header and Footer do nothing unless overridden.
 */
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio.FileIO;

public abstract class BaseFileWriter : IFileWriter
{
    private const int FileBufferSize = 256 * 1024;

    protected FileStream fileStream;

    public BaseFileWriter(string fileName)
    {
        fileStream = new FileStream(
            fileName, FileMode.Create, FileAccess.Write, FileShare.Read, FileBufferSize);
    }

    abstract public void Dispose();

    public virtual void Header(int universeId) { }
    public virtual void Footer(int universeId) { }

    abstract public void Output(DmxDataOutputPacket dmxData);
}

/*
 * Writes DMX output packets to a file, framed by per-universe header and footer calls.
 */
namespace JalneTec.WelvaLio.Contract
{
    public interface IFileWriter
    {
        void Header(int universeId);

        void Output(DmxDataOutputPacket dmxData);

        void Footer(int universeId);
    }
}

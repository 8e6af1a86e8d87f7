/*
 * Base packet pairing a file position and millisecond timestamp with an optional DMX frame.
 */
namespace JalneTec.WelvaLio.Contract;

public class DmxDataPacket
{
    public long FilePosition { get; set; }

    public Milliseconds TimestampMS { get; set; }

    public BaseDmxFrame? Content { get; set; }
}

/*
 * Settable description of one port binding: bind and port indexes, universe, output flag, port
 * type, and SwOut and SwIn bytes.
 */
namespace JalneTec.WelvaLio.Contract;

public class PortBinding
{
    public int BindIndex { get; set; }

    public int PortIndex { get; set; }

    public int Universe { get; set; }

    public bool IsOutput { get; set; }

    public byte PortType { get; set; }

    public byte SwOut { get; set; }

    public byte SwIn { get; set; }
}

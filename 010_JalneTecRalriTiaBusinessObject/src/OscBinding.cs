
/*
 * Maps an OSC address path to one argument index.
 */
namespace JalneTec.RalriTia.BusinessObject;

public class OscBinding
{
    public int OscBindingId { get; set; }
    public string AddressPath { get; set; }
    public int ArgIndex { get; set; }
}

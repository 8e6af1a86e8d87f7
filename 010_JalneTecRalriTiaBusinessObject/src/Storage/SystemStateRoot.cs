/*
 * Pairs an untyped state object with an integer serialization version.
 */
namespace JalneTec.RalriTia.BusinessObject.Storage;

public class SystemStateRoot
{
    public int SerializationVersion { get; set; }

    public object State { get; set; }
}

/*
 * A Frame with an added delay in milliseconds.
 */
namespace JalneTec.WelvaLio.Contract;

public class TransformFrame : Frame
{
    public Milliseconds DelayMS { get; set; }
}

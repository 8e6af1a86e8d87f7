/*
 * Adds an output timestamp in milliseconds to a Frame.
 */
namespace JalneTec.WelvaLio.Contract;
public class OutputFrame : Frame
{
        public Milliseconds TimestampMS { get; set; }
}

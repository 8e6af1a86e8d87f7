/*
 * Extends OutputFrame with file and play positions, a loop count, an instance id and a frame data
 * operation.
 */
namespace JalneTec.WelvaLio.Contract
{
    public class InputFrame : OutputFrame
    {
        public long FilePosition { get; set; }

        public long Position { get; set; }

        public int LoopCount { get; set; }

        public int InstanceId { get; set; }

        public FrameDataOperations Operation { get; set; }
    }
}

/*
 * A transform that computes a new timestamp, as a double, for a frame within a processor context.
 */
namespace JalneTec.WelvaLio.Contract;

public interface ITransformTimestamp : IBaseTransform
{
    double TransformTimestamp(BaseDmxFrame dmxData, Milliseconds timestampMS, ProcessorContext context);

    double TransformTimestamp2(TransformFrame frame, ProcessorContext context);
}

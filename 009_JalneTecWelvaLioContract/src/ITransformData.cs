/*
 * A transform that maps one DMX data frame to a list of frames.
 */
namespace JalneTec.WelvaLio.Contract;

public interface ITransformData : IBaseTransform
{
    // Normal operation
    IList<DmxDataFrame> TransformData(DmxDataFrame dmxData);
}

namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// A transform applied to frames while a cue is processed.
/// </summary>
public interface IBaseTransform
{
}

/*
 * Reports only whether a fader linked to a parent has completed.
 */
namespace JalneTec.WelvaLio.Contract
{
    public interface ILinkedFader
    {
        bool Completed { get; }
    }
}

/*
 * Fader contract: an id, linked faders and a settable completed flag.
 */
namespace JalneTec.WelvaLio.Contract;

public interface IFader
{
    int FadeId { get; }
    void AddLinkedFader(ILinkedFader fader);
    bool Completed { get; set; }
}

/*
 * Kinds of playing data; Timeline is fixed at 3, which makes Sound 4.
 */
namespace JalneTec.WelvaLio.Contract
{
    public enum PlayingDataTypes
    {
        Unknown,

        Cue,

        Timeline = 3,

        Sound,
    }
}

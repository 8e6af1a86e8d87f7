/*
 * Holds default loop count and fade durations for sounds as plain integers.
 */
namespace JalneTec.RalriTia.WebModel
{
    public class SoundDefaultsModel
    {
        public int SoundLoop { get; set; }
        public int SoundFadeInDurationMS { get; set; }
        public int SoundFadeOutDurationMS { get; set; }
    }
}

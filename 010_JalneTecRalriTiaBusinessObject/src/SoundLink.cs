namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A cue that plays a sound.
    /// </summary>
    public class SoundLink
    {
        public int CueId { get; set; }

        public string CueCode { get; set; }

        public string CueName { get; set; }
    }
}

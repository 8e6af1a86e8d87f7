/*
 * Points from a sound to one cue by id, with optional name and code.
 */
namespace JalneTec.RalriTia.WebModel
{
    public class SoundLinkModel
    {
        public int CueId { get; set; }
        public string? CueName { get; set; }
        public string? CueCode { get; set; }
    }
}

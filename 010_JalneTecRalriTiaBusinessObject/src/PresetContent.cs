/*
 * Maps integer keys to fixture modifiers stored by a preset.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    public class PresetContent
    {
        public Dictionary<int, FixtureModifier> ChannelSettings { get; set; }
    }
}

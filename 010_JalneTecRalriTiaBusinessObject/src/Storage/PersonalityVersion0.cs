/*
 * Converts a stored version-0 personality into a runtime Personality, converting each channel with
 * its own ToObject and keeping channel order. Channels must not be null.
 */
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject.Storage;

public class PersonalityVersion0
{
    public string Name { get; set; }
    public IList<FixtureChannelVersion0> Channels { get; set; }

    public Personality ToObject()
    {
        return new Personality
        {
            Name = Name,
            Channels = Channels.Select(c => c.ToObject()).ToList()
        };
    }
}

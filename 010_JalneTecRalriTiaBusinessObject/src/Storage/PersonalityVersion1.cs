/*
 * Converts a personality to its version-1 storage form and back, passing each channel through
 * FixtureChannelVersion1 in both directions and keeping channel order.
 */
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject.Storage;

public class PersonalityVersion1
{
    public string Name { get; set; }

    public IList<FixtureChannelVersion1> Channels { get; set; }

    public PersonalityVersion1()
    {
        //Deseralize Constructor
    }

    public PersonalityVersion1(Personality source)
    {
        Name = source.Name;
        var channels = new List<FixtureChannelVersion1>();
        // source.Channels must be non-null, and each channel becomes its own
        // FixtureChannelVersion1.
        channels.AddRange(from s in source.Channels select new FixtureChannelVersion1(s));
        Channels = channels;
    }

    public Personality ToObject()
    {
        return new Personality
        {
            Name = Name,
            Channels = Channels.Select(c => c.ToObject()).ToList()
        };
    }
}

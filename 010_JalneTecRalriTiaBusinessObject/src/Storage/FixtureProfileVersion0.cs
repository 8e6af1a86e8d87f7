namespace JalneTec.RalriTia.BusinessObject.Storage;

/// <summary>
/// Version 0 storage format of a fixture profile's content, from before the content type column:
/// only the personalities, in their version 0 form.
/// </summary>
public class FixtureProfileVersion0
{
    public IList<PersonalityVersion0> Personalities { get; set; }

    public void Populate(FixtureProfile target)
    {
        target.Personalities = Personalities?.Select(p => p.ToObject()).ToList() ?? new List<Personality>();
    }
}

/// <summary>
/// Version 0 storage format of one channel of a personality.
/// </summary>
public class FixtureChannelVersion0
{
    public string Name { get; set; }
    public int Channel { get; set; }
    public List<FixtureChannelRangeInt> Ranges { get; set; }

    public FixtureChannel ToObject() => new FixtureChannel { Name = Name, Channel = Channel, Ranges = Ranges };
}

namespace JalneTec.RalriTia.BusinessObject;

public class MultiFixtureFunction
{
    public string Id { get; set; }
    public string Name { get; set; }
    public int Channel { get; set; } = 0;
    /// <summary>
    /// Starts as an empty list rather than null. OpenFallbackRange has no initializer and is
    /// ignored by both JSON libraries, so it is null after deserialization.
    /// </summary>
    public List<FixtureChannelRange> ChannelRanges { get; set; } = new();

    /// <summary>
    /// Optional fallback range for values no other range covers; never serialized.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public FixtureChannelRange? OpenFallbackRange { get; set; }
}

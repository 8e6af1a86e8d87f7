using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject.Storage;

/// <summary>
/// Derives from Dictionary so the custom channels serialize as a flat JSON object of channel name
/// to value.
/// </summary>
public class CustomModifierVersion2 : Dictionary<string, double>
{
    /// <summary>
    /// Default constructor retained for serializer.
    /// </summary>
    public CustomModifierVersion2()
    {
    }

    /// <summary>
    /// Creates a storage model from a runtime CustomModifier.
    /// </summary>
    public CustomModifierVersion2(CustomModifier source)
    {
        foreach (var kvp in source.Values)
        {
            // Add throws on a duplicate key, but source.Values is itself keyed by name, so keys
            // are unique.
            this.Add(kvp.Key, kvp.Value);
        }
    }

    /// <summary>
    /// Indexer assignment is used, so a repeated key overwrites instead of throwing.
    /// </summary>
    public CustomModifier GetModifier()
    {
        CustomModifier modifier = new();

        foreach (KeyValuePair<string, double> pair in this)
        {
            modifier.Values[pair.Key] = pair.Value;
        }

        return modifier;
    }
}

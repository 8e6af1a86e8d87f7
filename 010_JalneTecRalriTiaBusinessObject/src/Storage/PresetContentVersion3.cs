using JalneTec.WelvaLio.Contract;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject.Storage;

/// <summary>
/// Version 3 preset content format.
/// Stores preset data as an ordered list of entries, each carrying its own
/// ScopeType (Global, Zone, Fixture), ScopeCode, modifiers, and effect data.
/// Uses reference codes instead of database IDs so presets are portable across systems.
/// </summary>
public class PresetContentVersion3
{
    /// <summary>
    /// Not serialized; the version is implied by the type chosen when the content is read.
    /// </summary>
    [JsonIgnore]
    public int Version => 3;

    /// <summary>
    /// The ordered preset entries, each describing one scope's modifier and effect state.
    /// </summary>
    public List<PresetEntryVersion3> Entries { get; set; } = new();

    /// <summary>
    /// Parameterless constructor retained for JSON deserialization.
    /// </summary>
    public PresetContentVersion3()
    {
    }

    /// <summary>
    /// Creates a content instance from a list of runtime preset entries.
    /// </summary>
    public PresetContentVersion3(List<PresetEntry> entries)
    {
        // Entry order is preserved, since the entries form an ordered list.
        foreach (PresetEntry entry in entries)
        {
            Entries.Add(new PresetEntryVersion3(entry));
        }
    }

    /// <summary>
    /// Returns all runtime preset entries from this content.
    /// </summary>
    public List<PresetEntry> GetEntries()
    {
        // Returns new runtime objects on every call, in stored order.
        return Entries.Select(e => e.GetPresetEntry()).ToList();
    }
}

/*
 * Holds a per-cosmos array of channel flags plus an enabled switch, and turns the array into a
 * short text summary of how many flags are set.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace JalneTec.RalriTia.BusinessObject;

public class CueFadeMask
{
    public int CueFadeMaskId { get; set; }
    public int CosmosId { get; set; }
    public bool[] Bitmask { get; set; }

    public bool Enabled { get; set; } = true;

    // Human-readable summary: e.g. "3 channels masked",
    // "1 channel masked", "No channels masked", "All channels masked", or
    // "҂ ..." when disabled.
    public string Description
    {
        get
        {
            // Only a 512-entry array gets a summary; a null or wrongly sized one yields an empty
            // string.
            if (Bitmask == null || Bitmask.Length != 512)
                return string.Empty;
            var prefix = Enabled ? string.Empty : "҂";
            var count = Bitmask.Count(x => x);
            if (count == 0) return prefix + "No channels masked";
            if (count == 1) return prefix + "1 channel masked";
            if (count == 512) return prefix + "All channels masked";
            return $"{prefix}{count} channels masked";
        }
    }
}

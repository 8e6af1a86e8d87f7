namespace JalneTec.RalriTia.Services;

/// <summary>
/// Cap on how many DMX universes are contributed to output. The first N distinct Cosmos IDs
/// seen are admitted and the rest are refused.
/// </summary>
public sealed class OutputUniverseLimit
{
    private readonly int? limit;
    /// <summary>
    /// Neither set is synchronised; concurrent callers need outside locking.
    /// </summary>
    private readonly HashSet<int> admitted = new();
    private readonly HashSet<int> refused = new();

    /// <param name="limit">Cap on distinct universe slots; null means no cap.</param>
    public OutputUniverseLimit(int? limit)
    {
        this.limit = limit;
    }

    /// <summary>Universe slots refused so far.</summary>
    public int RefusedSlotCount => refused.Count;

    /// <summary>
    /// Admits a universe slot, or refuses it when the cap is already filled by other slots.
    /// Re-checking an admitted slot always succeeds; a refused slot is remembered so the
    /// refusal is counted once however many frames carry it.
    /// </summary>
    public bool TryAdmit(int cosmosId)
    {
        // An already admitted slot passes even if it was the last one to fill the cap.
        if (limit is null || admitted.Contains(cosmosId)) return true;
        // With limit 2, IDs 7 and 9 are admitted; 12 is refused, and 7 is still admitted
        // afterwards. A limit of 0 or less refuses every ID.
        if (admitted.Count < limit.Value)
        {
            admitted.Add(cosmosId);
            return true;
        }

        // A set, so repeated frames for the same refused ID leave RefusedSlotCount unchanged.
        refused.Add(cosmosId);
        return false;
    }
}

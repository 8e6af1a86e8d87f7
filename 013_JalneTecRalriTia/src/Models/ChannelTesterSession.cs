using JalneTec.RalriTia.BusinessLogic;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// Operational state of one page's channel tester, keyed by a per-load token.
///
/// Selecting a slot captures the output it is playing as the starting point and stages the whole
/// slot as an override. Every later change stages the full set of levels again. Releasing clears
/// the override for the selected slot.
/// </summary>
internal class ChannelTesterSession
{
    /// <summary>Number of channels in one slot.</summary>
    public const int ChannelCount = 512;

    /// <summary>Prefix on override keys so they can be told apart from real control IDs.</summary>
    private const string KeyPrefix = "ChannelTester:";

    public ChannelTesterSession(IChannelOverrideTarget target, Func<int, byte[]> capture, string token, string? connectionId)
    {
        this.target = target;
        this.capture = capture;
        Token = token;
        ConnectionId = connectionId;
    }

    public string Token { get; }

    public int? SelectedCosmosId
    {
        get { lock (lockObject) { return selectedCosmosId; } }
    }

    public List<OutputMonitorCosmosSlot> CachedCosmosSlots { get; set; } = new();

    public Dictionary<int, List<OutputMonitorOutputInfo>> CachedCosmosOutputs { get; set; } = new();

    /// <summary>
    /// Starts at DateTime.MinValue, so a new session reports that it needs a refresh until
    /// MarkOutputRefreshed is first called.
    /// </summary>
    public bool NeedsOutputRefresh => (DateTime.UtcNow - lastOutputRefresh).TotalSeconds > 5;

    public void MarkOutputRefreshed() => lastOutputRefresh = DateTime.UtcNow;

    /// <summary>The hub connection of the page that owns this session.</summary>
    public string? ConnectionId { get; set; }

    /// <summary>Resets the idle clock - any interaction that proves the page is still open.</summary>
    public void Touch() => lastUsed = DateTime.UtcNow;

    /// <summary>Time since the last interaction, for expiring pages that went away.</summary>
    public TimeSpan Age => DateTime.UtcNow - lastUsed;

    /// <summary>Control ID under which this session's override layer is keyed.</summary>
    public static string OverrideKey(int cosmosId) => KeyPrefix + cosmosId;

    /// <summary>
    /// Selects a slot, or deselects it with null. Switching slots releases the previous one first,
    /// so exactly one slot is ever overridden per session.
    /// </summary>
    /// <param name="cosmosId">Slot id (1 or higher), or null to release.</param>
    public void SelectCosmos(int? cosmosId)
    {
        if (cosmosId.HasValue)
            ArgumentOutOfRangeException.ThrowIfLessThan(cosmosId.Value, 1);

        lock (lockObject)
        {
            // Selecting the slot already selected stages nothing again, so the levels already set
            // on it are kept.
            if (selectedCosmosId == cosmosId)
            {
                Touch();
                return;
            }

            // The old slot's override is cleared while selectedCosmosId still names it; setting
            // the new id first would leave the old layer staged.
            ReleaseCore();
            selectedCosmosId = cosmosId;

            if (cosmosId.HasValue)
            {
                var data = capture(cosmosId.Value);
                // Slots shorter than ChannelCount leave their tail at zero, longer ones are cut to
                // ChannelCount, and a null capture yields an all-zero baseline.
                Array.Clear(captured);
                if (data != null)
                    data.AsSpan(0, Math.Min(ChannelCount, data.Length)).CopyTo(captured);

                // A fresh selection starts with levels equal to captured, so ChangedCount reads 0
                // until SetLevels moves a channel.
                captured.CopyTo(levels, 0);
                Stage();
            }
        }

        Touch();
    }

    /// <summary>
    /// Sets channel levels on the selected slot. A level of null restores that channel to its
    /// captured value. The override is staged again when any channel changed.
    /// </summary>
    /// <param name="levels">(1-based channel, value or null) pairs, one or more per channel.</param>
    public void SetLevels(IEnumerable<(int channel, byte? value)> levels)
    {
        lock (lockObject)
        {
            if (selectedCosmosId == null)
                throw new InvalidOperationException("No slot selected");

            var changed = false;
            foreach (var (channel, value) in levels)
            {
                // A channel out of range throws partway through, and the pairs before it stay
                // applied but are not staged until a later change.
                if (channel < 1 || channel > ChannelCount)
                    throw new ArgumentOutOfRangeException(nameof(levels), $"Channel {channel} is outside 1-{ChannelCount}");

                // A null value reverts that channel to its captured level, not to zero. Pairs are
                // applied in order, so a later pair for the same channel wins.
                var target = value ?? captured[channel - 1];
                if (this.levels[channel - 1] != target)
                {
                    this.levels[channel - 1] = target;
                    changed = true;
                }
            }

            if (changed)
                Stage();
        }

        Touch();
    }

    /// <summary>Restores every channel on the selected slot to its captured values.</summary>
    public void ResetToCaptured()
    {
        lock (lockObject)
        {
            if (selectedCosmosId == null || levels.AsSpan().SequenceEqual(captured))
                return;

            captured.CopyTo(levels, 0);
            Stage();
        }

        Touch();
    }

    /// <summary>Releases the override layer and forgets the selection. Idempotent.</summary>
    public void Release()
    {
        lock (lockObject)
        {
            ReleaseCore();
            selectedCosmosId = null;
        }
    }

    public int ChangedCount
    {
        get
        {
            lock (lockObject)
            {
                var count = 0;
                for (var i = 0; i < ChannelCount; i++)
                    if (levels[i] != captured[i]) count++;
                return count;
            }
        }
    }

    /// <summary>
    /// The copies are returned so callers can encode or compare them outside the lock without
    /// seeing later edits.
    /// </summary>
    public (byte[] levels, byte[] captured) GetLevels()
    {
        lock (lockObject)
            return ((byte[])levels.Clone(), (byte[])captured.Clone());
    }

    /// <summary>
    /// Only called under the lock with a slot selected. The whole 512-byte array is passed on every
    /// change, not just the channels that moved.
    /// </summary>
    private void Stage() => target.Set(OverrideKey(selectedCosmosId!.Value), selectedCosmosId.Value, 1, levels);

    private void ReleaseCore()
    {
        if (selectedCosmosId.HasValue)
            target.Clear(OverrideKey(selectedCosmosId.Value));
    }

    private readonly IChannelOverrideTarget target;
    private readonly Func<int, byte[]> capture;
    private readonly object lockObject = new();
    private readonly byte[] levels = new byte[ChannelCount];
    private readonly byte[] captured = new byte[ChannelCount];
    private int? selectedCosmosId;
    private DateTime lastUsed = DateTime.UtcNow;
    private DateTime lastOutputRefresh = DateTime.MinValue;
}

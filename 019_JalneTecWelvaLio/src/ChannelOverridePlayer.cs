using System.Buffers;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using Haukcode.Reactive.Linq;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio;

/// <summary>
/// Cosmos player that forces absolute DMX channel values.
/// <para>
/// Overrides are set as absolute values rather than as additions. While
/// parked they are released and whatever was on the universe beneath plays
/// through again.
/// </para>
/// </summary>
public partial class ChannelOverridePlayer : IPlayer, IDisposable
    {
    /// <summary>Unique identifier that can be used to refer to the Player</summary>
    public string Id => "ChannelOverride";

    /// <summary>
    /// When set the player is parked out of the mix: every override is released
    /// without being dropped.
    /// </summary>
    public bool Parked {
        get { using var scope = lockObject.EnterScope (); return parked; }
        }

    /// <summary>
    /// True while at least one override is in effect, i.e. the player is
    /// not parked and has channels forced.
    /// </summary>
    public bool IsActive {
        get { using var scope = lockObject.EnterScope (); return !parked && overrides.Count > 0; }
        }

    /// <summary>
    /// Set (or replace) a named override of a single channel on a universe.
    /// Setting a key that already exists replaces its values in place.
    /// </summary>
    /// <param name="key">Caller-chosen identifier for the block.</param>
    /// <param name="cosmosId">The cosmos the block targets.</param>
    /// <param name="channel">The 1-based DMX channel.</param>
    /// <param name="value">The channel's absolute value, 0 to 255.</param>
    /// <param name="ignoreBlackout">True to mark the override as exempt from
    /// blackout.</param>
    public void Set (string key, int cosmosId, int channel, byte value, bool ignoreBlackout = false) =>
        Set (key, cosmosId, channel, new byte[] {value}, ignoreBlackout);

    /// <summary>
    /// Set (or replace) a named block of absolute channel values on a universe,
    /// as one contiguous run of channels starting at <paramref name="startChannel"/>.
    /// Setting a key that already exists replaces its values in place.
    /// <para>
    /// Values are absolute DMX values rather than additions: <c>0</c> means off
    /// and <c>255</c> means full. Where several overrides cover the same
    /// channel, the largest value is used.
    /// </para>
    /// </summary>
    /// <param name="key">Caller-chosen identifier for the block.</param>
    /// <param name="cosmosId">The cosmos the block targets.</param>
    /// <param name="startChannel">The 1-based first DMX channel.</param>
    /// <param name="values">Absolute channel values; entry n covers channel
    /// <paramref name="startChannel"/> + n. startChannel + values.Count - 1
    /// must not exceed 512.</param>
    /// <param name="ignoreBlackout">True to mark the override as exempt from
    /// blackout.</param>
    public void Set (string key, int cosmosId, int startChannel, IReadOnlyList<byte> values, bool ignoreBlackout = false)
        {
        ArgumentException.ThrowIfNullOrEmpty (key);

        ArgumentOutOfRangeException.ThrowIfLessThan (cosmosId, 1);
        ArgumentOutOfRangeException.ThrowIfLessThan (startChannel, 1);
        ArgumentOutOfRangeException.ThrowIfZero (values.Count);
        // The run has to end by channel 512. For example, start 510 with 3 values ends at 512,
        // which is allowed, while 4 values would fail.
        ArgumentOutOfRangeException.ThrowIfGreaterThan (startChannel + values.Count - 1, 512, nameof (values));

        // The values are copied, so a caller that changes its list afterwards does not change the
        // held override.
        var candidate = new ChannelOverride (cosmosId, startChannel, [.. values], ignoreBlackout);
        using var scope = lockObject.EnterScope ();

        // Setting the same key again with equal data returns early, so it logs nothing and causes
        // no restage. The equality of the record decides what counts as equal.
        if (overrides.TryGetValue (key, out var existing) && existing == candidate)
            return; // unchanged

        overrides[key] = candidate;

        if (log.IsEnabled (LogLevel.Trace))
            {
            // Runs longer than 16 values are logged as a count and the last changed channel, so
            // long runs do not flood the trace log.
            var valueText = candidate.Values.Length <= 16
                ? string.Join (',', candidate.Values)
                : $"{candidate.Values.Length} channels (last change on channel {startChannel + LastDifference (existing, candidate)})";
            log.LogTrace ("Channel override {Key}: universe {CosmosId} channel {Channel} = {Values}{IgnoreBlackout}{Parked}",
                key, cosmosId, startChannel, valueText, ignoreBlackout ? ", ignores Blackout" : string.Empty, parked ? " (parked)" : string.Empty);
            }

        Restage ();
        }

    /// <summary>
    /// Index within <paramref name="next"/> of its last channel whose value
    /// differs from <paramref name="previous"/>, for logging a single channel
    /// summary of a multi-channel override. 0 when there is no comparable
    /// previous value or nothing differs.
    /// </summary>
    private static int LastDifference (ChannelOverride? previous, ChannelOverride next)
        {
        // Only a previous override with the same start and length can be compared position by
        // position. Anything else reports 0.
        if (previous is null || previous.StartChannel != next.StartChannel || previous.Values.Length != next.Values.Length)
            return 0;

        // The scan runs from the end, so it finds the highest differing offset. For example,
        // values 1,2,3 changed to 1,9,9 give 2.
        for (var offset = next.Values.Length - 1; offset >= 0; offset--)
            {
            if (previous.Values[offset] != next.Values[offset])
                return offset;
            }

        return 0;
        }

    /// <summary>
    /// Release one override. Other overrides keep playing.
    /// </summary>
    /// <returns>True when the key was present.</returns>
    public bool Clear (string key)
        {
        using var scope = lockObject.EnterScope ();

        if (!overrides.Remove (key))
            return false;

        log.LogDebug ("Channel override {Key} released", key);
        Restage ();
        return true;
        }

    /// <summary>Release every override.</summary>
    public void ClearAll ()
        {
        using var scope = lockObject.EnterScope ();

        // Clearing when there are no overrides returns without a restage, so no status is
        // published.
        if (overrides.Count == 0)
            return;

        log.LogDebug ("All {Count} channel override(s) released", overrides.Count);
        overrides.Clear ();
        Restage ();
        }

    /// <summary>
    /// Park the player out of the mix without dropping the overrides.
    /// </summary>
    public void Park ()
        {
        using var scope = lockObject.EnterScope ();
        // Parking twice in a row returns early and does not restage or log again.
        if (parked)
            return;

        parked = true;
        if (overrides.Count > 0)
            log.LogDebug ("Channel overrides parked, {Count} held", overrides.Count);

        Restage ();
        }

    /// <summary>Bring a parked player back; held overrides play again.</summary>
    public void Resume ()
        {
        using var scope = lockObject.EnterScope ();
        // Resuming when not parked is a no-op.
        if (!parked)
            return;

        parked = false;
        if (overrides.Count > 0)
            log.LogDebug ("Channel overrides resumed, {Count} held", overrides.Count);

        Restage ();
        }

    /// <summary>Snapshot of the overrides currently held, keyed by key.</summary>
    public IReadOnlyDictionary<string, ChannelOverride> GetOverrides ()
        {
        using var scope = lockObject.EnterScope ();
        // The snapshot is a copy, so callers can enumerate it without holding the lock.
        return new Dictionary<string, ChannelOverride> (overrides, StringComparer.Ordinal);
        }

    /// <summary>
    /// Build complete 512-channel frames, one per cosmos with at least one
    /// override, then stage them and release the cosmos that lost theirs.
    /// </summary>
    private void Restage ()
        {
        // After Dispose the stager has been disposed, so nothing is staged or reported.
        if (disposed)
            return;

        var frames = new Dictionary<int, (IMemoryOwner<byte> Owner, bool[] Mask)> ();
        var blackoutExempt = new Dictionary<int, bool[]> ();

        // While parked, no frames are built, so every cosmos staged before falls into the released
        // set below.
        if (!parked) // parked stages nothing, the released states clear what it staged before
            {
            foreach (var item in overrides.Values)
                {
                if (!frames.TryGetValue (item.CosmosId, out var frame))
                    {
                    var owner = memoryPool.Rent (512);
                    var buffer = owner.Memory.Span;
                    // The buffer is cleared so that channels no override covers go out as 0. Only
                    // masked channels count as forced.
                    buffer.Clear (); // pools are checked out uninitialised
                    frame = (owner, new bool[512]);
                    frames.Add (item.CosmosId, frame);
                    }

                bool[]? exemptChannels = null;
                // An exempt array is created only for a cosmos that has at least one exempt
                // override. A cosmos with none is left out of the map entirely.
                if (item.IgnoreBlackout && !blackoutExempt.TryGetValue (item.CosmosId, out exemptChannels))
                    {
                    exemptChannels = new bool[512];
                    blackoutExempt.Add (item.CosmosId, exemptChannels);
                    }

                var frameValues = frame.Owner.Memory.Span;
                for (var offset = 0; offset < item.Values.Length; offset++)
                    {
                    // Channels are 1-based, so channel 1 is index 0. The check in Set keeps the
                    // last index at or below 511.
                    var channelIndex = item.StartChannel - 1 + offset;
                    var value = item.Values[offset];

                    // larger value per channel among the overrides
                    if (!frame.Mask[channelIndex] || value > frameValues[channelIndex])
                        frameValues[channelIndex] = value;

                    frame.Mask[channelIndex] = true;
                    if (exemptChannels is not null)
                        exemptChannels[channelIndex] = true;
                    }
                }
            }

        // Listeners also hear an empty map once after the last exempt override goes, so exempt
        // channels are cleared. After that, empty maps are not sent again until an exempt override
        // returns.
        if (blackoutExemptChanged is not null && (blackoutExempt.Count > 0 || anyBlackoutExempt))
            {
            blackoutExemptChanged (blackoutExempt);
            anyBlackoutExempt = blackoutExempt.Count > 0;
            }

        // Compares against the cosmos ids staged on the previous pass. A cosmos still covered by
        // some override keeps its frame, and every other one is released below.
        var released = stagedCosmosIds.Where (x => !frames.ContainsKey (x)).ToList ();
        // While parked, no blank frame is staged. The released cosmos only get a release, so
        // whatever lies beneath plays through. When not parked, a blank frame with an empty mask
        // is staged first, then the release follows.
        var clearFrame = !parked && released.Count > 0;

        if (frames.Count > 0 || clearFrame)
            {
            // never stage behind the previous stamp
            var timeStamp = scheduler.MasterClockMS;
            // Park, resume or a new value could otherwise stage behind an earlier stamp when the
            // clock reads lower. Clamping keeps each pass in step order, e.g. with a last stamp of
            // 1000 and a clock of 998, this pass stages at 1000.
            if (timeStamp < lastStageTimestampMS)
                timeStamp = lastStageTimestampMS;

            lastStageTimestampMS = timeStamp;

            foreach (var (cosmosId, frame) in frames)
                {
                stager.StageData (timeStamp, cosmosId, frame.Owner, default (FrameDataOperations), null, default (SyncModes), null, 0, null, (byte)255, frame.Mask);
                }

            if (clearFrame)
                {
                foreach (var cosmosId in released)
                    {
                    // explicit blank frame to clear what was staged before
                    var owner = memoryPool.Rent (512);
                    var buffer = owner.Memory.Span;
                    buffer.Clear ();
                    stager.StageData (timeStamp, cosmosId, owner, default (FrameDataOperations), null, default (SyncModes), null, 0, null, (byte)255, new bool[512]);
                    }
                }

            stager.QueueStagedData ();
            }

        // Releases are queued after the frames staged above. A cosmos that lost its overrides
        // therefore gets its blank frame before it is handed back.
        if (released.Count > 0)
            {
            foreach (var cosmosId in released)
                stager.StageRelease (cosmosId);

            stager.QueueStagedData ();
            }

        // This must run after the release pass, because the next Restage uses this set to find
        // which cosmos to release.
        stagedCosmosIds.Clear ();
        stagedCosmosIds.UnionWith (frames.Keys);
        // The status is published on every restage, even when it has not changed.
        playbackActive.OnNext (frames.Count > 0 ? PlayerStatuses.Playing : PlayerStatuses.Stopped);
        }

    /// <summary>Playing while any frame is staged, otherwise stopped.</summary>
    public IObservableWithValue<PlayerStatuses> PlaybackActive => playbackActive.AsObservableWithValue ();

    /// <summary>No duration.</summary>
    public Milliseconds? DurationMS => null;

    /// <summary>Never.</summary>
    public bool RequiresDimmer => false;

    /// <summary>See DataOperator.</summary>
    public IObservable<(Milliseconds, TriggerDataOperations, object?)> DataOperator => stager.DataOperator;

    /// <summary>
    /// No dimmer involvement -- overrides are final values. Returns null.
    /// </summary>
    public IDictionary<int, (IMemoryOwner<byte>, bool[])>? ApplyDimmer (IDictionary<int, ReadOnlyMemory<byte>> playerData) => null;

    /// <summary>See PlayerBase.</summary>
    public IFader AddFader (string key, Milliseconds? startTimeMS, Milliseconds duration, IList<FaderData> data, Action? preAction = null, Action? postAction = null) =>
        stager.AddFader (key, startTimeMS, duration, data, preAction, postAction);

    /// <summary>See PlayerBase.</summary>
    public IFader AddFader (string key, Milliseconds? startTimeMS, Milliseconds duration, Action<double> action, double startValue, double endValue, Action? preAction = null, Action? postAction = null) =>
        stager.AddFader (key, startTimeMS, duration, action, startValue, endValue, preAction, postAction);

    /// <summary>See PlayerBase.</summary>
    public ILinkedFader AddLinkedFader (IFader fader, string key, Action<double> action, double startValue, double endValue, Action? preAction = null, Action? postAction = null) =>
        stager.AddLinkedFader (fader, key, action, startValue, endValue, preAction, postAction);

    /// <summary>See PlayerBase. The fader drives no dimmer.</summary>
    public IFader AddFadeInDimmer (Milliseconds? startTimeMS, Milliseconds duration, Action? preAction = null, Action? postAction = null) =>
        stager.AddFader ("CUE_INTENSITY", startTimeMS, duration, static _ => { }, 0d, 1d, preAction, postAction);

    /// <summary>No cue dimmer behind it.</summary>
    public void SetCueFadeMask (Dictionary<int, bool[]> cueFadeMasks)
        {
        }

    /// <summary>Nothing to stop.</summary>
    public void StopPlayback ()
        {
        }

    /// <summary>No timeline of its own.</summary>
    public void StopAtCompletion ()
        {
        }

    /// <summary>See PlayerBase.</summary>
    public void SetLastUsedLoopCount (int loopCount)
        {
        }

    /// <summary>See Dispose.</summary>
    public void Dispose ()
        {
        // Only the first call marks the player as disposed. Later calls return before the stager
        // is disposed a second time.
        lock (lockObject)
            {
            if (disposed)
                return;

            disposed = true;
            }

        // The stager is disposed outside the lock.
        stager.Dispose ();
        GC.SuppressFinalize (this);
        }
    }

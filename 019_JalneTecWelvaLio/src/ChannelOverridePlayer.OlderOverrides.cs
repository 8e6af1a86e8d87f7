using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using JalneTec.WelvaLio.Contract;
using Haukcode.Reactive.Linq;
using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio;

/// <summary>
/// Player that overrides single DMX channels with fixed values.</summary>
/// <remarks>
/// Holds overrides keyed by a caller-supplied string. Restaging releases any cosmos the player owned
/// before but not now. <see cref="IsActive"/> and <see cref="Parked"/> report whether the overrides
/// currently contribute to the output.
/// </remarks>
public partial class ChannelOverridePlayer : IPlayer
{
    public string Id => "ChannelOverride";

    /// <summary>True while <see cref="Park"/> is in effect; overrides are held but excluded from staging.</summary>
    public bool Parked
    {
        get
        {
            lock (lockObject) return parked;
        }
    }

    /// <summary>True while output is overridden, i.e. some override is staged and not parked.</summary>
    public bool IsActive
    {
        get
        {
            lock (lockObject) return !parked && overrides.Count > 0;
        }
    }

    /// <summary>
    /// Set a single DMX channel's value for an override.
    /// </summary>
    /// <param name="key">Caller handle identifying the override; re-set to change the value, see <see cref="Clear(string)"/> to remove.</param>
    /// <param name="cosmosId">Cosmos (universe) id, must be at least 1.</param>
    /// <param name="channel">DMX channel within the cosmos, 1-512.</param>
    /// <param name="value">DMX value to output.</param>
    /// <param name="ignoreBlackout">If true, grandMaster blackout doesn't affect this channel.</param>
    public void Set(string key, int cosmosId, int channel, byte value, bool ignoreBlackout = false) =>
        Set(key, cosmosId, channel, [value], ignoreBlackout);

    /// <summary>
    /// Set the values of a contiguous run of DMX channels for an override, e.g. parking a pan/tilt pair.
    /// </summary>
    /// <param name="key">Caller handle identifying the override; re-set to change the values, see <see cref="Clear(string)"/> to remove.</param>
    /// <param name="cosmosId">Cosmos (universe) id, must be at least 1.</param>
    /// <param name="startChannel">First DMX channel within the cosmos, 1-512.</param>
    /// <param name="values">DMX values, one per channel starting at startChannel.</param>
    /// <param name="ignoreBlackout">If true, grandMaster blackout doesn't affect this channel run.</param>
    public void Set(string key, int cosmosId, int startChannel, IReadOnlyList<byte> values, bool ignoreBlackout = false)
    {
        ArgumentException.ThrowIfNullOrEmpty(key);
        ArgumentOutOfRangeException.ThrowIfLessThan(cosmosId, 1);
        ArgumentOutOfRangeException.ThrowIfLessThan(startChannel, 1);
        ArgumentOutOfRangeException.ThrowIfZero(values.Count);
        // The last channel of the run must stay within 512; e.g. start 510 with 3 values ends on
        // 512 and passes, 4 values end on 513 and throw.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(startChannel + values.Count - 1, 512, nameof(values));

        var value = new ChannelOverride(
            CosmosId: cosmosId,
            StartChannel: startChannel,
            Values: values.ToArray(),
            IgnoreBlackout: ignoreBlackout);

        lock (lockObject)
        {
            // Setting an identical override is a no-op, so repeated sets cause no restage or trace
            // log.
            if (overrides.TryGetValue(key, out var existing) && existing == value)
            {
                return;
            }

            overrides[key] = value;

            if (log.IsEnabled(LogLevel.Trace))
            {
                // Long runs are summarised by the highest-index channel that changed since the
                // previous value for the key, or the start channel when the run's shape differs.
                var valueText = value.Values.Length <= 16
                    ? string.Join(',', value.Values)
                    : $"{value.Values.Length} channels (last change on channel {startChannel + LastDifference(existing, value)})";
                log.LogTrace("Channel override {Key}: universe {CosmosId} channel {Channel} = {Values}{IgnoreBlackout}{Parked}",
                             key, cosmosId, startChannel, valueText,
                             ignoreBlackout ? ", ignores Blackout" : string.Empty, parked ? " (parked)" : string.Empty);
            }

            Restage();
        }
    }

    /// <summary>
    /// Returns the offset within the run of the last differing value, scanning from the end; 0 when
    /// there is no previous override, the start or length differ, or nothing differs.
    /// </summary>
    private static int LastDifference(ChannelOverride? previous, ChannelOverride next)
    {
        if (previous == null || previous.StartChannel != next.StartChannel || previous.Values.Length != next.Values.Length)
        {
            return 0;
        }
        for (var i = next.Values.Length - 1; i >= 0; i--)
        {
            if (previous.Values[i] != next.Values[i])
            {
                return i;
            }
        }
        return 0;
    }

    /// <returns>True if an override with the given key existed and was released.</returns>
    public bool Clear(string key)
    {
        lock (lockObject)
        {
            if (!overrides.Remove(key))
            {
                return false;
            }
            log.LogDebug("Channel override {Key} released", key);
            Restage();
            return true;
        }
    }

    /// <summary>Release all overrides.</summary>
    public void ClearAll()
    {
        lock (lockObject)
        {
            if (overrides.Count == 0)
            {
                return;
            }
            log.LogDebug("All {Count} channel override(s) released", overrides.Count);
            overrides.Clear();
            Restage();
        }
    }

    /// <summary>
    /// Drop the output contribution without clearing the overrides, which are reasserted on <see cref="Resume"/>.
    /// </summary>
    public void Park()
    {
        lock (lockObject)
        {
            if (parked)
            {
                return;
            }
            parked = true;
            if (overrides.Count > 0)
            {
                log.LogDebug("Channel overrides parked, {Count} held", overrides.Count);
            }
            Restage();
        }
    }

    /// <summary>Reassert the overrides after <see cref="Park"/>.</summary>
    public void Resume()
    {
        lock (lockObject)
        {
            if (!parked)
            {
                return;
            }
            parked = false;
            if (overrides.Count > 0)
            {
                log.LogDebug("Channel overrides resumed, {Count} held", overrides.Count);
            }
            Restage();
        }
    }

    /// <summary>Snapshot of the currently held overrides, keyed by the caller handle from <see cref="Set(string,int,int,byte,bool)"/>.</summary>
    public IReadOnlyDictionary<string, ChannelOverride> GetOverrides()
    {
        lock (lockObject)
        {
            return new Dictionary<string, ChannelOverride>(overrides, StringComparer.Ordinal);
        }
    }

    /// <summary>
    /// Recomposes the overrides into full-universe frames, stages them, and releases cosmos that held
    /// overrides before but have none now. Overrides from more than one key that name the same channel
    /// merge with the higher DMX value winning.
    /// </summary>
    [SuppressMessage("Performance", "CA1851:Possible multiple enumerations of 'IEnumerable' collection", Justification = "Intentionally separate enumerations - state is changed inside the loops, so each has to see the result of the previous one")]
    private void Restage()
    {
        // After dispose the stager is gone, so staging must not run; Set, Clear and Park still
        // update held state.
        if (disposed)
        {
            return;
        }

        var frames = new Dictionary<int, (IMemoryOwner<byte> Memory, bool[] Mask)>();
        var blackoutExempt = new Dictionary<int, bool[]>();
        // Parked overrides contribute no frames, so every previously staged cosmos falls into the
        // released list below.
        if (!parked)
        {
            foreach (var item in overrides.Values)
            {
                if (!frames.TryGetValue(item.CosmosId, out var existing))
                {
                    // Each touched cosmos gets one full 512-channel frame that starts zeroed; the
                    // mask records which channels an override actually claims.
                    var owner = memoryPool.Rent(512);
                    var span = owner.Memory.Span;
                    span.Clear();
                    existing = (owner, new bool[512]);
                    frames.Add(item.CosmosId, existing);
                }
                bool[]? exemptMask = null;
                // The exempt mask is created only for cosmos with at least one blackout-ignoring
                // override and is shared by all such overrides on that cosmos.
                if (item.IgnoreBlackout && !blackoutExempt.TryGetValue(item.CosmosId, out exemptMask))
                {
                    exemptMask = new bool[512];
                    blackoutExempt.Add(item.CosmosId, exemptMask);
                }
                var frameValues = existing.Memory.Memory.Span;
                for (var i = 0; i < item.Values.Length; i++)
                {
                    // Channels are 1-based, buffer indexes 0-based; e.g. start channel 5 with 2
                    // values writes indexes 4 and 5.
                    var index = item.StartChannel - 1 + i;
                    var value = item.Values[i];
                    // the first override to claim a channel sets it, later ones merge highest-takes-precedence
                    if (!existing.Mask[index] || value > frameValues[index])
                    {
                        frameValues[index] = value;
                    }
                    existing.Mask[index] = true;
                    exemptMask?[index] = true;
                }
            }
        }

        // The callback fires whenever there are exemptions, and once more with an empty map after
        // the last one goes, so listeners can drop stale exemptions; it stays quiet while there
        // were and are none.
        if (blackoutExemptChanged is { } changed && (blackoutExempt.Count > 0 || anyBlackoutExempt))
        {
            changed(blackoutExempt);
            anyBlackoutExempt = blackoutExempt.Count > 0;
        }

        var released = stagedCosmosIds.Where(x => !frames.ContainsKey(x)).ToList();
        // While parked no empty frames are staged for released cosmos; they are only released.
        var clearPrimary = !parked && released.Count > 0;
        if (frames.Count > 0 || clearPrimary)
        {
            // never stage behind the previously staged timestamp
            var queueTimestampMS = scheduler.MasterClockMS;
            // The master clock may read earlier than the last stage, so the timestamp is clamped
            // to keep staged frames in non-decreasing order.
            if (queueTimestampMS < lastStageTimestampMS)
            {
                queueTimestampMS = lastStageTimestampMS;
            }
            lastStageTimestampMS = queueTimestampMS;
            foreach (var (cosmosId, item) in frames)
            {
                stager.StageData(queueTimestampMS, cosmosId, item.Memory, FrameDataOperations.None, null, SyncModes.HTP, null, 0, null, 255, item.Mask);
            }
            if (clearPrimary)
            {
                // cosmos that just lost their last override get an empty frame that claims no channels
                foreach (var cosmosId in released)
                {
                    var owner = memoryPool.Rent(512);
                    owner.Memory.Span.Clear();
                    // An all-false mask means the frame claims no channels, so under HTP it
                    // contributes nothing before the release that follows.
                    stager.StageData(queueTimestampMS, cosmosId, owner, FrameDataOperations.None, null, SyncModes.HTP, null, 0, null, 255, new bool[512]);
                }
            }
            stager.QueueStagedData();
        }

        // Releases are queued as a separate batch after the frames, so the empty frames are
        // already queued when the cosmos is released.
        if (released.Count > 0)
        {
            foreach (var cosmosId in released)
            {
                stager.StageRelease(cosmosId);
            }
            stager.QueueStagedData();
        }

        // The staged set is replaced with this pass's cosmos so the next restage can work out
        // which ones were dropped.
        stagedCosmosIds.Clear();
        stagedCosmosIds.UnionWith(frames.Keys);
        // Status is Playing exactly when some cosmos has frames, so parking or clearing everything
        // reports Paused.
        playbackActive.OnNext(frames.Count > 0 ? PlayerStatuses.Playing : PlayerStatuses.Paused);
    }

    public IObservableWithValue<PlayerStatuses> PlaybackActive => playbackActive.AsObservableWithValue();
    public Milliseconds? DurationMS => null;
    public bool RequiresDimmer => false;
    public IObservable<(Milliseconds timestampMS, TriggerDataOperations op, object value)> DataOperator =>
        stager.DataOperator;

    public IDictionary<int, (IMemoryOwner<byte> memory, bool[]? mask)>? ApplyDimmer(
        IDictionary<int, ReadOnlyMemory<byte>> playerData) => null;

    public IFader AddFader(
        string key,
        Milliseconds? startTimeMS,
        Milliseconds duration,
        IList<FaderData> data,
        Action? preAction = null,
        Action? postAction = null) =>
        stager.AddFader(key, startTimeMS, duration, data, preAction, postAction);

    public IFader AddFader(
        string key,
        Milliseconds? startTimeMS,
        Milliseconds duration,
        Action<double> action,
        double startValue,
        double endValue,
        Action? preAction = null,
        Action? postAction = null) =>
        stager.AddFader(key, startTimeMS, duration, action, startValue, endValue, preAction, postAction);

    public ILinkedFader AddLinkedFader(
        IFader fader,
        string key,
        Action<double> action,
        double startValue,
        double endValue,
        Action? preAction = null,
        Action? postAction = null) =>
        stager.AddLinkedFader(fader, key, action, startValue, endValue, preAction, postAction);

    // the fade-in runs for its timing only, overrides aren't dimmed
    public IFader AddFadeInDimmer(Milliseconds? startTimeMS, Milliseconds duration, Action? preAction = null, Action? postAction = null) =>
        stager.AddFader(FixturePlayer.FadeInDimmerKey, startTimeMS, duration, _ => { }, 0, 1, preAction, postAction);

    public void SetCueFadeMask(Dictionary<int, bool[]> cueFadeMasks)
    {
    }
    public void StopPlayback()
    {
    }
    public void StopAtCompletion()
    {
    }
    public void SetLastUsedLoopCount(int loopCount)
    {
    }

    public void Dispose()
    {
        lock (lockObject)
        {
            if (disposed)
            {
                return;
            }
            // The flag is set under the lock so a concurrent Restage holding the lock finishes
            // before the stager is disposed.
            disposed = true;
        }
        // output is not cleared on dispose.
        stager.Dispose();
        GC.SuppressFinalize(this);
    }
}

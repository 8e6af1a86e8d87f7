/*
 * Tracks the items currently playing, the active preset codes and the known schedules, and derives
 * summary flags and a status line from them. Playing entries are keyed by type plus internal id.
 * Every start or end recomputes LightActive and SoundActive, so those flags follow the dictionary.
 * GetOutputDetails reads the most recently created entries to build a short display text.
 */
using Haukcode.UsefulDotNet;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System;
namespace JalneTec.WelvaLio.Contract;
public class OperationStatus(ILogger logger)
{
    private readonly ILogger log = logger;

    public OperationStatuses Status { get; set; }
    public ConcurrentDictionary<(PlayingDataTypes Type, int InternalId), PlayingData> Playing { get; } = [];

    public bool PlayingFixture { get; set; }

    public bool? RecorderIsLocal { get; set; }

    public bool LightActive { get; set; }
    public bool SoundActive { get; set; }
    public bool IsAnyPlaying => !Playing.IsEmpty;

    /// <summary>
    /// LightActive is also true whenever PlayingFixture is set, even with no entries, while
    /// SoundActive depends only on the entries.
    /// </summary>
    private void UpdateActiveStatuses()
    {
        LightActive = PlayingFixture || Playing.Values.Any(p => p.HasLightOutput);
        SoundActive = Playing.Values.Any(p => p.HasSoundOutput);
    }

    /// <summary>
    /// Code is not part of the key, so this scans all entries; the int overload does a direct key
    /// lookup instead.
    /// </summary>
    public bool IsPlaying(PlayingDataTypes type, string code) => Playing.Values.Any(p => p.Type == type && p.Code == code);
    public bool IsPlaying(PlayingDataTypes type, int internalId) => Playing.ContainsKey((type, internalId));

    public HashSet<string> ActiveTempPresetCodes { get; private set; } = [];
    public bool IsPresetActive(string code) => ActiveTempPresetCodes.Contains(code);
    /// <summary>
    /// Replaces the whole set with a new one built from codes, so duplicates collapse and any code
    /// not in the list is dropped.
    /// </summary>
    public void UpdateActiveTempPresetCodes(IReadOnlyList<string> codes) => ActiveTempPresetCodes = [.. codes];

    public HashSet<string> ActiveAmbientPresetCodes { get; private set; } = [];
    public bool IsAmbientPresetActive(string code) => ActiveAmbientPresetCodes.Contains(code);
    public void UpdateActiveAmbientPresetCodes(IReadOnlyList<string> codes) => ActiveAmbientPresetCodes = [.. codes];

    public ConcurrentDictionary<int, ScheduleData> Schedules { get; } = [];
    /// <summary>
    /// Syncs Schedules with input through MapImmutableOneToMany, matching existing entries to input
    /// by InternalId, adding and removing through the given callbacks, and updating matched entries
    /// in place. It returns true when the helper or any ScheduleData.Update call flagged a change.
    /// </summary>
    public bool UpdateScheduleData(IEnumerable<ScheduleData> input)
    {
        bool dirty = false;
        Schedules.MapImmutableOneToMany(input,
            (a, b) => a.Key == b.InternalId,
            i => { Schedules.TryAdd(i.InternalId, i); },
            x => { Schedules.TryRemove(x.Key, out _); },
            ref dirty,
            (t, s) => { if (t.Value.Update(s)) dirty = true; }
        );
        return dirty;
    }

    public void StartPlaying(PlayingDataTypes type, int internalId, string code, string name, Milliseconds? durationMS, bool hasLightOutput, bool hasSoundOutput, bool child, string instanceId)
    {
        log.LogTrace("Start playing {Type} with id {InternalId} and instance id {InstanceId}", type, internalId, instanceId);
        // Assigning through the indexer replaces an entry with the same type and id, which also
        // resets its CreatedAt. A null or empty name becomes the code in brackets, so code X1
        // shows as [X1].
        Playing[(type, internalId)] = new PlayingData(type, internalId, code, string.IsNullOrEmpty(name) ? "[" + code + "]" : name, durationMS, hasLightOutput, hasSoundOutput, child, instanceId);
        UpdateActiveStatuses();
    }

    public bool EndPlaying(PlayingDataTypes type, int internalId)
    {
        bool ret = false;
        if (Playing.TryRemove((type, internalId), out PlayingData? p))
        {
            log.LogTrace("End playing {Type} with id {InternalId} and instance id {InstanceId}", type, internalId, p.InstanceId);
            ret = true;
        }
        // The flags are recomputed even when nothing was removed, which also picks up a change to
        // PlayingFixture.
        UpdateActiveStatuses();
        return ret;
    }

    public bool EndAllPlaying(PlayingDataTypes type)
    {
        bool ret = false;
        // Keys are copied into a list before removal starts. ret is true whenever any key of the
        // type was found.
        var keysToRemove = Playing.Keys.Where(k => k.Type == type).ToList();
        foreach (var key in keysToRemove) { Playing.TryRemove(key, out _); ret = true; }
        UpdateActiveStatuses();
        return ret;
    }

    /// <summary>
    /// Returns the entry of this type with the latest CreatedAt, or null if there is none.
    /// </summary>
    public PlayingData? GetLastPlayingData(PlayingDataTypes type)
        => Playing.Values.Where(p => p.Type == type).OrderByDescending(p => p.CreatedAt).FirstOrDefault();

    public int CountPlaying(PlayingDataTypes type) => Playing.Keys.Count(k => k.Type == type);

    /// <summary>
    /// Skips entries flagged Child.
    /// </summary>
    public PlayingData? GetLastNonFixturePlayingData()
        => Playing.Values.Where(p => !p.Child).OrderByDescending(p => p.CreatedAt).FirstOrDefault();

    /// <summary>
    /// The order of checks runs as follows when a non-child entry exists. A single timeline shows
    /// its name or code, and two or more show a count. Otherwise the latest cue is named, then the
    /// latest sound, and that entry is returned through lastNonFixture. With no non-child entry,
    /// Routing status gives "Routing input", and anything else gives an empty string.
    /// </summary>
    public string GetOutputDetails(bool displayNameInsteadOfCode, out PlayingData? lastNonFixture)
    {
        lastNonFixture = GetLastNonFixturePlayingData();
        if (lastNonFixture != null)
        {
            int timelineCount = CountPlaying(PlayingDataTypes.Timeline);
            if (timelineCount == 1)
            {
                var tl = GetLastPlayingData(PlayingDataTypes.Timeline);
                if (tl != null) return "Playing timeline: " + (displayNameInsteadOfCode ? tl.Name : tl.Code);
            }
            else if (timelineCount > 1) return $"Playing {timelineCount} timelines";

            var cue = GetLastPlayingData(PlayingDataTypes.Cue);
            if (cue != null) { lastNonFixture = cue; return "Cue: " + (displayNameInsteadOfCode ? cue.Name : cue.Code); }

            var sound = GetLastPlayingData(PlayingDataTypes.Sound);
            if (sound != null) { lastNonFixture = sound; return "Sound: " + (displayNameInsteadOfCode ? sound.Name : sound.Code); }
        }

        if (Status == OperationStatuses.Routing)
            return "Routing input";

        return string.Empty;
    }

    public bool IsScheduleEnabled(int scheduleId)
        => Schedules.TryGetValue(scheduleId, out var s) && s.State != ScheduleStates.Disabled;
    /// <summary>
    /// Returns the state of the first schedule with a matching code, in enumeration order. It
    /// returns null when no code matches, so callers can tell an unknown schedule from a disabled
    /// one.
    /// </summary>
    public bool? IsScheduleEnabled(string scheduleCode)
    {
        foreach (var sched in Schedules)
        {
            if (sched.Value.Code == scheduleCode)
                return sched.Value.State != ScheduleStates.Disabled;
        }
        return null;
    }
}

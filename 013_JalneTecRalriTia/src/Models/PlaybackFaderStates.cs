/*
 * Turns fader levels, tracked per case-insensitive key, into Start, SetLevel and Stop commands for
 * a playback. After Next returns Start the caller must call CompleteStart; until then Next only
 * stores the level as pending. While running, a repeat stop within StopRepeatWindowMs of the last
 * one is dropped, timed by a settable millisecond clock that defaults to Environment.TickCount64.
 */
using System;
using System.Collections.Generic;

namespace JalneTec.RalriTia.Models;

public readonly record struct PlaybackFaderCommand(PlaybackFaderStep Step, double Level)
{
    public static readonly PlaybackFaderCommand None = new(PlaybackFaderStep.None, 0d);
}

public sealed class PlaybackFaderStates
{
    public const long StopRepeatWindowMs = 1000;

    private readonly object lockObject = new();
    private readonly Dictionary<string, Entry> entries = new(StringComparer.OrdinalIgnoreCase);
    private readonly Func<long> clockMs;

    public PlaybackFaderStates(Func<long>? clockMs = null)
    {
        this.clockMs = clockMs ?? (() => Environment.TickCount64);
    }

    public PlaybackFaderCommand Next(string key, double level, bool running)
    {
        // Out-of-range levels are clamped, so -0.2 acts as a stop and 1.5 as full level.
        level = Math.Clamp(level, 0d, 1d);
        lock (lockObject)
        {
            var entry = GetEntry(key);
            var previousLevel = entry.LastLevel ?? 0d;
            entry.LastLevel = level;

            if (entry.Starting)
            {
                entry.PendingLevel = level;
                return PlaybackFaderCommand.None;
            }

            if (level <= 0d)
            {
                var now = clockMs();
                if (running)
                {
                    // While StopIssuedAtMs is null (a new entry, or after a nonzero level) the
                    // comparison is false and a stop is sent; e.g. with a stop at 5000, another
                    // zero at 5400 is dropped and one at 6100 is sent.
                    if (now - entry.StopIssuedAtMs < StopRepeatWindowMs)
                        return PlaybackFaderCommand.None;
                }
                entry.StopIssuedAtMs = now;
                return new PlaybackFaderCommand(PlaybackFaderStep.Stop, 0d);
            }

            entry.StopIssuedAtMs = null;
            if (running)
                return new PlaybackFaderCommand(PlaybackFaderStep.SetLevel, level);

            // If the playback is not running but the previous level was above zero, the fader was
            // already up, so no second start is issued.
            if (previousLevel > 0d)
                return PlaybackFaderCommand.None;

            entry.Starting = true;
            entry.PendingLevel = level;
            return new PlaybackFaderCommand(PlaybackFaderStep.Start, level);
        }
    }

    public PlaybackFaderCommand CompleteStart(string key, bool running)
    {
        lock (lockObject)
        {
            var entry = GetEntry(key);
            entry.Starting = false;
            if (!running)
                return PlaybackFaderCommand.None;

            // This uses the latest level seen while starting: Start at 0.5 followed by Next(0.8)
            // gives SetLevel 0.8 here, and a level pulled to zero meanwhile yields Stop.
            if (entry.PendingLevel <= 0d)
            {
                entry.StopIssuedAtMs = clockMs();
                return new PlaybackFaderCommand(PlaybackFaderStep.Stop, 0d);
            }

            return new PlaybackFaderCommand(PlaybackFaderStep.SetLevel, entry.PendingLevel);
        }
    }

    public double? HeldLevel(string key)
    {
        lock (lockObject)
            return entries.TryGetValue(key, out var entry) && entry.LastLevel > 0d ? entry.LastLevel : null;
    }

    private Entry GetEntry(string key)
    {
        if (!entries.TryGetValue(key, out var entry))
        {
            entry = new Entry();
            entries[key] = entry;
        }
        return entry;
    }

    private sealed class Entry
    {
        public bool Starting;
        public double PendingLevel;
        public long? StopIssuedAtMs;
        public double? LastLevel;
    }
}

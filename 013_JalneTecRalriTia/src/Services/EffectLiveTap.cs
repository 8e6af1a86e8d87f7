using System;
using System.Collections.Generic;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// What the effect tester is producing, recorded per fixture and per copy
/// while someone watches: the latest colour and the peak and minimum of the
/// intensity, so a flickering fixture can be told apart from steady light.
///
/// Thread model: writers record under a lock; while the tap is inactive
/// Record returns after one bool read.
/// </summary>
public sealed class EffectLiveTap
{
    /// <summary>Version byte of the packed response format.</summary>
    public const byte FormatVersion = 1;

    /// <summary>Bytes per copy inside a fixture entry: three colour bytes, peak, flags.</summary>
    public const int BytesPerCopy = 5;

    public const byte FlickerFlag = 0x01;

    // A copy whose minimum stays below FlickerRatio of its peak counts as a
    // flicker; copies whose peak is at or below FlickerEdge never do.
    private const float FlickerRatio = 0.4f;
    private const float FlickerEdge = 0.1f;

    private readonly object lockObject = new();
    private readonly Dictionary<int, Entry> entries = [];
    private volatile bool active;

    /// <summary>
    /// Switched on with the first watcher and back off with the last. Going
    /// off clears the entries so a later recording cannot replay stale looks.
    /// </summary>
    public bool Active
    {
        get { return active; }
        set
        {
            active = value;
            if (!value)
            {
                lock (lockObject)
                {
                    entries.Clear();
                }
            }
        }
    }

    /// <summary>
    /// Records one copy of a fixture. A negative copyIndex is ignored.
    ///
    /// The intensity is scaled by the dimmer and clamped to 0..1; it updates
    /// the copy’s peak and minimum.
    /// </summary>
    public void Record(int fixtureInstanceId, int copyIndex, int copyCount, FixtureModifier modifier, double dimmer)
    {
        if (!active || copyIndex < 0)
        {
            return;
        }

        // The entry is sized to hold both the announced copy count and this index; copyCount 2
        // with copyIndex 4 gives 5 slots.
        var length = Math.Max(Math.Max(1, copyCount), copyIndex + 1);
        var significance = (float)Math.Clamp(modifier.Intensity * dimmer, 0, 1);

        lock (lockObject)
        {
            // A copy count that grows replaces the entry, losing earlier copies' peaks; a
            // shrinking count keeps the larger array.
            if (!entries.TryGetValue(fixtureInstanceId, out var entry) || entry.Copies.Length < length)
            {
                entry = new Entry(length);
                entries[fixtureInstanceId] = entry;
            }

            entry.Seen = true;

            ref var copy = ref entry.Copies[copyIndex];

            copy.Red = (float)modifier.Red;
            copy.Green = (float)modifier.Green;
            copy.Blue = (float)modifier.Blue;

            // The first sample since the last drain starts peak and minimum fresh instead of
            // comparing with values from an earlier frame.
            if (!copy.Seen)
            {
                copy.Seen = true;
                copy.Peak = copy.Min = significance;
                return;
            }

            if (significance > copy.Peak)
            {
                copy.Peak = significance;
            }
            if (significance < copy.Min)
            {
                copy.Min = significance;
            }
        }
    }

    /// <summary>
    /// Hands back everything recorded since the last call, packed for the
    /// wire, and clears it; null when there is nothing. All zeros is a real
    /// answer: black output is sent as black.
    ///
    /// Fixtures not recorded since the last call drop out: their last looks
    /// must not be replayed.
    /// </summary>
    public byte[]? Drain()
    {
        lock (lockObject)
        {
            List<int>? unseen = null;
            // One leading byte for the format version; each fixture adds a 4-byte id, a 2-byte
            // copy count and 5 bytes per copy.
            int size = 1;

            foreach (var pair in entries)
            {
                if (!pair.Value.Seen)
                {
                    (unseen ??= [])!.Add(pair.Key);
                    continue;
                }

                // Three copies give 6 + 3 × 5 = 21 bytes for that fixture.
                size += 6 + pair.Value.Copies.Length * BytesPerCopy;
            }

            // Removed after the loop because a Dictionary cannot be changed while it is being
            // enumerated.
            if (unseen is not null)
            {
                foreach (var id in unseen)
                {
                    entries.Remove(id);
                }
            }

            if (entries.Count == 0)
            {
                return null;
            }

            var data = new byte[size];
            data[0] = FormatVersion;

            var offset = 1;

            foreach (var pair in entries)
            {
                var entry = pair.Value;

                BitConverter.TryWriteBytes(data.AsSpan(offset, 4), pair.Key);
                // The copy count is written as 16 bits; every array length is taken from here by
                // the reader.
                BitConverter.TryWriteBytes(data.AsSpan(offset + 4, 2), (ushort)entry.Copies.Length);
                offset += 6;

                for (var i = 0; i < entry.Copies.Length; i++)
                {
                    ref var copy = ref entry.Copies[i];

                    data[offset] = ToByte(copy.Red);
                    data[offset + 1] = ToByte(copy.Green);
                    data[offset + 2] = ToByte(copy.Blue);
                    data[offset + 3] = ToByte(copy.Peak);
                    data[offset + 4] = IsFlicker(copy.Peak, copy.Min) ? FlickerFlag : (byte)0;
                    offset += BytesPerCopy;

                    // Copies not recorded again before the next drain are still sent, with their
                    // last colour, and their peak and minimum start over.
                    copy.Seen = false;
                }

                // A fixture left unseen until the next Drain is removed there and not sent.
                entry.Seen = false;
            }

            return data;
        }
    }

    /// <summary>
    /// Peak 0.8 and minimum 0.2 is a flicker (0.2 &lt; 0.32); peak 0.08 never is, however low the
    /// minimum.
    /// </summary>
    internal static bool IsFlicker(float peak, float min) => peak > FlickerEdge && min < peak * FlickerRatio;

    /// <summary>
    /// Values are clamped first, so colour outside 0..1 comes out as 0 or 255; 0.5 gives 128.
    /// </summary>
    private static byte ToByte(float value) => (byte)Math.Round(Math.Clamp(value, 0, 1) * 255);

    private sealed class Entry(int copies)
    {
        public CopyLook[] Copies { get; } = new CopyLook[copies];
        public bool Seen { get; set; }
    }

    private struct CopyLook
    {
        public float Red;
        public float Green;
        public float Blue;
        public float Peak;
        public float Min;
        public bool Seen;
    }
}

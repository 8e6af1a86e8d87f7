namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Helpers for converting old <see cref="Speakers"/> hints, or a routing map, to a concrete
/// per-device output bitmask. The mask is a bit-set of device output numbers (bit
/// <c>n-1</c> = output N), so it has no fixed channel width.
/// </summary>
public static class SoundOutputs
{
    /// <summary>
    /// Matches every output (<see cref="Speakers.Default"/> behaviour).
    /// </summary>
    public const ulong All = ulong.MaxValue;

    /// <summary>
    /// Channel N maps to bit N-1. Mono and FrontLeft share bit 0, and RearLeft and Center_Channel3
    /// share bit 2. Pairs set two bits, e.g. Rear_Channel3and4 gives 0b1100 = 12. Default and any
    /// unlisted value give All.
    /// </summary>
    public static ulong FromSpeakers(Speakers speakers)
    {
        return speakers switch
        {
            // channel literals
            Speakers.Mono_Channel1 or Speakers.FrontLeft_Channel1 => 1UL << 0,
            Speakers.FrontRight_Channel2 => 1UL << 1,
            Speakers.RearLeft_Channel3 or Speakers.Center_Channel3 => 1UL << 2,
            Speakers.RearRight_Channel4 => 1UL << 3,
            Speakers.Center_Channel5 => 1UL << 4,
            Speakers.LFE_Channel6 => 1UL << 5,
            Speakers.RearCenterLeft_Channel7 => 1UL << 6,
            Speakers.RearCenterRight_Channel8 => 1UL << 7,
            // legacy aliases
            Speakers.Front_Channel1and2 => (1UL << 0) | (1UL << 1),
            Speakers.Rear_Channel3and4 => (1UL << 2) | (1UL << 3),
            Speakers.CenterLFE_Channel5and6 => (1UL << 4) | (1UL << 5),
            Speakers.RearCenter_Channel7and8 => (1UL << 6) | (1UL << 7),
            // anything else = play from every device output
            _ => All
        };
    }

    /// <summary>
    /// Bitmask (<c>bit n-1</c> = output <c>n</c>) for <paramref name="routing"/> – every
    /// device output the file is routed to. Empty (0) if nothing requested.
    /// </summary>
    public static ulong FromRouting(AudioRouting routing, int fileChannels, int deviceOutputs)
    {
        // Starts empty, so a routing with no used outputs yields 0, not All.
        ulong mask = 0;
        // A zero or negative count falls back to 64, the bit width of the mask.
        foreach (var output in routing.GetUsedOutputs(fileChannels > 0 ? fileChannels : 64,
                                                      deviceOutputs > 0 ? deviceOutputs : 64))
        {
            // Output numbers are 1-based, so output 3 sets bit 2 (value 4).
            mask |= (ulong)1 << (output - 1);
        }
        return mask;
    }

    /// <summary>
    /// Resolve the device output bitmask: the free
    /// <paramref name="routing"/> if present, else the old <paramref name="speakers"/>
    /// value. <paramref name="fileChannels"/> and <paramref name="deviceOutputs"/> bound
    /// the max source channel and usable outputs respectively.
    /// </summary>
    public static ulong Get(AudioRouting? routing, Speakers speakers, int fileChannels, int deviceOutputs)
    {
        // A null routing falls back to the legacy Speakers value. A non-null routing that uses no
        // outputs gives 0.
        if (routing == null)
        {
            return FromSpeakers(speakers);
        }

        return FromRouting(routing, fileChannels, deviceOutputs);
    }

    /// <summary>
    /// Whether two output bitmasks share at least one output.
    /// </summary>
    public static bool Overlap(ulong a, ulong b) => (a & b) != 0;
}

/*
 * Describes a fixture profile with its personalities and beam and motion data, plus the routine
 * that writes one fixture's modifier levels into a DMX buffer. Personalities are looked up by name
 * through a lazily built, lock-protected cache. PopulateDmxData walks the personality's single
 * functions, applying master dimmer and dimmer curve, then its multi-choice functions. Private
 * helpers handle inversion, 16-bit coarse/fine pairs and raw fallback bytes. Two small carriers
 * for mode renames and import results follow.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.BusinessObject
{
    public class FixtureProfile
    {
        /// <summary>
        /// These JsonIgnore attributes come from System.Text.Json, while IsPluginProfile uses the
        /// Newtonsoft attribute.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public int FixtureProfileId { get; set; }

        /// <summary>A profile contributed by a plugin; these have negative ids.</summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool IsPluginProfile => FixtureProfileId < 0;

        [System.Text.Json.Serialization.JsonIgnore]
        public string ExternalId { get; set; }
        [System.Text.Json.Serialization.JsonIgnore]
        public string Manufacturer { get; set; }
        [System.Text.Json.Serialization.JsonIgnore]
        public string Name { get; set; }
        public IList<Personality> Personalities { get; set; }
        public decimal? PanTime { get; set; }
        public decimal? TiltRange { get; set; }
        public decimal? TiltCenter { get; set; }
        public string Comments { get; set; }

        public decimal? TiltTime { get; set; }
        public decimal? BeamSpread { get; set; }
        public decimal? PanRange { get; set; }
        public FixtureType? FixtureType { get; set; }
        public FixtureBeams Beams { get; set; }
        public DimmerCurve DimmerCurve { get; set; }

        public int? LightKeyBeamShape { get; set; }
        public int? LightKeyType { get; set; }
        public int? LightKeyBeamType { get; set; }
        public int? LightKeyColorMergeMode { get; set; }
        public int? LightKeyIntensityMergeMode { get; set; }
        /// <summary>
        /// Guards only the first build of personalitiesCache; later lookups read the cache without
        /// locking.
        /// </summary>
        private object lockObject = new object();

        // Cached dictionary for O(1) personality lookup by name. Populated lazily on first
        // GetPersonality call; Personalities list is treated as immutable once loaded.
        private Dictionary<string, Personality>? personalitiesCache;

        public FixtureProfile()
        {

        }

        /// <summary>
        /// Double-checked lazy build: the volatile read is the fast path, and the re-read inside
        /// the lock stops two threads from both building. A personality with a null name is stored
        /// under the empty string, and for duplicate names the later one wins.
        /// </summary>
        public Personality GetPersonality(string personalityName)
        {
            var cache = System.Threading.Volatile.Read(ref personalitiesCache);
            if (cache == null)
            {
                lock (lockObject)
                {
                    cache = personalitiesCache;
                    if (cache == null)
                    {
                        cache = new Dictionary<string, Personality>();
                        if (Personalities != null)
                        {
                            foreach (var p in Personalities)
                                cache[p.Name ?? string.Empty] = p;
                            // With exactly one personality, the empty string also maps to it, so a
                            // null or empty name still resolves it.
                            if (Personalities.Count == 1)
                            {
                                var only = Personalities.FirstOrDefault();
                                if (only != null) cache[string.Empty] = only;
                            }
                        }
                        // Published only after the dictionary is fully filled, so a reader on the
                        // fast path never sees a partial cache.
                        System.Threading.Volatile.Write(ref personalitiesCache, cache);
                    }
                }
            }
            // A null name is looked up as the empty string, and an unknown name returns null.
            return cache.TryGetValue(personalityName ?? string.Empty, out var found) ? found : null;
        }
        // DMX writers take Span<byte> so callers can pass a span directly backed by
        // a slice of a larger buffer (no copy), or stackalloc scratch space, or the
        // request's existing byte[] via implicit conversion.

        private static void PopulateDmxData(SingleFixtureFunction input, Span<byte> dmxData, int startChannel, double value)
        {
            // single funciton can be both a Shutter/beam function and a color Function
            PopulateDmxDataSingle(input, dmxData, startChannel, value);
            if (input.BeamFunctions != null)
            {
                foreach (var beamInput in input.BeamFunctions)
                {
                    PopulateDmxDataSingle(beamInput, dmxData, startChannel, value);
                }
            }
        }

        // Writes a profile-defined fallback byte when the modifier holds no value for the
        // function. Bypasses Inverted (fallback is the raw DMX byte, not intensity).
        // 16-bit pairs: writes 00 to the fine LSB so the effective 16-bit value is value*256.
        private static void PopulateFallback(SingleFixtureFunction input, Span<byte> dmxData, int startChannel, byte fallbackValue)
        {
            input.ChannelRange?.PopulateDmxDataRaw(dmxData, startChannel, fallbackValue);
            input.ChannelRangeFine?.PopulateDmxDataRaw(dmxData, startChannel, 0);
            if (input.BeamFunctions != null)
            {
                foreach (var beamInput in input.BeamFunctions)
                {
                    beamInput.ChannelRange?.PopulateDmxDataRaw(dmxData, startChannel, fallbackValue);
                    beamInput.ChannelRangeFine?.PopulateDmxDataRaw(dmxData, startChannel, 0);
                }
            }
        }

        /// <summary>
        /// Inversion follows the coarse range when one exists, otherwise the fine range. Without a
        /// fine range the value goes to the coarse range's PopulateDmxData unclamped.
        /// </summary>
        private static void PopulateDmxDataSingle(SingleFixtureFunction input, Span<byte> dmxData, int startChannel, double value)
        {
            if ((input.ChannelRange ?? input.ChannelRangeFine)?.Range.Inverted == true)
                value = 1.0 - value;
            if (input.ChannelRangeFine == null)
            {
                input.ChannelRange?.PopulateDmxData(dmxData, startChannel, value);
                return;
            }
            // 16-bit pair: combine value into a 16-bit total and split between coarse and fine.
            // Normalized 0..65535; coarse takes the top 8 bits, fine takes the bottom 8.
            var combined16 = (ushort)(65535.0 * Math.Clamp(value, 0.0, 1.0));
            // A full-range coarse channel uses the top 8 bits of the combined 16-bit value;
            // a partial range is scaled over its own range.
            var coarseRange = input.ChannelRange;
            // Example: value 0.5 gives combined16 = (ushort)32767.5 = 32767 (0x7FFF). A 0 to 255
            // coarse range gets 0x7F (127), and the fine range gets 0xFF (255).
            if (coarseRange != null)
            {
                if (coarseRange.Range.Start == 0 && coarseRange.Range.End == 255)
                    coarseRange.PopulateDmxDataRaw(dmxData, startChannel, (byte)(combined16 >> 8));
                else
                    coarseRange.PopulateDmxData(dmxData, startChannel, value);
            }
            // The fine byte always comes from the full 16-bit value, even when the coarse range is
            // partial and scaled through PopulateDmxData.
            input.ChannelRangeFine.PopulateDmxDataRaw(dmxData, startChannel, (byte)(combined16 & 0xFF));
        }

        private void PopulateDmxData(List<FixtureChannelRange> list, Span<byte> dmxData, int startChannel, double value)
        {
            foreach (var range in list)
            {
                // Fine ranges get the low byte of 65535 times value, with no clamp: 0.5 gives
                // 32767, and 32767 & 255 is 255.
                if (range.IsFine)
                {
                    // Fine channel: take the lower 8 bits of the 16-bit value.
                    byte raw16 = (byte)(((ushort)(65535.0 * value)) & 255);
                    range.PopulateDmxDataRaw(dmxData, startChannel, raw16);
                }
                else
                {
                    range.PopulateDmxData(dmxData, startChannel, value);
                }
            }
        }

        /// <summary>
        /// Intensity is modifier.Intensity times masterDimmer: 0.8 with a 0.5 master gives 0.4. The
        /// instance's dimmer curve, when set, replaces the profile's.
        /// </summary>
        public void PopulateDmxData(Span<byte> dmxData, int startChannel, Personality personality, FixtureModifier modifier, double masterDimmer, FixtureInstance instance)
        {

            var finalCurrentIntensity = modifier.Intensity * masterDimmer;

            var finalCurrentColorIntensity = finalCurrentIntensity;

            var personalitySingleFunctions = personality.GetSingleFunctions();

            var dimmerCurve = instance.DimmerCurve ?? this.DimmerCurve;
            var activeDimmerCurve = dimmerCurve;

            // With a dedicated intensity channel, colour channels are sent at their own level on a
            // linear curve, and dimming is left to that channel. Without one, each colour is
            // scaled by intensity and passed through the dimmer curve.
            if (personality.HasIntensity)
            {
                finalCurrentColorIntensity = 1.0;
                activeDimmerCurve = DimmerCurve.Linear;
            }

            foreach (var function in personalitySingleFunctions)
            {
                switch (function.Function)
                {
                    // Lamp and shutter-open functions are always driven to full, whatever the
                    // modifier holds.
                    case FixtureFunctions.LampOn:
                    case FixtureFunctions.ShutterOpen:
                        PopulateDmxData(function, dmxData, startChannel, 1.0);
                        break;
                    case FixtureFunctions.Intensity:
                        PopulateDmxData(function, dmxData, startChannel, DimmerCurves.Apply(dimmerCurve, finalCurrentIntensity));
                        break;
                    case FixtureFunctions.Red:
                        PopulateDmxData(function, dmxData, startChannel, DimmerCurves.Apply(activeDimmerCurve, modifier.Red * finalCurrentColorIntensity));
                        break;
                    case FixtureFunctions.Green:
                        PopulateDmxData(function, dmxData, startChannel, DimmerCurves.Apply(activeDimmerCurve, modifier.Green * finalCurrentColorIntensity));
                        break;
                    case FixtureFunctions.Blue:
                        PopulateDmxData(function, dmxData, startChannel, DimmerCurves.Apply(activeDimmerCurve, modifier.Blue * finalCurrentColorIntensity));
                        break;
                    case FixtureFunctions.Amber:
                        PopulateDmxData(function, dmxData, startChannel, DimmerCurves.Apply(activeDimmerCurve, modifier.Amber * finalCurrentColorIntensity));
                        break;
                    case FixtureFunctions.White:
                        PopulateDmxData(function, dmxData, startChannel, DimmerCurves.Apply(activeDimmerCurve, modifier.White * finalCurrentColorIntensity));
                        break;
                    case FixtureFunctions.CoolWhite:
                        PopulateDmxData(function, dmxData, startChannel, DimmerCurves.Apply(activeDimmerCurve, modifier.CoolWhite * finalCurrentColorIntensity));
                        break;
                    case FixtureFunctions.WarmWhite:
                        PopulateDmxData(function, dmxData, startChannel, DimmerCurves.Apply(activeDimmerCurve, modifier.WarmWhite * finalCurrentColorIntensity));
                        break;
                    case FixtureFunctions.UltraViolet:
                        PopulateDmxData(function, dmxData, startChannel, DimmerCurves.Apply(activeDimmerCurve, modifier.UltraViolet * finalCurrentColorIntensity));
                        break;
                    case FixtureFunctions.Cyan:
                        // The complement is taken after the curve, so Red at full gives Cyan 0,
                        // and Red at 0 gives Cyan 1.
                        PopulateDmxData(function, dmxData, startChannel, 1.0 - DimmerCurves.Apply(activeDimmerCurve, modifier.Red * finalCurrentColorIntensity));
                        break;
                    case FixtureFunctions.Magenta:
                        PopulateDmxData(function, dmxData, startChannel, 1.0 - DimmerCurves.Apply(activeDimmerCurve, modifier.Green * finalCurrentColorIntensity));
                        break;
                    case FixtureFunctions.Yellow:
                        PopulateDmxData(function, dmxData, startChannel, 1.0 - DimmerCurves.Apply(activeDimmerCurve, modifier.Blue * finalCurrentColorIntensity));
                        break;
                    default:
                        // Dynamic functions: drive from the modifier's Others value; when the value
                        // was never populated, use the function's FallbackValue if it has one.
                        var otherLevel = modifier.GetOther(function.Id);
                        var fallback = function.FallbackValue;
                        // The fallback applies only when Others has no entry; a stored 0.0 writes
                        // 0. With neither a value nor a fallback, 0.0 is written.
                        if (otherLevel == null && fallback != null)
                            PopulateFallback(function, dmxData, startChannel, fallback.Value);
                        else
                            PopulateDmxData(function, dmxData, startChannel, otherLevel ?? 0.0);
                        break;
                }
            }

            var personalityMultiFunctions = personality.GetMultiFunctions();

            // Each multi-choice channel is settled by the first rule that applies: a dynamic
            // Others value, then an instance custom option, then the open fallback range at full,
            // then a zero byte.
            foreach (var function in personalityMultiFunctions)
            {
                bool processed = false;
                // Dynamic modifier value wins.
                var otherValue = modifier.GetOther(function.Id);
                if (otherValue != null)
                {
                    // The Others value is written as a raw byte, dropping any fraction (128.7
                    // gives 128). For example, startChannel 10 and Channel 3 give position 13,
                    // stored at dmxData[12]; positions outside 1 to 512 are skipped.
                    int dmxPos = startChannel + function.Channel;
                    if (dmxPos >= 1 && dmxPos <= 512)
                        dmxData[dmxPos - 1] = (byte)otherValue.Value;
                    processed = true;
                }
                if (!processed)
                {
                    var instanceOptApplied = false;
                    foreach (var optChannel in function.ChannelRanges)
                    {
                        // Options are keyed by channel name, or "Custom" when the name is null.
                        // The stored option must equal the range's Name. The first matching
                        // channel wins and writes its range Start.
                        if (instance.CustomOptions.TryGetValue(optChannel.Name ?? "Custom", out var v) && optChannel.Range.Name == v)
                        {
                            optChannel.PopulateDmxDataRaw(dmxData, startChannel, optChannel.Range.Start);
                            instanceOptApplied = true;
                            processed = true;
                            break;
                        }
                    }

                    // This runs only when no custom option matched; setting processed here stops
                    // the zero write below from overwriting the range.
                    if (!instanceOptApplied && function.OpenFallbackRange != null)
                    {
                        // Use the function's open fallback range; processed keeps the raw fallback write off it.
                        function.OpenFallbackRange.PopulateDmxData(dmxData, startChannel, 1.0);
                        processed = true;
                    }
                }
                // Uses the same 1 to 512 bounds check as the dynamic value write.
                if (!processed)
                {
                    // Write a 0 fallback for the multi-choice function channel.
                    int dmxPos = startChannel + function.Channel;
                    if (dmxPos >= 1 && dmxPos <= 512)
                        dmxData[dmxPos - 1] = 0;
                }
            }
        }
    }
    /// <summary>
    /// Carries one mode rename for a fixture profile as a from/to pair of personality names.
    /// </summary>
    public class FixtureProfileModeRename
    {
        // Mode name as persisted on the fixture instance (Personality.Name), and the new target name.
        public string? From { get; set; }
        public string? To { get; set; }

        public FixtureProfileModeRename() { }
        public FixtureProfileModeRename(string? from, string? to) { From = from; To = to; }
    }

    /// <summary>
    /// Result of a profile import: the resulting profile, if any, and whether a copy was written.
    /// </summary>
    public class FixtureProfileImportResult
    {
        public FixtureProfile? Profile { get; set; }
        /// <summary>True when a modified (eligible) copy of the fixture profile was created or overwritten.</summary>
        public bool Updated { get; set; }
    }
}

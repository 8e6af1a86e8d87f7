using System;
using System.Collections.Generic;
using System.Linq;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// One patched fixture, placed at a cosmos and start channel and possibly repeated as copies.
    /// </summary>
    public class FixtureInstance : IHasCode
    {
        public int FixtureInstanceId { get; set; }
        public int FixtureProfileId { get; set; }

        /// <summary>
        /// Key of the plugin fixture profile this instance was created from, or null when
        /// FixtureProfileId identifies the profile.
        /// </summary>
        public string? PluginProfileCode { get; set; }

        public int? ZoneId { get; set; }

        public string? ZoneName { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public string Description
        {
            get
            {
                // Disabled fixtures get a marker character before their name.
                var enabled = Enabled ? string.Empty : "҂";
                // For example, "Wash (1:10 x 4 in Stage)". The " x" part appears only when there
                // is more than one copy.
                var desc = $"{enabled}{Name} ({CosmosId}:{StartChannel}";
                if (Copies > 1)
                {
                    desc += $" x {Copies}";
                }

                if (string.IsNullOrEmpty(ZoneName))
                {
                    return $"{desc})";
                }

                return $"{desc} in {ZoneName})";
            }
        }

        public int CosmosId { get; set; }

        public int StartChannel { get; set; }

        public string Personality { get; set; }

        public Dictionary<string, string> CustomOptions { get; set; } = new();


        private Dictionary<int, byte> customOptionsCache;

        public int Copies { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// Per-copy secondary intensity trims, indexed by copy (array index == copy index). The main
        /// <see cref="FixtureModifier.Intensity"/> is the fixture-level master; each copy's trim is
        /// applied on top of it. Null when no copy deviates from full (1.0), which is the common case.
        /// </summary>
        public double[]? IntensityTrims { get; set; }

        /// <summary>The trim for a specific copy, or 1.0 (full) when none is configured for it.</summary>
        public double GetCopyTrim(int copyIndex)
        {
            double[]? trims = IntensityTrims;
            // The uint cast rejects negative indexes and indexes past the end in a single
            // comparison.
            return trims is not null && (uint)copyIndex < (uint)trims.Length ? trims[copyIndex] : 1.0;
        }

        /// <summary>True when any copy has a non-full trim configured.</summary>
        public bool HasIntensityTrims
        {
            get
            {
                double[]? trims = IntensityTrims;
                if (trims is null)
                {
                    return false;
                }

                foreach (double trim in trims)
                {
                    // A trim above 1 does not count as a deviation.
                    if (trim < 1)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Normalizes a per-copy trim list into the canonical <see cref="IntensityTrims"/> form for
        /// a fixture with the given copy count: one value per copy clamped to [0, 1] (NaN treated as
        /// 1), rounded to 3 decimal places. Returns null when no trims were supplied or every trim is
        /// full (1.0).
        /// </summary>
        public static double[]? NormalizeIntensityTrims(IReadOnlyList<double>? trims, int copies)
        {
            if (trims is null || trims.Count == 0)
            {
                return null;
            }

            // At least one slot is always produced, even when copies is 0 or negative.
            int n = Math.Max(1, copies);
            var result = new double[n];
            bool anyDeviation = false;
            for (int i = 0; i < n; i++)
            {
                // Copies with no supplied trim are filled with full (1.0). Extra supplied trims
                // are dropped.
                double raw = i < trims.Count ? trims[i] : 1.0;
                if (double.IsNaN(raw))
                {
                    raw = 1.0;
                }

                double clamped = Math.Round(Math.Clamp(raw, 0.0, 1.0), 3);
                result[i] = clamped;
                if (clamped < 1.0)
                {
                    anyDeviation = true;
                }
            }

            // A result of all full trims collapses to null, which is the canonical form meaning
            // "no trims".
            return anyDeviation ? result : null;
        }

        /// <summary>
        /// fixture instances are cached for performance
        /// this method will remove a cached version when called.
        /// </summary>
        public void ExpireCustomOptions()
        {
            this.customOptionsCache = null;
        }

        /// <summary>
        /// This fixture's configured dimmer-curve shape, or null when the instance does not override it.
        /// </summary>
        public DimmerCurve? DimmerCurve { get; set; }

        /// <summary>
        /// The result is built once and reused. Later customData arguments are ignored until
        /// ExpireCustomOptions is called.
        /// </summary>
        public Dictionary<int, byte> GetCustomOptions(List<FixtureChannelRange> customData)
        {
            if (this.customOptionsCache == null)
            {
                var options = new Dictionary<int, byte>();
                foreach (var channelRange in customData)
                {
                    // A range with no name is looked up under the key "Custom".
                    if (this.CustomOptions.TryGetValue(channelRange.Name ?? "Custom", out var optionName))
                    {
                        if (channelRange.Range.Name == optionName)
                        {
                            // The selected option writes the start byte of its range on that
                            // channel. When several ranges on one channel match, the last one
                            // wins.
                            options[channelRange.Channel] = channelRange.Range.Start;
                        }
                    }
                }

                this.customOptionsCache = options;
            }

            return this.customOptionsCache!;
        }

        public List<string> HiddenFunctions { get; set; } = new();
    }
}

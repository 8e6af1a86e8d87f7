using System;
using System.Collections.Generic;
using System.Linq;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Derives the lightweight capability summary a scene carries on the wire
    /// (<c>SceneCapabilities</c>) from a resolved <see cref="FixtureState"/>, so
    /// the controller can give a fixture-less scene a matching affordance to
    /// fixture rows without ever seeing profile metadata.
    /// </summary>
    /// <remarks>
    /// The analyzer needs a personality resolver (the state only carries codes)
    /// and stays byte-free: it derives booleans and swatch colors, never DMX.
    /// </remarks>
    public static class SceneCapabilityAnalyzer
    {
        /// <summary> Dominant colors kept in the wire swatch; the wire caps at three too. </summary>
        public const int MaxSwatchColors = 3;

        /// <summary>Analysis outcome for one scene.</summary>
        /// <param name="IsEmpty"> No assigned fixture resolved to a personality (includes a scene with no assignments). </param>
        /// <param name="Swatch"> Dominant color hexes (<c>#rrggbb</c>), most prominent first, at most <see cref="MaxSwatchColors"/>. </param>
        public sealed record Result(bool HasColor, bool CanDim, bool HasEffect, bool IsEmpty, IReadOnlyList<string> Swatch);

        /// <summary>
        /// Personality codes are gathered from all four maps with case-insensitive matching, so one
        /// fixture spread across maps with differing case is analysed once; codes with no
        /// personality are skipped.
        /// </summary>
        public static Result Analyze(FixtureState resolved, Func<string, Personality?> personalityByCode)
        {
            bool hasColor = false;
            bool canDim = false;
            bool foundPersonality = false;

            Dictionary<string, int> swatchCounts = new Dictionary<string, int>();
            List<string> swatchOrder = new List<string>();

            HashSet<string> codes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (resolved.IntensityModifiers != null)
            {
                codes.UnionWith(resolved.IntensityModifiers.Keys);
            }
            if (resolved.ColorModifiers != null)
            {
                codes.UnionWith(resolved.ColorModifiers.Keys);
            }
            if (resolved.CustomModifiers != null)
            {
                codes.UnionWith(resolved.CustomModifiers.Keys);
            }
            if (resolved.FixtureEffectIds != null)
            {
                codes.UnionWith(resolved.FixtureEffectIds.Keys);
            }

            foreach (string code in codes)
            {
                Personality? personality = personalityByCode(code);
                if (personality == null)
                {
                    continue;
                }
                personality.PopulateFunctions();
                foundPersonality = true;

                // A key mapped to a null colour counts as no colour value.
                bool hasColorValue = resolved.ColorModifiers != null
                    && resolved.ColorModifiers.TryGetValue(code, out ColorModifier? color)
                    && color != null;
                bool hasIntensityValue = resolved.IntensityModifiers != null && resolved.IntensityModifiers.ContainsKey(code);

                // Colour only counts when the personality supports colour as well, so a colour
                // value on a fixture without colour adds nothing to the swatch.
                if (hasColorValue && personality.HasColor)
                {
                    hasColor = true;
                    string? swatchHex = ToSwatchHex(resolved.ColorModifiers![code]);
                    if (swatchHex != null)
                    {
                        // swatchOrder keeps first-seen order, so equal counts keep that order
                        // through the stable OrderByDescending; e.g. counts red 2, blue 1, green 2
                        // give red, green, blue.
                        if (!swatchCounts.ContainsKey(swatchHex))
                        {
                            swatchCounts[swatchHex] = 0;
                            swatchOrder.Add(swatchHex);
                        }
                        swatchCounts[swatchHex]++;
                    }
                }

                // A fixture with an intensity or color value counts as dimmable
                // when its personality can be dimmed.
                if (hasIntensityValue || hasColorValue)
                {
                    if (personality.CanBeDimmed)
                    {
                        canDim = true;
                    }
                }
            }

            // Effects are flagged from the map alone, even when no effect code resolves to a
            // personality.
            bool hasEffectFlag = resolved.FixtureEffectIds != null && resolved.FixtureEffectIds.Count > 0;

            List<string> swatch = swatchOrder
                .OrderByDescending(h => swatchCounts[h])
                .Take(MaxSwatchColors)
                .ToList();

            // IsEmpty is true both when there are no assignments and when none resolves, so a
            // scene can be empty yet still have HasEffect set.
            return new Result(hasColor, canDim, hasEffectFlag, !foundPersonality, swatch);
        }

        /// <summary> Maps a narrow 0-1 color to a <c>#rrggbb</c> swatch hex. </summary>
        /// <returns> The hex, or <c>null</c> when the color is off (no swatch chip). </returns>
        public static string? ToSwatchHex(ColorModifier color)
        {
            int r = ToByte(color.Red);
            int g = ToByte(color.Green);
            int b = ToByte(color.Blue);
            // All-black is treated as off and yields no chip rather than a #000000 swatch.
            if (r == 0 && g == 0 && b == 0)
            {
                return null;
            }
            return $"#{r:x2}{g:x2}{b:x2}";
        }

        private static int ToByte(double value)
        {
            // NaN and infinities map to 0 instead of reaching the clamp; e.g. 0.5 becomes 128 and
            // 1.7 clamps to 255.
            if (!double.IsFinite(value))
            {
                return 0;
            }
            return (int)Math.Round(Math.Clamp(value, 0d, 1d) * 255d);
        }
    }
}

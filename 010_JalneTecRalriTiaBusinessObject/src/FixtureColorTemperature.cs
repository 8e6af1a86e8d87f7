using System;
using System.Collections.Generic;
using System.Linq;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// The warm&lt;-&gt;cool "color temperature" convention for the UI's Color
    /// Temperature adjustment (+/-).
    /// <para>
    /// Fixtures express color temperature two ways:
    /// </para>
    /// <list type="bullet">
    /// <item>An explicit color-temperature function (<see cref="FixtureFunctions.ColorTemperature"/>),
    /// stored as a modifier "other" function.</item>
    /// <item>Separate warm-white (<see cref="FixtureFunctions.WarmWhite"/>) and cool-white
    /// (<see cref="FixtureFunctions.CoolWhite"/>) emitters, stored on the fixture modifier.</item>
    /// </list>
    /// <para>
    /// Both convert to/from a single 0..1 value where 0 is warmest and 1 is coolest, mapped
    /// linearly to 2700K..6500K.
    /// Under the WW/CW method, WarmWhite peaks at warm = 0 and CoolWhite at warm = 1, crossing
    /// at 50% warmToCool.
    /// </para>
    /// </summary>
    public static class FixtureColorTemperature
    {
        /// <summary>The Kelvin color temperature of a fully warm (0) reading.</summary>
        public const double WarmKelvin = 2700;

        /// <summary>The Kelvin color temperature of a fully cool (1) reading.</summary>
        public const double CoolKelvin = 6500;

        /// <summary>
        /// Determines which control convention a set of a fixture's channel functions supports.
        /// </summary>
        public static ColorTemperatureMethod MethodFor(IEnumerable<FixtureFunctions> functions)
        {
            // A personality that has a ColorTemperature channel uses Channel even when it also has
            // warm and cool white.
            var set = functions.ToHashSet();
            if (set.Contains(FixtureFunctions.ColorTemperature))
            {
                return ColorTemperatureMethod.Channel;
            }
            if (set.Contains(FixtureFunctions.WarmWhite) && set.Contains(FixtureFunctions.CoolWhite))
            {
                return ColorTemperatureMethod.WarmCoolWhite;
            }
            return ColorTemperatureMethod.None;
        }

        /// <summary>
        /// Determines the method for a fixture personality.
        /// <para>
        /// Equivalent to <c>MethodFor(personality.GetSingleFunctions())</c>.
        /// </para>
        /// </summary>
        /// <param name="personality">The personality whose channel functions to inspect.</param>
        /// <returns>The supported <see cref="ColorTemperatureMethod"/>, or None for a null personality.</returns>
        public static ColorTemperatureMethod MethodFor(Personality personality)
        {
            if (personality == null)
            {
                return ColorTemperatureMethod.None;
            }

            return MethodFor(personality.GetSingleFunctions().Select(x => x.Function));
        }




        /// <summary>
        /// Converts a warm<->cool 0..1 reading to Kelvin via a linear mixed convention.
        /// </summary>
        public static double ToKelvin(double warmToCool)
        {
            // For example, 0.5 gives 2700 + 3800 × 0.5 = 4600K. Input outside 0..1 is clamped
            // first.
            return WarmKelvin + (CoolKelvin - WarmKelvin) * Math.Clamp(warmToCool, 0, 1);
        }

        /// <summary>
        /// Converts a Kelvin reading to a warm<->cool 0..1 value (inverse of <see cref="ToKelvin"/>).
        /// </summary>
        public static double FromKelvin(double kelvin)
        {
            // For example, 4600K gives 0.5. Values below 2700K return 0 and values above 6500K
            // return 1.
            return Math.Clamp((kelvin - WarmKelvin) / (CoolKelvin - WarmKelvin), 0, 1);
        }




        /// <summary>
        /// Applies a warm<->cool 0..1 value to the right controls for the given method.
        /// </summary>
        /// <param name="modifier">The modifier to write.</param>
        /// <param name="personality">The personality describing the fixture's channel functions.</param>
        /// <param name="warmToCool">Value to write, in the range 0.0 to 1.0.</param>
        /// <returns>True when the fixture supports a color temperature method and the value was written.</returns>
        public static bool Apply(FixtureModifier modifier, Personality personality, double warmToCool)
        {
            var value = Math.Clamp(warmToCool, 0, 1);
            var method = MethodFor(personality);

            switch (method)
            {
                case ColorTemperatureMethod.Channel:
                    // Every ColorTemperature function receives the same value.
                    foreach (var ctFunction in personality.GetSingleFunctions().Where(x => x.Function == FixtureFunctions.ColorTemperature))
                    {
                        modifier.SetOther(ctFunction.Id, value);
                    }
                    return true;

                case ColorTemperatureMethod.WarmCoolWhite:
                    // For example, a value of 0.25 gives warm 1 and cool 0.5, and 0.5 drives both
                    // to full.
                    modifier.WarmWhite = Math.Min(1, 2 * (1 - value));
                    modifier.CoolWhite = Math.Min(1, 2 * value);
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Reads back the current warm<->cool 0..1 value 
        /// from the recorded controls.
        /// </summary>
        public static double? Read(FixtureModifier modifier, Personality personality)
        {
            var method = MethodFor(personality);

            switch (method)
            {
                case ColorTemperatureMethod.Channel:
                    {
                        // First cannot fail here, because MethodFor returned Channel only when
                        // such a function exists.
                        var ctFunction = personality.GetSingleFunctions().First(x => x.Function == FixtureFunctions.ColorTemperature);
                        var value = modifier.GetOther(ctFunction.Id);
                        if (value.HasValue)
                        {
                            return Math.Clamp(value.Value, 0, 1);
                        }
                        break;
                    }
                case ColorTemperatureMethod.WarmCoolWhite:
                    {
                        var warm = modifier.WarmWhite;
                        var cool = modifier.CoolWhite;
                        // When both emitters are off there is no reading, so null is returned.
                        if (warm <= 0 && cool <= 0) break;
                        // This inverts Apply. For example, warm 1 and cool 0.5 give 0.5 / 2 =
                        // 0.25. A cool value equal to the warm value returns 0.5.
                        return cool <= warm ? cool / (2 * warm) : 1 - warm / (2 * cool);
                    }
            }
            return null;
        }
    }
}

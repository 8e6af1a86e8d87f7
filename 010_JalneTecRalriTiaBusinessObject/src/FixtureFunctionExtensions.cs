/*
 * Sorts fixture functions into three modifier categories: intensity, colour emitters, and
 * everything else as custom.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    public static class FixtureFunctionExtensions
    {
        /// <summary>
        /// The modifier category a fixture function belongs to.
        /// </summary>
        public static ModifierCategory GetCategory(this FixtureFunctions function)
        {
            // Any function not listed, including ColorTemperature, falls to Custom.
            return function switch
            {
                FixtureFunctions.Intensity => ModifierCategory.LightIntensity,

                FixtureFunctions.Red or FixtureFunctions.Green or FixtureFunctions.Blue
                    or FixtureFunctions.CoolWhite or FixtureFunctions.WarmWhite or FixtureFunctions.White
                    or FixtureFunctions.Amber or FixtureFunctions.UltraViolet or FixtureFunctions.Lime
                    or FixtureFunctions.Cyan or FixtureFunctions.Magenta or FixtureFunctions.Yellow
                    => ModifierCategory.Color,

                _ => ModifierCategory.Custom,
            };
        }
    }
}

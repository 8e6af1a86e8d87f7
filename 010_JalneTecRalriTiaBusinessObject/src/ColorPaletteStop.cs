/*
 * Holds one palette colour and converts it either to a hex string for display or to a
 * ColorModifier for output. The optional white, amber and UV levels fall back to 0 in the modifier
 * and are left out of the hex string.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// One colour of a palette, each emitter level 0..1; white, amber and UV are optional.
    /// </summary>
    public class ColorPaletteStop
    {
        public double Red { get; set; }
        public double Green { get; set; }
        public double Blue { get; set; }
        public double? White { get; set; }
        public double? Amber { get; set; }
        public double? UltraViolet { get; set; }

        public ColorPaletteStop()
        {
        }

        public ColorPaletteStop(double red, double green, double blue, double? white = null, double? amber = null, double? ultraViolet = null)
        {
            Red = red;
            Green = green;
            Blue = blue;
            White = white;
            Amber = amber;
            UltraViolet = ultraViolet;
        }

        /// <summary>The red, green and blue levels as "#RRGGBB".</summary>
        public string ToHex()
            => $"#{ToByte(Red):X2}{ToByte(Green):X2}{ToByte(Blue):X2}";

        public ColorModifier ToColorModifier() => new()
        {
            Red = Red,
            Green = Green,
            Blue = Blue,
            White = White ?? 0,
            Amber = Amber ?? 0,
            UltraViolet = UltraViolet ?? 0,
        };

        /// <summary>
        /// Clamps before scaling so out-of-range levels cannot wrap in the byte cast: 0.5 gives
        /// 127.5, which rounds to 128, and 1.2 clamps to 255.
        /// </summary>
        private static byte ToByte(double level) => (byte)Math.Round(Math.Clamp(level, 0.0, 1.0) * 255);
    }
}

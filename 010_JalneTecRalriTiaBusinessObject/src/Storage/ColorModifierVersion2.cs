/*
 * Holds the nine color channels of a runtime ColorModifier as a storage model. The copy
 * constructor reads each channel from the source, and GetModifier rebuilds a ColorModifier from
 * the stored values, so a round trip keeps all nine channels.
 */
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject.Storage;

public class ColorModifierVersion2
{
    public double Red { get; set; }
    public double Green { get; set; }
    public double Blue { get; set; }
    public double Amber { get; set; }
    public double White { get; set; }
    public double CoolWhite { get; set; }
    public double WarmWhite { get; set; }
    public double UltraViolet { get; set; }
    public double Lime { get; set; }

    /// <summary>
    /// Default constructor retained for deserializer.
    /// </summary>
    public ColorModifierVersion2()
    {
    }

    /// <summary>
    /// Creates a storage model from a runtime ColorModifier.
    /// </summary>
    public ColorModifierVersion2(ColorModifier source)
    {
        // A null source throws a NullReferenceException here, before any channel is copied.
        this.Red = source.Red;
        this.Green = source.Green;
        this.Blue = source.Blue;
        this.Amber = source.Amber;
        this.White = source.White;
        this.CoolWhite = source.CoolWhite;
        this.WarmWhite = source.WarmWhite;
        this.UltraViolet = source.UltraViolet;
        this.Lime = source.Lime;
    }

    /// <summary>
    /// Builds a new ColorModifier on each call, so changing the result leaves this storage object
    /// as it was.
    /// </summary>
    public ColorModifier GetModifier()
    {
        return new ColorModifier
        {
            Red = Red,
            Green = Green,
            Blue = Blue,
            Amber = Amber,
            White = White,
            CoolWhite = CoolWhite,
            WarmWhite = WarmWhite,
            UltraViolet = UltraViolet,
            Lime = Lime
        };
    }
}

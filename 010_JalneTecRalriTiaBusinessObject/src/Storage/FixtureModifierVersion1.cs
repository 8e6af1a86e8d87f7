/*
 * Rebuilds a FixtureModifier from its stored form. Intensity and each colour emitter value are
 * copied one to one, and functions without a field of their own travel in Others, keyed by
 * function id.
 */
namespace JalneTec.RalriTia.BusinessObject.Storage;

/// <summary>
/// Version 1 storage form of a combined fixture modifier: intensity, the colour emitters and the
/// other functions by id.
/// </summary>
public class FixtureModifierVersion1
{
    public double Intensity { get; set; }
    public double Red { get; set; }
    public double Green { get; set; }
    public double Blue { get; set; }
    public double Amber { get; set; }
    public double White { get; set; }
    public double CoolWhite { get; set; }
    public double WarmWhite { get; set; }
    public double UltraViolet { get; set; }
    public Dictionary<string, double> Others { get; set; }

    public FixtureModifier GetFixtureModifier()
    {
        // Others is copied into a new dictionary, so changes to the returned modifier's Others do
        // not touch this record. A null Others becomes an empty dictionary.
        return new FixtureModifier
        {
            Intensity = Intensity,
            Red = Red,
            Green = Green,
            Blue = Blue,
            Amber = Amber,
            White = White,
            CoolWhite = CoolWhite,
            WarmWhite = WarmWhite,
            UltraViolet = UltraViolet,
            Others = Others != null ? new Dictionary<string, double>(Others) : new Dictionary<string, double>()
        };
    }
}

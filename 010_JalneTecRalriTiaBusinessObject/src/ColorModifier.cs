/*
 * Holds nine emitter levels of a fixture colour and calls the base RaiseValueChanged with a
 * property's name whenever that level really changes. Setters compare before writing, so assigning
 * the same value stays silent. Reset, SetFrom and SetValue all write through the properties and so
 * notify once per changed channel, while the copy constructor writes the fields directly and
 * raises nothing. SetValue also maps subtractive cyan, magenta and yellow onto red, green and
 * blue.
 */
namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// The colour of a fixture, one level (0..1) per emitter.
/// </summary>
public class ColorModifier : BaseModifier
{
    /// <summary>
    /// Backing fields default to 0, so a new modifier is black until levels are set.
    /// </summary>
    private double red;
    private double green;
    private double blue;
    private double amber;
    private double white;
    private double coolWhite;
    private double warmWhite;
    private double ultraViolet;
    private double lime;

    public double Red
    {
        get => red;
        set
        {
            // Exact double comparison: only a different value calls RaiseValueChanged, so repeated
            // writes of one level stay quiet; because NaN never equals itself, writing NaN
            // notifies on every assignment.
            if (red != value)
            {
                red = value;
                RaiseValueChanged(nameof(Red));
            }
        }
    }

    public double Green
    {
        get => green;
        set
        {
            if (green != value)
            {
                green = value;
                RaiseValueChanged(nameof(Green));
            }
        }
    }

    public double Blue
    {
        get => blue;
        set
        {
            if (blue != value)
            {
                blue = value;
                RaiseValueChanged(nameof(Blue));
            }
        }
    }

    public double Amber
    {
        get => amber;
        set
        {
            if (amber != value)
            {
                amber = value;
                RaiseValueChanged(nameof(Amber));
            }
        }
    }

    public double White
    {
        get => white;
        set
        {
            if (white != value)
            {
                white = value;
                RaiseValueChanged(nameof(White));
            }
        }
    }

    public double CoolWhite
    {
        get => coolWhite;
        set
        {
            if (coolWhite != value)
            {
                coolWhite = value;
                RaiseValueChanged(nameof(CoolWhite));
            }
        }
    }

    public double WarmWhite
    {
        get => warmWhite;
        set
        {
            if (warmWhite != value)
            {
                warmWhite = value;
                RaiseValueChanged(nameof(WarmWhite));
            }
        }
    }

    public double UltraViolet
    {
        get => ultraViolet;
        set
        {
            if (ultraViolet != value)
            {
                ultraViolet = value;
                RaiseValueChanged(nameof(UltraViolet));
            }
        }
    }

    public double Lime
    {
        get => lime;
        set
        {
            if (lime != value)
            {
                lime = value;
                RaiseValueChanged(nameof(Lime));
            }
        }
    }

    public ColorModifier()
    {
    }

    /// <summary>
    /// Copies fields rather than properties, so the new instance starts with the source's levels
    /// without raising any change; a null source throws NullReferenceException.
    /// </summary>
    public ColorModifier(ColorModifier source)
    {
        red = source.red;
        green = source.green;
        blue = source.blue;
        amber = source.amber;
        white = source.white;
        coolWhite = source.coolWhite;
        warmWhite = source.warmWhite;
        ultraViolet = source.ultraViolet;
        lime = source.lime;
    }

    /// <summary>
    /// Writes zeros through the setters, so only channels that were non-zero call
    /// RaiseValueChanged; an already black modifier raises nothing.
    /// </summary>
    public override void Reset()
    {
        Red = 0;
        Green = 0;
        Blue = 0;
        Amber = 0;
        White = 0;
        CoolWhite = 0;
        WarmWhite = 0;
        UltraViolet = 0;
        Lime = 0;
    }

    /// <summary>
    /// Takes every level of the input; returns true when any of them changed.
    /// </summary>
    public bool SetFrom(ColorModifier input)
    {
        // The explicit comparisons produce the return value, which the setters cannot report back.
        // Example: if only Green differs, one notification fires and true is returned; a null
        // input throws NullReferenceException.
        bool changed = false;
        if (Red != input.Red) { Red = input.Red; changed = true; }
        if (Green != input.Green) { Green = input.Green; changed = true; }
        if (Blue != input.Blue) { Blue = input.Blue; changed = true; }
        if (Amber != input.Amber) { Amber = input.Amber; changed = true; }
        if (White != input.White) { White = input.White; changed = true; }
        if (CoolWhite != input.CoolWhite) { CoolWhite = input.CoolWhite; changed = true; }
        if (WarmWhite != input.WarmWhite) { WarmWhite = input.WarmWhite; changed = true; }
        if (UltraViolet != input.UltraViolet) { UltraViolet = input.UltraViolet; changed = true; }
        if (Lime != input.Lime) { Lime = input.Lime; changed = true; }
        return changed;
    }

    /// <summary>
    /// Sets the level of a colour function; cyan, magenta and yellow are stored as the complement
    /// of red, green and blue. Other functions are ignored.
    /// </summary>
    public void SetValue(FixtureFunctions function, double value)
    {
        switch (function)
        {
            case FixtureFunctions.Red: Red = value; break;
            case FixtureFunctions.Green: Green = value; break;
            case FixtureFunctions.Blue: Blue = value; break;
            case FixtureFunctions.Amber: Amber = value; break;
            case FixtureFunctions.White: White = value; break;
            case FixtureFunctions.CoolWhite: CoolWhite = value; break;
            case FixtureFunctions.WarmWhite: WarmWhite = value; break;
            case FixtureFunctions.UltraViolet: UltraViolet = value; break;
            case FixtureFunctions.Lime: Lime = value; break;
            // Cyan shares the red field as 1 - value: cyan 0.25 sets Red to 0.75, and a later Red
            // write overwrites it. Nothing is clamped, so cyan 1.2 stores -0.2.
            case FixtureFunctions.Cyan: Red = 1.0 - value; break;
            case FixtureFunctions.Magenta: Green = 1.0 - value; break;
            case FixtureFunctions.Yellow: Blue = 1.0 - value; break;
        }
    }
}

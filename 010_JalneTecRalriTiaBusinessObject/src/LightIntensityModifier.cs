/*
 * Holds one intensity value that raises a change notification only when the value actually
 * differs. SetFrom copies another instance's value and reports whether it changed; GetFaderData
 * yields at most one fade step, whose callback drives the Intensity setter.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.BusinessObject;

public class LightIntensityModifier : BaseModifier
{
    private double intensity;

    public double Intensity 
    { 
        get => intensity; 
        set 
        { 
            if (intensity != value)
            {
                intensity = value;
                RaiseValueChanged(nameof(Intensity));
            }
        }
    }

    public LightIntensityModifier()
    {
    }

    public LightIntensityModifier(LightIntensityModifier source)
    {
        // Copies the field directly, so constructing a copy raises no change notification.
        intensity = source.intensity;
    }

    public override void Reset()
    {
        // Goes through the setter, so nothing is raised when intensity is already 0.
        Intensity = 0;
    }

    public bool SetFrom(LightIntensityModifier input)
    {
        if (intensity != input.intensity)
        {
            intensity = input.intensity;
            RaiseValueChanged(nameof(Intensity));
            return true;
        }

        return false;
    }

    public IList<(double from, double to, System.Action<double>)> GetFaderData(LightIntensityModifier destination)
    {
        List <(double, double, System.Action<double>)> output = new ();

        if (intensity != destination.intensity)
        {
            output.Add((intensity, destination.intensity, (v) => 
                    {
                        Intensity = v;
                    }));
        }

        return output;
    }
}

/*
 * Pairs a fade's start and end values with an Action<double> setter; it holds data only and has no
 * logic.
 */
using System;
namespace JalneTec.WelvaLio.Contract;
public class FaderData(double startValue, double endValue, Action<double> setter)
{
    public double StartValue { get; set; } = startValue;
    public double EndValue { get; set; } = endValue;
    public Action<double> Setter { get; set; } = setter;
}

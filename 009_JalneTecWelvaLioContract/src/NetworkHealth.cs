/*
 * Accumulates output health figures over repeated Update calls. The 95th-percentile inputs are
 * summed and divided by the number of updates to give their mean. The active duration keeps its
 * maximum. The traffic-light counts add up, so each colour's share can be read as a fraction of
 * the total.
 */
using System.Collections.Generic;
using System.Diagnostics;
namespace JalneTec.WelvaLio.Contract;
public class NetworkHealth
{
    /// <summary>
    /// Elapsed time since this instance was built, measured by the stopwatch that starts at field
    /// initialisation.
    /// </summary>
    public double AgeMS => created.Elapsed.TotalMilliseconds;
    public TrafficLights TrafficLight { get; set; }

    private int outputCount = 0;
    private double send95pct = 0;
    private double age95pct = 0;
    /// <summary>
    /// Mean of the reported send percentiles. It returns 0 before the first Update so that it never
    /// divides by zero.
    /// </summary>
    public double SendDuration95pctMS => outputCount > 0 ? send95pct / outputCount : 0;
    public double QueueAge95pctMS => outputCount > 0 ? age95pct / outputCount : 0;

    public double TotalSendTimeMS { get; set; }

    public int TrafficLightRedCount { get; set; }
    public int TrafficLightYellowCount { get; set; }
    public int TrafficLightGreenCount { get; set; }
    public int TrafficLightTotal => TrafficLightRedCount + TrafficLightYellowCount + TrafficLightGreenCount;

    public int UniverseCount { get; set; }
    public double ActiveDurationS { get; set; }

    public void Update(Dictionary<TrafficLights, int> input, double send95pct, double age95pct, double activeDurationS)
    {
        outputCount++;
        this.send95pct += send95pct;
        this.age95pct += age95pct;
        // Keeps the largest active duration reported rather than summing them.
        if (activeDurationS > ActiveDurationS)
            ActiveDurationS = activeDurationS;

        // If a colour is missing from input, count stays 0 and adds nothing.
        input.TryGetValue(TrafficLights.Red, out int count);
        TrafficLightRedCount += count;
        input.TryGetValue(TrafficLights.Yellow, out count);
        TrafficLightYellowCount += count;
        input.TryGetValue(TrafficLights.Green, out count);
        TrafficLightGreenCount += count;
    }


    /// <summary>
    /// Share of all counted lights: with 2 red, 1 yellow and 1 green, TrafficLightRed is 0.5. All
    /// three shares are 0 when nothing has been counted.
    /// </summary>
    public double TrafficLightRed => TrafficLightTotal > 0 ? (double)TrafficLightRedCount / TrafficLightTotal : 0;
    public double TrafficLightYellow => TrafficLightTotal > 0 ? (double)TrafficLightYellowCount / TrafficLightTotal : 0;
    public double TrafficLightGreen => TrafficLightTotal > 0 ? (double)TrafficLightGreenCount / TrafficLightTotal : 0;

    private Stopwatch created = Stopwatch.StartNew();
}

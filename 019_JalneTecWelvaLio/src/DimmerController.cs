/*
 * Keeps five dimmer factors, multiplies them into one level and precomputes a 256-entry byte
 * table. Output drivers then scale each channel value with a lookup. Each setter that changes its
 * factor rebuilds the table, then passes the new level to the subclass through DimmerChanged.
 */
#region

using System.Linq;
using JalneTec.Shared;

#endregion

namespace JalneTec.WelvaLio;

public abstract class DimmerController
{
    // lookup table so we don't have to do float ops in drivers
    protected readonly byte[] dimmerLookupTable = new byte[256];

    internal DimmerController()
    {
        UpdateLookupTable();
    }

    public double MasterDimmer
    {
        get => dimmers[0];
        set
        {
            // An unchanged value skips both the rebuild and the DimmerChanged call.
            if (dimmers[0] != value)
            {
                dimmers[0] = value;
                UpdateLookupTable();
            }
        }
    }

    public double ControllerDimmer
    {
        get => dimmers[1];
        set
        {
            if (dimmers[1] != value)
            {
                dimmers[1] = value;
                UpdateLookupTable();
            }
        }
    }

    public double ControllerDimmer2
    {
        get => dimmers[2];
        set
        {
            if (dimmers[2] != value)
            {
                dimmers[2] = value;
                UpdateLookupTable();
            }
        }
    }


    // for blending in data source fades
    public double ControllerFadeDimmer
    {
        get => dimmers[3];
        set
        {
            if (dimmers[3] != value)
            {
                dimmers[3] = value;
                UpdateLookupTable();
            }
        }
    }

    internal double PlayerFadeDimmer
    {
        get => dimmers[4];
        set
        {
            if (dimmers[4] != value)
            {
                dimmers[4] = value;
                UpdateLookupTable();
            }
        }
    }

    /// <summary>
    /// Compares each factor against exactly 1.0, so a factor of 0.9999 already counts as dimming.
    /// </summary>
    public bool RequiresDimmer => dimmers.Any(x => x != 1.0);

    public ISyncItem SyncItem { get; set; }

    /// <summary>
    /// Multiplies all five factors, then passes the product through LimitToRange(0, 1).
    /// </summary>
    protected double GetDimmerValue()
    {
        double val = 1.0;
        var lim = dimmers.Length;
        for (var i = 0; i < lim; i++)
            val *= dimmers[i];
        return val.LimitToRange(0, 1);
    }

    /// <summary>
    /// The cast truncates: at level 0.5, entry 255 becomes (byte)127.5 = 127. The constructor runs
    /// this once, so the table is filled before any setter is used.
    /// </summary>
    private void UpdateLookupTable()
    {
        var dimmerValue = GetDimmerValue();
        for (var i = 0; i <= 255; ++i)
            dimmerLookupTable[i] = (byte)(i * dimmerValue);
        DimmerChanged(dimmerValue);
    }

    protected abstract void DimmerChanged(double value);

    /// <summary>
    /// Each index matches one property: master, controller, controller 2, controller fade, then
    /// player fade.
    /// </summary>
    private readonly double[] dimmers =
    [
        1.0,
        1.0,
        1.0,
        1.0,
        1.0 // last one applies to fades only
    ];
}

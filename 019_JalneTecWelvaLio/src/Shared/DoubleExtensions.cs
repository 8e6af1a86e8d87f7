namespace JalneTec.Shared;

public static class DoubleExtensions
{
    /// <summary>
    /// The value clamped to min..max.
    /// </summary>
    public static double LimitToRange(this double value, double min, double max) => Math.Clamp(value, min, max);
}

using JalneTec.RalriTia.Common;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Sun times for the configured location, calculated once per day and kept until the location,
/// time zone or date changes. The location and time zone are read through delegates on every
/// call, so a changed setting applies at once.
/// </summary>
public class CachedSunTimeProvider : ISunTimeProvider
{
    private readonly Func<(double Latitude, double Longitude)?> location;
    private readonly Func<TimeZoneInfo> timeZone;
    private readonly object lockObject = new();
    private (DateOnly Date, (double Latitude, double Longitude) Location, string TimeZoneId, SunTimes? Times)? cached;

    public CachedSunTimeProvider(Func<(double Latitude, double Longitude)?> location, Func<TimeZoneInfo> timeZone)
    {
        this.location = location;
        this.timeZone = timeZone;
    }

    public bool IsConfigured => location() != null;

    public SunTimes? GetSunTimes(DateOnly localDate)
    {
        if (location() is not { } coordinates)
            return null;
        var zone = timeZone() ?? TimeZoneInfo.Local;

        lock (lockObject)
        {
            if (cached is { } c && c.Date == localDate && c.Location == coordinates && c.TimeZoneId == zone.Id)
                return c.Times;

            var times = SunTimeCalculator.CalculateLocal(localDate, coordinates.Latitude, coordinates.Longitude, zone);
            cached = (localDate, coordinates, zone.Id, times);
            return times;
        }
    }
}

/*
 * Checks the sunrise and sunset calculator for London at midsummer, once in UTC and once in local
 * time. It also checks a far-northern location where the sun does not set that day, which the
 * calculator reports as null for both times. Each time window allows five minutes either side of
 * the expected value.
 */
using JalneTec.RalriTia.Common;

namespace RalriTia.Tests.Common;

public class SunTimeCalculatorTests
{
    [Fact]
    public void LondonAtMidsummerRisesAndSetsAtTheKnownTimes()
    {
        var (sunrise, sunset) = SunTimeCalculator.CalculateUtc(new DateOnly(2024, 6, 21), 51.5074, -0.1278);

        Assert.InRange(sunrise!.Value, new DateTime(2024, 6, 21, 3, 38, 0, DateTimeKind.Utc), new DateTime(2024, 6, 21, 3, 48, 0, DateTimeKind.Utc));
        Assert.InRange(sunset!.Value, new DateTime(2024, 6, 21, 20, 16, 0, DateTimeKind.Utc), new DateTime(2024, 6, 21, 20, 26, 0, DateTimeKind.Utc));
    }

    [Fact]
    public void PolarDayHasNoSunriseOrSunset()
    {
        // 69.65 degrees north lies inside the Arctic Circle, where the sun stays up all day at the
        // June solstice.
        var (sunrise, sunset) = SunTimeCalculator.CalculateUtc(new DateOnly(2024, 6, 21), 69.65, 18.96);

        Assert.Null(sunrise);
        Assert.Null(sunset);
    }

    [Fact]
    public void LocalTimesFollowTheTimeZone()
    {
        var tz = TimeZoneInfo.FindSystemTimeZoneById("Europe/London");

        var times = SunTimeCalculator.CalculateLocal(new DateOnly(2024, 6, 21), 51.5074, -0.1278, tz);

        // The local times sit one hour after the UTC ones, because summer time puts London at UTC
        // plus one.
        Assert.InRange(times!.Value.Sunrise!.Value, new TimeSpan(4, 38, 0), new TimeSpan(4, 48, 0));
        Assert.InRange(times.Value.Sunset!.Value, new TimeSpan(21, 16, 0), new TimeSpan(21, 26, 0));
    }
}

using System;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// Sunrise / sunset times computed from a calendar day and a location — no HTTP, no provider.
///
/// A pure function of (latitude, longitude, date), so a device that knows where it is can
/// compute its own day curve offline.
///
/// NOAA's simplified equations (Meeus, <i>Astronomical Algorithms</i>). Standard atmospheric
/// refraction is folded into the zenith angle rather than computed per location.
/// </summary>
public static class SunTimeCalculator
{
    // Zenith angle of the sun's centre at sunrise/sunset: 90°50′ — 90° for the horizon,
    // ~34′ for refraction, ~16′ for the solar disk's radius.
    private const double Zenith = 90.833;

    /// <summary>
    /// True sunrise and sunset, UTC, or (null, null) when the sun does not cross the horizon that
    /// day (polar day / polar night beyond ~±66.5°). Longitude is positive East.
    /// </summary>
    public static (DateTime? Sunrise, DateTime? Sunset) CalculateUtc(DateOnly utcDate, double latitude, double longitude)
    {
        double? sunriseMinutes = CalculateEventMinutesUtc(utcDate, latitude, longitude, sunrise: true);
        double? sunsetMinutes = CalculateEventMinutesUtc(utcDate, latitude, longitude, sunrise: false);

        // The minutes may be negative or exceed 1440; AddMinutes then moves into the neighbouring
        // UTC day.
        var midnightUtc = utcDate.ToDateTime(TimeOnly.MinValue, DateTimeKind.Utc);
        DateTime? sunrise = sunriseMinutes == null ? null : midnightUtc.AddMinutes(sunriseMinutes.Value);
        DateTime? sunset = sunsetMinutes == null ? null : midnightUtc.AddMinutes(sunsetMinutes.Value);
        return (sunrise, sunset);
    }

    /// <summary>
    /// Sunrise and sunset expressed as the device's own local wall clock for that day.
    /// Consecutive UTC days map onto local instants that can sit inside the neighbouring local
    /// day, so the neighbouring days are searched too and the first occurrence on the requested
    /// date is kept.
    /// </summary>
    public static SunTimes? CalculateLocal(DateOnly localDate, double latitude, double longitude, TimeZoneInfo timeZone)
    {
        TimeSpan? sunrise = null, sunset = null;

        // Checks the day before, the day itself and the day after, earliest first, because a
        // time-zone offset can move an event across midnight.
        for (int offsetDays = -1; offsetDays <= 1; offsetDays++)
        {
            var event_ = CalculateUtc(localDate.AddDays(offsetDays), latitude, longitude);

            if (sunrise == null && event_.Sunrise is { } sunriseUtc)
            {
                var local = TimeZoneInfo.ConvertTimeFromUtc(sunriseUtc, timeZone);
                if (DateOnly.FromDateTime(local) == localDate)
                    sunrise = local.TimeOfDay;
            }

            if (sunset == null && event_.Sunset is { } sunsetUtc)
            {
                var local = TimeZoneInfo.ConvertTimeFromUtc(sunsetUtc, timeZone);
                if (DateOnly.FromDateTime(local) == localDate)
                    sunset = local.TimeOfDay;
            }
        }

        // Returns null only when neither event falls on the local date; a single missing event
        // leaves just that field null.
        return sunrise == null && sunset == null ? null : new SunTimes(sunrise, sunset);
    }

    /// <summary>
    /// Sunrise or sunset as minutes past UTC midnight. Two passes: the first pass equation of time
    /// is evaluated at the geometric-noon guess, and refining with the second brings the
    /// result closer.
    /// </summary>
    private static double? CalculateEventMinutesUtc(DateOnly date, double latitude, double longitude, bool sunrise)
    {
        double t = JulianDay(date);

        // Geometric noon at this longitude, in UTC minutes: longitude is converted at 4 minutes per
        // degree (360° / 1440 min), and east longitude puts noon before 12:00 UTC.
        double minutes = 720.0 - 4.0 * longitude;

        for (int pass = 0; pass < 2; pass++)
        {
            // Julian centuries since J2000.0 (JD 2451545.0), evaluated at the current time
            // estimate.
            double centuries = (t + minutes / 1440.0 - 2451545.0) / 36525.0;
            double declination = SunDeclination(centuries);
            double equationOfTime = EquationOfTime(centuries);

            // This is the cosine of the hour angle, not the angle itself; Acos is applied below.
            double hourAngle = Math.Cos(Deg2Rad(Zenith)) / (Math.Cos(Deg2Rad(latitude)) * Math.Cos(Deg2Rad(declination)))
                               - Math.Tan(Deg2Rad(latitude)) * Math.Tan(Deg2Rad(declination));

            // |hourAngle| > 1 is arccos outside its domain: the sun never descends to the zenith
            // angle (polar day) or never rises high enough (polar night) on this date.
            if (hourAngle > 1.0 || hourAngle < -1.0)
                return null;

            double arc = Rad2Deg(Math.Acos(hourAngle));
            double noon = 720.0 - 4.0 * longitude - equationOfTime;
            // Four minutes per degree of hour angle, before noon for sunrise and after noon for
            // sunset.
            minutes = sunrise ? noon - 4.0 * arc : noon + 4.0 * arc;
        }

        return minutes;
    }

    // Conversion from a calendar date to Julian day, for dates in the Gregorian calendar. The
    // Julian day starts at noon, so the half-day offset is built into the constant.
    private static double JulianDay(DateOnly date)
    {
        int year = date.Year;
        int month = date.Month;

        // January and February count as months 13 and 14 of the previous year, so the leap day
        // falls at the end of the counted year.
        if (month <= 2)
        {
            year -= 1;
            month += 12;
        }

        // The Gregorian correction falls out of this for every date after the calendar changeover.
        double a = Math.Floor(year / 100.0);
        double b = 2 - a + Math.Floor(a / 4.0);

        // Example: 2000-01-01 gives 2451544.5, midnight half a day before J2000.0.
        return Math.Floor(365.25 * (year + 4716))
               + Math.Floor(30.6001 * (month + 1))
               + date.Day + b - 1524.5;
    }

    // Apparent declination of the sun, in degrees.
    private static double SunDeclination(double t)
    {
        double longitude = GeometricMeanLongitudeSun(t);
        double anomaly = GeometricMeanAnomalySun(t);

        double equationOfCenter = Math.Sin(Deg2Rad(anomaly)) * (1.914602 - t * (0.004817 + 0.000014 * t))
                                  + Math.Sin(Deg2Rad(2.0 * anomaly)) * (0.019993 - 0.000101 * t)
                                  + Math.Sin(Deg2Rad(3.0 * anomaly)) * 0.000289;

        double trueLongitude = longitude + equationOfCenter;
        double omega = 125.04 - 1934.136 * t; // nutation term
        double apparentLongitude = trueLongitude - 0.00569 - 0.00478 * Math.Sin(Deg2Rad(omega));

        return Rad2Deg(Math.Asin(Math.Sin(Deg2Rad(ObliquityCorrection(t))) * Math.Sin(Deg2Rad(apparentLongitude))));
    }

    // Equation of time, in minutes.
    private static double EquationOfTime(double t)
    {
        double longitude = GeometricMeanLongitudeSun(t);
        double anomaly = GeometricMeanAnomalySun(t);
        double eccentricity = 0.016708634 - t * (0.000042037 + 0.0000001267 * t);

        double y = Math.Tan(Deg2Rad(ObliquityCorrection(t)) / 2.0);
        y *= y;

        double equationOfTimeRadians = y * Math.Sin(2.0 * Deg2Rad(longitude))
                                       - 2.0 * eccentricity * Math.Sin(Deg2Rad(anomaly))
                                       + 4.0 * eccentricity * y * Math.Sin(Deg2Rad(anomaly)) * Math.Cos(2.0 * Deg2Rad(longitude))
                                       - 0.5 * y * y * Math.Sin(4.0 * Deg2Rad(longitude))
                                       - 1.25 * eccentricity * eccentricity * Math.Sin(2.0 * Deg2Rad(anomaly));

        return 4.0 * Rad2Deg(equationOfTimeRadians);
    }

    private static double GeometricMeanLongitudeSun(double t)
    {
        // C# % keeps the sign of the dividend, so a negative result is shifted back into 0..360.
        double value = (280.46646 + t * (36000.76983 + 0.0003032 * t)) % 360.0;
        return value < 0.0 ? value + 360.0 : value;
    }

    private static double GeometricMeanAnomalySun(double t)
    {
        // Not reduced modulo 360; only its sines are used, which do not change.
        return 357.52911 + t * (35999.05029 - 0.0001537 * t);
    }

    // Mean obliquity of the ecliptic plus a nutation correction.
    private static double ObliquityCorrection(double t)
    {
        // 23°26′21.448″ minus a slowly changing polynomial in centuries, converted to degrees.
        double meanObliquity = 23.0 + (26.0 + (21.448 - t * (46.815 + t * (0.00059 - t * 0.001813))) / 60.0) / 60.0;
        double omega = 125.04 - 1934.136 * t;
        return meanObliquity + 0.00256 * Math.Cos(Deg2Rad(omega));
    }

    private static double Deg2Rad(double degrees) => degrees * Math.PI / 180.0;
    private static double Rad2Deg(double radians) => radians * 180.0 / Math.PI;
}

/// <summary>
/// Sunrise and sunset for one calendar day, as the device's own local wall clock. A null field is a
/// day with no such event (polar day or night).
/// </summary>
public readonly record struct SunTimes(TimeSpan? Sunrise, TimeSpan? Sunset);

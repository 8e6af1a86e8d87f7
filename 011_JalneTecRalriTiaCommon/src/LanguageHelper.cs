using System.Globalization;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// Durations and times as they are shown to the user.
/// </summary>
public static class LanguageHelper
{
    /// <summary>
    /// Milliseconds as "m:ss", or "h:mm:ss" from an hour on; tenths are added below ten seconds,
    /// e.g. 83000 gives "1:23" and 4500 gives "0:04.5". Negative values count as zero.
    /// </summary>
    public static string GetDuration(double milliseconds)
    {
        var time = TimeSpan.FromMilliseconds(Math.Max(0, double.IsFinite(milliseconds) ? milliseconds : 0));
        if (time.TotalHours >= 1)
            return $"{(int)time.TotalHours}:{time.Minutes:00}:{time.Seconds:00}";
        if (time.TotalSeconds < 10)
            return $"0:{time.Seconds:00}.{time.Milliseconds / 100}";
        return $"{time.Minutes}:{time.Seconds:00}";
    }

    /// <summary>Null when there is no duration.</summary>
    public static string GetDuration(int? milliseconds) => milliseconds.HasValue ? GetDuration((double)milliseconds.Value) : null;

    /// <summary>
    /// A time relative to now: the time alone today, "Tomorrow" and the time, the weekday and the
    /// time within a week, else the date and time.
    /// </summary>
    public static string GetDateTime(DateTime now, DateTime dateTime)
    {
        var culture = CultureInfo.DefaultThreadCurrentUICulture ?? CultureInfo.CurrentCulture;
        string time = dateTime.ToString("t", culture);
        int days = (dateTime.Date - now.Date).Days;
        return days switch
        {
            0 => time,
            1 => "Tomorrow " + time,
            -1 => "Yesterday " + time,
            > 1 and < 7 => dateTime.ToString("dddd", culture) + " " + time,
            _ => dateTime.ToString("d", culture) + " " + time,
        };
    }
}

/*
 * Pairs a time-zone ID with a display label and formats the current wall-clock time in that zone
 * using the default UI culture's short time pattern.
 */
using System;
using System.Globalization;
using TimeZoneConverter;

namespace JalneTec.RalriTia.Common;

public class TimeZoneOption
{
    public string Id { get; set; }
    public string DisplayName { get; set; }
    
    public TimeZoneOption(string id, string displayName)
    {
        Id = id;
        DisplayName = displayName;
    }
    
    public string GetCurrentTime(DateTime utcNow)
    {
        var uiCulture = CultureInfo.DefaultThreadCurrentUICulture;

        // TimeZoneConverter resolves IANA or Windows IDs; an unknown ID leaves zone null and the
        // time is shown as UTC.
        TimeZoneConverter.TZConvert.TryGetTimeZoneInfo(Id, out var zone);

        if (zone == null)
            return utcNow.ToString("t", uiCulture);

        var localTime = TimeZoneInfo.ConvertTimeFromUtc(utcNow, zone);

        return localTime.ToString("t", uiCulture);
    }
}

using System;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// Provides sun times for a location, so plugins can drive schedules off the
/// actual sunrise and sunset rather than fixed clock times.
/// </summary>
public interface ISunTimeProvider
{
    /// <summary>
    /// True when a configured location is available, so sun times are calculated for the
    /// actual location.
    /// </summary>
    bool IsConfigured { get; }

    /// <summary>
    /// The sun times for the given local date, or <see langword="null"/> when none can be
    /// determined.
    /// </summary>
    SunTimes? GetSunTimes(DateOnly localDate);
}

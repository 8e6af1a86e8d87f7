/*
 * Holds the creation and modification bookkeeping of a stored record and renders it as text in a
 * chosen time zone and culture. The instance method hands its own fields to the static formatter,
 * but only for records marked as saved.
 */
using JalneTec.WelvaLio.Contract;
using System;

namespace JalneTec.RalriTia.BusinessObject
{
    public class DataEntity
    {
        public DateTimeOffset Created { get; set; }

        public DateTimeOffset? LastModified { get; set; }

        public int? CreatedUserId { get; set; }

        /// <summary>
        /// Measured from Created in UTC, so a Created later than now yields a negative span.
        /// </summary>
        public TimeSpan Age => DateTimeOffset.UtcNow - Created.UtcDateTime;

        // Created/last modified as text in the given time zone and culture.
        public static string CreatedLastModifiedText(DateTimeOffset created, DateTimeOffset? lastModified, TimeZoneInfo timeZoneInfo, System.Globalization.CultureInfo cultureInfo = null)
        {
            // ConvertTimeFromUtc returns wall-clock time in timeZoneInfo, so this holds local
            // time, not UTC.
            DateTime createdUtc = TimeZoneInfo.ConvertTimeFromUtc(created.UtcDateTime, timeZoneInfo);
            DateTime? lastModifiedUtc = !lastModified.HasValue ? (DateTime?)null : TimeZoneInfo.ConvertTimeFromUtc(lastModified.Value.UtcDateTime, timeZoneInfo);

            // The given culture, falling back to the default UI culture when none is set.
            cultureInfo ??= System.Globalization.CultureInfo.DefaultThreadCurrentUICulture;

            return lastModifiedUtc == null
                ? "Created: " + createdUtc.ToString(cultureInfo)
                : "Created: " + createdUtc.ToString(cultureInfo) + ", last modified: " + lastModifiedUtc.Value.ToString(cultureInfo);
        }

        public string GetCreatedLastModifiedText(TimeZoneInfo timeZoneInfo, System.Globalization.CultureInfo cultureInfo = null)
        {
            // An unsaved record gives null instead of text.
            return !IsSaved ? null : CreatedLastModifiedText(Created, LastModified, timeZoneInfo, cultureInfo);
        }

        /// <summary>
        /// Defaults to true, so a new instance renders text unless it is flagged otherwise.
        /// </summary>
        public bool IsSaved { get; set; } = true;
    }
}

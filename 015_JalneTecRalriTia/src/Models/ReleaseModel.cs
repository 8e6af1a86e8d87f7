/*
 * Display copy of a business Release. It adds a visibility derived from the current flag and a
 * culture-formatted short release date.
 */
using JalneTec.RalriTia.BusinessObject;
using Microsoft.UI.Xaml;
using System;
using System.Globalization;

namespace JalneTec.RalriTia.Models
{
    public class ReleaseModel
    {
        public long Id { get; set; }
        public string? Commit { get; set; }
        public DateTime? ReleaseDate { get; set; }
        public string? KnownIssues { get; set; }
        public string? ReleaseNotes { get; set; }
        public string? Channel { get; set; }
        public string? Version { get; set; }
        public bool IsCurrent { get; set; }

        public Visibility IsCurrentVisibility => IsCurrent ? Visibility.Visible : Visibility.Collapsed;
        /// <summary>
        /// "d" is the short date pattern. A null date gives null, and a null default UI culture
        /// leaves formatting to the current culture.
        /// </summary>
        public string? ReleaseDateString => ReleaseDate?.ToString("d", CultureInfo.DefaultThreadCurrentUICulture);

        public ReleaseModel() { }
        /// <summary>
        /// Copies each field of the Release one-to-one.
        /// </summary>
        public ReleaseModel(Release input)
        {
            Id = input.Id;
            Channel = input.Channel;
            Commit = input.Commit;
            ReleaseDate = input.ReleaseDate;
            KnownIssues = input.KnownIssues;
            ReleaseNotes = input.ReleaseNotes;
            Version = input.Version;
            IsCurrent = input.IsCurrent;
        }
    }
}

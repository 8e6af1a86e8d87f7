namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Keeps the tracks of a timeline and the track references of its events in step.
    /// </summary>
    public static class TimelineTracks
    {
        /// <summary>Cue and sound events sit on tracks; the other events belong to the timeline as a whole.</summary>
        public static bool IsTrackable(TimelineEventTypes type) => type is TimelineEventTypes.Cue or TimelineEventTypes.Sound;

        /// <summary>
        /// Gives every trackable event a track: one of its type for its lane, created when missing.
        /// New tracks get negative ids until they are stored.
        /// </summary>
        public static void Ensure(Timeline timeline)
        {
            timeline.Tracks ??= new();
            foreach (var evt in timeline.Events ?? new())
            {
                if (!IsTrackable(evt.Type) || timeline.Tracks.Any(x => x.TimelineTrackId == evt.TimelineTrackId))
                    continue;

                var lanes = timeline.Tracks.Where(x => x.Type == evt.Type).OrderBy(x => x.SortOrder).ToList();
                var track = evt.TrackId >= 0 && evt.TrackId < lanes.Count ? lanes[evt.TrackId] : null;
                if (track == null)
                {
                    track = new TimelineTrack
                    {
                        TimelineTrackId = Math.Min(0, timeline.Tracks.Select(x => x.TimelineTrackId).DefaultIfEmpty(0).Min()) - 1,
                        Name = $"{evt.Type} {lanes.Count + 1}",
                        Type = evt.Type,
                        SortOrder = timeline.Tracks.Select(x => x.SortOrder + 1).DefaultIfEmpty(0).Max(),
                    };
                    timeline.Tracks.Add(track);
                }
                evt.TimelineTrackId = track.TimelineTrackId;
            }
            SyncLegacyTrackIds(timeline);
        }

        /// <summary>Sets each event's lane number from the position of its track among the tracks of its type.</summary>
        public static void SyncLegacyTrackIds(Timeline timeline)
        {
            foreach (var evt in timeline.Events ?? new())
            {
                if (evt.TimelineTrackId is not { } trackId)
                    continue;
                var lanes = (timeline.Tracks ?? new()).Where(x => x.Type == evt.Type).OrderBy(x => x.SortOrder).ToList();
                int index = lanes.FindIndex(x => x.TimelineTrackId == trackId);
                if (index >= 0)
                    evt.TrackId = index;
            }
        }
    }
}

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A named lane of a timeline that holds events of one type.
    /// </summary>
    public class TimelineTrack
    {
        public int TimelineTrackId { get; set; }

        public string Name { get; set; }

        public TimelineEventTypes Type { get; set; }

        public int SortOrder { get; set; }
    }
}

namespace JalneTec.RalriTia.WebModel
{
    /// <summary>
    /// One track of a timeline; Type is the event type the track holds, in upper case.
    /// </summary>
    public class TimelineTrackModel
    {
        public int TimelineTrackId { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public int SortOrder { get; set; }
    }
}

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>Whether a music trigger fires when its condition is entered (the default) or left.</summary>
    public enum MusicTriggerEdges
    {
        Entered,
        Left
    }
}

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>How the beams of a multi-beam fixture are laid out.</summary>
    public enum BeamLayout
    {
        Circle,
        Rings,
        Rows
    }
}

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Stored by number in visualizer data, so existing values must stay fixed.
    /// </summary>
    public enum VisualizerObjectTypes
    {
        Unknown = 0,
        TrussStraight = 1,
        TrussArc = 2,
        TrussTower = 3,
        Rect = 4,
        Label = 5,
        Silhouette = 6,
    }

    /// <summary>
    /// Stable kind ids for overlay visualizations (they're saved in the placement JSON,
    /// so to_json keeps stable ints instead of enum names).
    /// </summary>
    public enum VisualizerOverlayKinds
    {
        /// <summary>
        /// Unknown is zero so a missing or unrecognised kind in saved JSON deserializes to it.
        /// </summary>
        Unknown = 0,
        /// <summary>Real, aimable beam cone derived from the torch model (build 3).</summary>
        Cone = 1,
        /// <summary>Additive radial wash light overlay (build 4).</summary>
        Wash = 2,
        /// <summary>LED "meatball" glow per pixel (build 5).</summary>
        Glow = 3,
        /// <summary>Video-wall style pixel strip overlay (build 5).</summary>
        Strip = 4,
        /// <summary>Only the fixture's icon at its point, with no light drawn.</summary>
        Icon = 5,
    }
}

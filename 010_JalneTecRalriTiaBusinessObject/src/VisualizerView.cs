/*
 * Three stored records describe a drawn plan of the rig. A view holds its look: background colour,
 * a photo with a darkening amount, the canvas aspect and an optional board rectangle. It owns
 * lists of fixture placements and drawn objects, and each placement and object links back to it
 * through VisualizerViewId.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A plan of the rig: a background, fixture placements and drawn objects.
    /// </summary>
    public class VisualizerView : DataEntity
    {
        public int VisualizerViewId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public int SortOrder { get; set; }
        public string BackgroundColor { get; set; }
        public string PhotoFileName { get; set; }
        public double PhotoDarken { get; set; }
        public double CanvasAspect { get; set; }
        public double? BoardX { get; set; }
        public double? BoardY { get; set; }
        public double? BoardWidth { get; set; }
        public double? BoardHeight { get; set; }
        /// <summary>
        /// Both lists start empty rather than null, so a new view can be filled or walked straight
        /// away.
        /// </summary>
        public List<VisualizerPlacement> Placements { get; set; } = new();
        public List<VisualizerObject> Objects { get; set; } = new();
    }

    /// <summary>
    /// Where a fixture (or one copy of it) sits on a view.
    /// </summary>
    public class VisualizerPlacement : DataEntity
    {
        public int VisualizerPlacementId { get; set; }
        public int VisualizerViewId { get; set; }
        public int FixtureInstanceId { get; set; }
        public string FixtureCode { get; set; }
        /// <summary>
        /// Null places the fixture itself; a value places one copy of it, so one fixture instance
        /// can appear more than once on a view.
        /// </summary>
        public int? CopyIndex { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double? X2 { get; set; }
        public double? Y2 { get; set; }
        public double Rotation { get; set; }
        /// <summary>
        /// A default of 1 draws the fixture icon at its normal size when no scale was set.
        /// </summary>
        public double IconScale { get; set; } = 1;
        public VisualizerOverlayKinds OverlayKind { get; set; }
        public double? ConeLength { get; set; }
        public double? ConeSpread { get; set; }
    }

    /// <summary>
    /// A shape or label drawn on a view.
    /// </summary>
    public class VisualizerObject : DataEntity
    {
        public int VisualizerObjectId { get; set; }
        public int VisualizerViewId { get; set; }
        public VisualizerObjectTypes Type { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        /// <summary>
        /// The size fields are nullable and stay null where the object's type does not use them.
        /// </summary>
        public double? Width { get; set; }
        public double? Height { get; set; }
        public double? Length { get; set; }
        public double? Radius { get; set; }
        public double? Sweep { get; set; }
        public double Rotation { get; set; }
        public string Color { get; set; }
        public string Label { get; set; }
        public bool Locked { get; set; }
        public int ZOrder { get; set; }
    }
}

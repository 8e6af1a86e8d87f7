namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A named, ordered list of colours that effects and presets pick from.
    /// </summary>
    public class ColorPalette : DataEntity
    {
        public int ColorPaletteId { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public List<ColorPaletteStop> Stops { get; set; } = new();

        /// <summary>The stop at the index, wrapping around the palette; null for an empty palette.</summary>
        public ColorPaletteStop GetStop(int index)
            => Stops == null || Stops.Count == 0 ? null : Stops[((index % Stops.Count) + Stops.Count) % Stops.Count];

        public List<string> GetHexColors() => (Stops ?? new()).Select(x => x.ToHex()).ToList();
    }
}

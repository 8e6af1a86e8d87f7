namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A named set of palettes, listed by code.
    /// </summary>
    public class ColorPaletteGroup : DataEntity
    {
        public int ColorPaletteGroupId { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public List<string> PaletteCodes { get; set; } = new();
    }
}

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A stored look: a list of entries, each setting intensity, colour, custom values or an
    /// effect at one scope.
    /// </summary>
    public class Preset : DataEntity
    {
        public int PresetId { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public List<PresetEntry> Entries { get; set; } = new();

        public double Dimmer { get; set; } = 1.0;

        public bool Favorite { get; set; }

        public bool OnlyAdmin { get; set; }

        public bool IsAmbient { get; set; }

        public bool AvailableAsScene { get; set; }

        public string SceneColor { get; set; }

        public int SceneSortOrder { get; set; }

        public bool ReleaseAtEnd { get; set; }
    }
}

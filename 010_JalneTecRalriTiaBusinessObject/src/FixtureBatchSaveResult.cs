namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Result of saving a <see cref="FixtureControlData"/> batch, split into fixtures and zones.
    /// Each list contains the saved <see cref="SaveData"/> entries.
    /// </summary>
    public class FixtureBatchSaveResult
    {
        /// <summary>
        /// Both lists start out empty, not null, so callers can add to them directly.
        /// </summary>
        public System.Collections.Generic.List<SaveData> Fixtures { get; set; } = [];

        public System.Collections.Generic.List<SaveData> Zones { get; set; } = [];
    }
}

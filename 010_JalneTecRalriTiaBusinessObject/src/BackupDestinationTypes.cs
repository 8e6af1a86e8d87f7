namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>Where a backup is written.</summary>
    public enum BackupDestinationTypes
    {
        Device,
        File,
        Cloud
    }
}

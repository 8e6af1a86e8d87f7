namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Members are implicit integers, so new folders go at the end; Unknown is the default value
    /// when a path matches no folder.
    /// </summary>
    public enum UserFolders
    {
        /// <summary>
        /// Unknown/unmatched folder
        /// </summary>
        Unknown,
        /// <summary>
        /// Image folder
        /// </summary>
        Images,
        /// <summary>
        /// Transfer folder for showfiles etc.
        /// </summary>
        Transfer,
        /// <summary>
        /// Temporary storage for local backup downloading
        /// </summary>
        LocalBackup,
        /// <summary>
        /// Cloud backup on this device
        /// </summary>
        CloudBackup,
        /// <summary>
        /// Cloud-backup target on a removable USB disk (file-based transfer provider).
        /// </summary>
        CustomCloudBackup
    }
}

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// The saved identity config captured before a factory reset.
    /// </summary>
    public class FactoryResetPendingState
    {
        /// <summary>
        /// Null when the host name was not overridden before the reset.
        /// </summary>
        public string? OverrideHostName { get; set; }

        public string? CustomNtpServer { get; set; }

        public bool InternetPassthroughEnabled { get; set; }
    }
}

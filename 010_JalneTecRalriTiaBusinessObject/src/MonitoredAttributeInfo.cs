namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// An attribute to monitor on a device; Selector and ExpectedJson depend on Kind.
    /// </summary>
    public class MonitoredAttributeInfo : DataEntity
    {
        public int MonitoredAttributeId { get; set; } = 0;
        /// <summary>
        /// Matches the DeviceKey of the monitored device this attribute belongs to.
        /// </summary>
        public string DeviceKey { get; set; }
        public MonitoredAttributeKinds Kind { get; set; }
        public string Selector { get; set; }
        /// <summary>The expected value as JSON.</summary>
        public string? ExpectedJson { get; set; }
        /// <summary>
        /// New attributes start enabled.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Status, LastCheckUtc and LastDetail hold the latest check result; LastCheckUtc is null
        /// by default.
        /// </summary>
        public MonitoredAttributeStatuses Status { get; set; }
        public DateTimeOffset? LastCheckUtc { get; set; }
        public string? LastDetail { get; set; }
    }
}

/*
 * Binds one device record from the Balena API for Newtonsoft.Json. Linked resources come in two
 * forms: BalenaId for a reference object that carries only an id, and an IList of full records for
 * relations such as the owning application and the running release. Fields whose shape is not
 * fixed here are typed object, so any JSON token binds to them.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    public class BalenaDevice
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// Bound as a list of full application records, not as a BalenaId, so this key is read as a
        /// JSON array of objects.
        /// </summary>
        [JsonProperty("belongs_to__application")]
        public IList<BalenaApplication> BelongsToApplication { get; set; }

        [JsonProperty("belongs_to__user")]
        public object BelongsToUser { get; set; }

        [JsonProperty("actor")]
        public long Actor { get; set; }

        /// <summary>
        /// Only the reference's __id is read into BalenaId.Id; other keys on the object are ignored
        /// under Newtonsoft.Json's default missing-member handling.
        /// </summary>
        [JsonProperty("should_be_running__release")]
        public BalenaId ShouldBeRunningRelease { get; set; }

        [JsonProperty("device_name")]
        public string DeviceName { get; set; }

        [JsonProperty("is_of__device_type")]
        public BalenaId IsOfDeviceType { get; set; }

        [JsonProperty("uuid")]
        public string Uuid { get; set; }

        /// <summary>
        /// The target release above is an id reference, while this is a list of full BalenaRelease
        /// records, so matching them compares ShouldBeRunningRelease.Id with an entry's Id.
        /// </summary>
        [JsonProperty("is_running__release")]
        public IList<BalenaRelease> IsRunningRelease { get; set; }

        [JsonProperty("note")]
        public object Note { get; set; }

        [JsonProperty("local_id")]
        public object LocalId { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("is_online")]
        public bool IsOnline { get; set; }

        /// <summary>
        /// Non-nullable DateTimeOffset: a JSON null here fails to bind, and a missing key leaves
        /// default(DateTimeOffset); the same holds for the other DateTimeOffset fields in this
        /// class.
        /// </summary>
        [JsonProperty("last_connectivity_event")]
        public DateTimeOffset LastConnectivityEvent { get; set; }

        [JsonProperty("is_connected_to_vpn")]
        public bool IsConnectedToVpn { get; set; }

        [JsonProperty("last_vpn_event")]
        public DateTimeOffset LastVpnEvent { get; set; }

        [JsonProperty("ip_address")]
        public string IpAddress { get; set; }

        [JsonProperty("mac_address")]
        public string MacAddress { get; set; }

        [JsonProperty("public_address")]
        public string PublicAddress { get; set; }

        [JsonProperty("os_version")]
        public string OsVersion { get; set; }

        [JsonProperty("os_variant")]
        public string OsVariant { get; set; }

        [JsonProperty("supervisor_version")]
        public string SupervisorVersion { get; set; }

        [JsonProperty("should_be_managed_by__supervisor_release")]
        public BalenaId ShouldBeManagedBySupervisorRelease { get; set; }

        [JsonProperty("should_be_operated_by__release")]
        public BalenaId ShouldBeOperatedByRelease { get; set; }

        [JsonProperty("is_managed_by__service_instance")]
        public BalenaId IsManagedByServiceInstance { get; set; }

        [JsonProperty("provisioning_progress")]
        public object ProvisioningProgress { get; set; }

        [JsonProperty("provisioning_state")]
        public string ProvisioningState { get; set; }

        [JsonProperty("download_progress")]
        public object DownloadProgress { get; set; }

        [JsonProperty("is_web_accessible")]
        public bool IsWebAccessible { get; set; }

        /// <summary>
        /// Coordinates bind as strings, not numbers, so any conversion to a numeric type is left to
        /// the caller.
        /// </summary>
        [JsonProperty("longitude")]
        public string Longitude { get; set; }

        [JsonProperty("latitude")]
        public string Latitude { get; set; }

        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("custom_longitude")]
        public string CustomLongitude { get; set; }

        [JsonProperty("custom_latitude")]
        public string CustomLatitude { get; set; }

        [JsonProperty("is_locked_until__date")]
        public object IsLockedUntilDate { get; set; }

        [JsonProperty("is_accessible_by_support_until__date")]
        public object IsAccessibleBySupportUntilDate { get; set; }

        [JsonProperty("created_at")]
        public DateTimeOffset CreatedAt { get; set; }

        [JsonProperty("modified_at")]
        public DateTimeOffset ModifiedAt { get; set; }

        [JsonProperty("is_active")]
        public bool IsActive { get; set; }

        [JsonProperty("api_heartbeat_state")]
        public string ApiHeartbeatState { get; set; }

        /// <summary>
        /// Memory and storage figures use long, so values above the 32-bit range bind without
        /// overflow.
        /// </summary>
        [JsonProperty("memory_usage")]
        public long MemoryUsage { get; set; }

        [JsonProperty("memory_total")]
        public long MemoryTotal { get; set; }

        [JsonProperty("storage_block_device")]
        public string StorageBlockDevice { get; set; }

        [JsonProperty("storage_usage")]
        public long StorageUsage { get; set; }

        [JsonProperty("storage_total")]
        public long StorageTotal { get; set; }

        [JsonProperty("cpu_temp")]
        public long CpuTemp { get; set; }

        [JsonProperty("cpu_usage")]
        public long CpuUsage { get; set; }

        [JsonProperty("cpu_id")]
        public string CpuId { get; set; }

        [JsonProperty("is_undervolted")]
        public bool IsUndervolted { get; set; }

        [JsonProperty("logs_channel")]
        public object LogsChannel { get; set; }

        /// <summary>
        /// Typed object like the other loosely shaped fields, so null or a string both bind.
        /// </summary>
        [JsonProperty("vpn_address")]
        public object VpnAddress { get; set; }
    }
}

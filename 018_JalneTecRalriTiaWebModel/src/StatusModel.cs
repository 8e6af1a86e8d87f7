/*
 * Host and app status snapshot for the web client: identity, CPU, memory, storage, temperatures,
 * player state, activity flags, uptime, show, recorder and schedules. Nickname, temperatures,
 * network speed and player duration and position are omitted from JSON when null, while HostName,
 * AppVersion, ShowName, Recorder and Schedules are written as null.
 */
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel
{
    public class StatusModel
    {
        public string? HostName { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? DeviceNickname { get; set; }

        public string? AppVersion { get; set; }

        [FixedDecimals(1)]
        public double SysCpuUsage { get; set; }

        [FixedDecimals(1)]
        public double AppCpuUsage { get; set; }

        public int SysMemoryUsageMB { get; set; }

        public int SysMemoryTotalMB { get; set; }

        public int AppMemoryUsageMB { get; set; }

        public int StorageUsageMB { get; set; }

        public int StorageTotalMB { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        [FixedDecimals(1)]
        public double? CpuTemperatureC { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        [FixedDecimals(1)]
        public double? BoardTemperatureC { get; set; }

        public bool AudioAvailable { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? NetworkSpeedMbit { get; set; }

        /// <summary>
        /// Duration and position are skipped independently, so a payload may carry one without the
        /// other.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public double? PlayerDurationS { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public double? PlayerPositionS { get; set; }
        public string PlayerName { get; set; }
        public string PlayerCode { get; set; }
        public bool PlayerActive { get; set; }

        public bool LightActive { get; set; }
        public bool SoundActive { get; set; }

        [FixedDecimals(1)]
        public double AppUpTimeH { get; set; }

        [FixedDecimals(1)]
        public double SysUpTimeH { get; set; }

        public string? ShowName { get; set; }

        public string? Recorder { get; set; }

        /// <summary>
        /// A null list is sent as JSON null, not as an empty array.
        /// </summary>
        public IList<ScheduleStatusModel>? Schedules { get; set; }
    }
}

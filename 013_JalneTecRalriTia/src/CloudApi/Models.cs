/*
 * Plain data classes that Client serializes into request bodies and fills from replies with
 * Newtonsoft.Json. They carry no behavior; a property missing from a reply keeps its default, so
 * non-nullable strings such as JwtToken or VersionId can still be null and value types such as
 * LastModified or Managed fall back to their zero values.
 */
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.CloudApi;

// The request and reply bodies of the device cloud service.

public class AuthRequest
{
    public string ApiKey { get; set; }
    public string DeviceSerial { get; set; }
}

public class AuthResponse
{
    public string JwtToken { get; set; }
}

public class GetDeviceBlobDetailResponse
{
    /// <summary>
    /// Null when the reply has no blobs field, unlike an empty collection for a reply that lists
    /// none.
    /// </summary>
    public ICollection<DeviceBlobDetail>? Blobs { get; set; }
}

public class DeviceBlobDetail
{
    public string VersionId { get; set; }
    /// <summary>
    /// Null when the reply carries no metadata object.
    /// </summary>
    public IDictionary<string, string>? Metadata { get; set; }
    public DateTimeOffset LastModified { get; set; }
}

public class UploadAuditEntriesRequest
{
    /// <summary>
    /// Starts as an empty list so entries can be added straight after construction.
    /// </summary>
    public List<AuditEntryModel> Entries { get; set; } = new();
}

public class AuditEntryModel
{
    public int AuditId { get; set; }
    public DateTimeOffset OccurredAt { get; set; }
    public string? Type { get; set; }
    public string? Source { get; set; }
    public int? UserId { get; set; }
    public string? UserName { get; set; }
    public string? Details { get; set; }
    public string? ClientIp { get; set; }
}

public class UploadAuditEntriesResponse
{
    /// <summary>
    /// Counts the service reports for the uploaded batch; Client passes them through without
    /// checking them against the entries sent.
    /// </summary>
    public int Accepted { get; set; }
    public int Duplicates { get; set; }
}

public class GetFileDetails
{
    public string? ContentHash { get; set; }
    /// <summary>
    /// Nullable so a missing size stays distinguishable from a size of zero.
    /// </summary>
    public long? OriginalFileSize { get; set; }
}

public class GetDeviceDetailsRequest
{
    public string DeviceId { get; set; }
}

public class GetDeviceDetailsResponse
{
    public string? Type { get; set; }
}

public class GenericLicenseRequest
{
    /// <summary>
    /// Only GetLicenseAsync takes this type, and it fails without serializing or sending it, so
    /// none of these fields reach the service through Client.
    /// </summary>
    public string HardwareId { get; set; }
    public string? MachineName { get; set; }
    public string? Os { get; set; }
    public string? Deployment { get; set; }
    public string? AppVersion { get; set; }
    public IDictionary<string, string>? HardwareTags { get; set; }
    public string? BalenaDeviceId { get; set; }
    public string? BalenaName { get; set; }
    public string? DataModelHash { get; set; }
    public string? LinkedUnitRole { get; set; }
    public string? MainUnitHardwareId { get; set; }
    public DeviceHardwareInfo? Hardware { get; set; }
}

public class DeviceHardwareInfo
{
    public string? BoardModel { get; set; }
    public string? BoardType { get; set; }
    public string? CpuModel { get; set; }
    public string? OsDescription { get; set; }
    public string? OsArchitecture { get; set; }
    public int? ProcessorCount { get; set; }
    public int? TotalMemoryMb { get; set; }
    public string? RuntimeVersion { get; set; }
    public string? Hypervisor { get; set; }
    public string? CpuFeatures { get; set; }
    public string? InstructionSets { get; set; }
    public bool? CpuHasLse { get; set; }
}

public class GenericLicenseResponse
{
    public string? Token { get; set; }
    /// <summary>
    /// A bool, so an absent field reads as false.
    /// </summary>
    public bool Associated { get; set; }
    public string? RecoverySecret { get; set; }
}

public class DeviceReleaseInfoResponse
{
    public bool Managed { get; set; }
    public string? ChannelName { get; set; }
    public string? Source { get; set; }
    public bool AutoUpgrade { get; set; }
    public bool UpdateAvailable { get; set; }
    /// <summary>
    /// Null when the reply omits it; Running and Target are likewise null when absent.
    /// </summary>
    public List<DeviceReleaseSnippet>? AvailableReleases { get; set; }
    public DeviceReleaseSnippet? Running { get; set; }
    public DeviceReleaseSnippet? Target { get; set; }
}

public class DeviceReleaseSnippet
{
    /// <summary>
    /// Guid.Empty when the reply omits the id.
    /// </summary>
    public Guid Id { get; set; }
    public string? SemVer { get; set; }
    public string? BalenaRef { get; set; }
    public string? CommitSha { get; set; }
    public DateTimeOffset PublishedAt { get; set; }
    public string? Notes { get; set; }
    public string? MaxChannel { get; set; }
}

public class PinReleaseRequest
{
    /// <summary>
    /// Posted by PinReleaseAsync, whose reply body is discarded.
    /// </summary>
    public Guid ReleaseId { get; set; }
}

public class DemoFileListItem
{
    public string? Type { get; set; }
    public string? Code { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public string? Model { get; set; }
    public string? Transport { get; set; }
    /// <summary>
    /// Bytes and DurationMS are nullable, so a listing without them reads as unknown rather than
    /// zero.
    /// </summary>
    public long? Bytes { get; set; }
    public double? DurationMS { get; set; }
    public ICollection<DemoFileCompanion>? CompanionFiles { get; set; }
}

public class DemoFileCompanion
{
    public string? Kind { get; set; }
    public string? DisplayName { get; set; }
    public string? BlobName { get; set; }
    public long? SizeBytes { get; set; }
    /// <summary>
    /// Falls back to false when the reply omits it.
    /// </summary>
    public bool Available { get; set; }
}

public class DemoFileMetadata
{
    public string? Code { get; set; }
    public string? Name { get; set; }
    public long? Bytes { get; set; }
    public double? DurationMS { get; set; }
    /// <summary>
    /// Null when the reply has no list.
    /// </summary>
    public ICollection<int>? UsedCosmosIds { get; set; }
    public double? PeriodMS { get; set; }
    public string? ContentHash { get; set; }
}

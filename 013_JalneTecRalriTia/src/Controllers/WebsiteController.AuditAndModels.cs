/*
 * Adds two audit-log endpoints to the controller, one returning a JSON list and one returning a
 * CSV file, plus static settings and the request and state model classes the controller shares.
 * Both endpoints call ValidateUser, check the ViewAuditLog permission in code as well as through
 * the attribute, and only then read audit entries from storageManager. The list endpoint pairs the
 * entries with a separately fetched total count. The CSV endpoint writes a header row and one row
 * per entry into an in-memory buffer and returns its bytes as a download.
 */
namespace JalneTec.RalriTia.Controllers;

public partial class WebsiteController : Microsoft.AspNetCore.Mvc.ControllerBase
{
    // GET /api/Website/audit/list
    [Microsoft.AspNetCore.Mvc.HttpGet("/api/[controller]/audit/list")]
    [Authorization.RequiresPermission(BusinessObject.UserPermissions.ViewAuditLog)]
    public async Task<WebModel.ListResponse> ListAudit(int take = 100)
    {
        // The permission is checked here in code as well as by the RequiresPermission attribute,
        // so the method refuses access even if the attribute's own check lets the request through.
        var user = await ValidateUser(false);
        if (!user.HasPermission(BusinessObject.UserPermissions.ViewAuditLog))
            throw new UnauthorizedAccessException();

        var list = await this.storageManager.ListAudits(take);
        // The total comes from its own count call rather than from list.Count, so it can exceed
        // the number of items returned, for example 100 items out of 5000 entries.
        var total = await this.storageManager.GetAuditCount();
        // Each entry is converted by Transform.AuditToWeb with null as the second argument.
        return new WebModel.ListResponse(list.Select(x => WebModel.Transform.AuditToWeb(x, null)).ToList(), total);
    }

    // GET /api/Website/audit/download
    [Microsoft.AspNetCore.Mvc.HttpGet("/api/[controller]/audit/download")]
    [Authorization.RequiresPermission(BusinessObject.UserPermissions.ViewAuditLog)]
    public async Task<Microsoft.AspNetCore.Mvc.IActionResult> DownloadAuditCsv(int take = 1000)
    {
        var user = await ValidateUser(false);
        if (!user.HasPermission(BusinessObject.UserPermissions.ViewAuditLog))
            throw new UnauthorizedAccessException();

        // The take query value defaults to 1000 here, ten times the list endpoint's default of
        // 100.
        var list = await this.storageManager.ListAudits(take);
        
        // The memory stream lives until the method returns, which is after ToArray has copied its
        // bytes into the file result.
        using var stream = new System.IO.MemoryStream();
        using (var writer = new System.IO.StreamWriter(stream))
        using (var csv = global::CsvHelper.CsvWriter.Create(writer, null, true))
        {
            // Header
            csv.WriteField("Date");
            // Seven header fields are written, and each row below writes its fields in the same
            // order, so the columns stay aligned.
            csv.WriteField("Event");
            csv.WriteField("Source");
            csv.WriteField("User");
            csv.WriteField("Client IP");
            csv.WriteField("Target");
            csv.WriteField("Details");
            // EndRecordAsync closes the header row; without it the first audit entry would
            // continue on the same line.
            await csv.EndRecordAsync();

            foreach (var item in list)
            {
                // Times are written in 24-hour form, so 2:05:09 in the afternoon becomes
                // "14:05:09" after the date part.
                csv.WriteField(item.Created.ToString("yyyy-MM-dd HH:mm:ss"));
                // The enum names are upper-cased, so a value named Login is written as "LOGIN".
                csv.WriteField(item.Type.ToString().ToUpper());
                csv.WriteField(item.Source.ToString().ToUpper());
                // Null text values are written as empty fields, so every row still has exactly
                // seven columns.
                csv.WriteField(item.UserName ?? string.Empty);
                csv.WriteField(item.ClientIP ?? string.Empty);
                csv.WriteField(item.GetTarget() ?? string.Empty);
                csv.WriteField(item.Details ?? string.Empty);
                await csv.EndRecordAsync();
            }
            // Flushing before the bytes are copied makes sure buffered rows reach the memory
            // stream; without it the file could come out short.
            await csv.FlushAsync();

            stream.Position = 0;
            // The file name is stamped with the UTC time of the download, in the form
            // AuditLog-yyyyMMdd-HHmmss.csv.
            var fileName = $"AuditLog-{System.DateTime.UtcNow:yyyyMMdd-HHmmss}.csv";
            // The return happens inside the using blocks, so the bytes are copied before the
            // writer and CSV writer are disposed.
            return this.File(stream.ToArray(), "text/csv", fileName);
        }
    }

    private static readonly TimeSpan DetailsMaxAge = TimeSpan.FromSeconds(15);
    private static readonly TimeSpan IntensityTrimPreviewTtl = TimeSpan.FromSeconds(5);
    /// <summary>
    /// The instance is static, so codes issued during one request can be redeemed in a later
    /// request within the 60-second span it was built with.
    /// </summary>
    private static readonly Panels.OneTimeCodes<WebModel.LoginResponse> PanelSignInHandOvers = new(TimeSpan.FromSeconds(60));

    /// <summary>
    /// The classes below hold only auto-properties and no behavior; nullable members stay null when
    /// a request body leaves them out.
    /// </summary>
    public class AudioTriggerStateModel
    {
        public string? Source { get; set; }
        public string? InputDeviceId { get; set; }
        public string? ActiveInputDeviceId { get; set; }
        public double Sensitivity { get; set; }
        public double InputGain { get; set; }
        public bool Listening { get; set; }
        public bool DefaultInputAvailable { get; set; }
        public string? State { get; set; }
        public string? Error { get; set; }
    }

    public class SetAudioTriggerSourceRequest
    {
        public string? Source { get; set; }
        public string? InputDeviceId { get; set; }
    }

    public class SetAudioTriggerInputGainRequest
    {
        public double InputGain { get; set; }
    }

    public class SetAudioTriggerSensitivityRequest
    {
        public double Sensitivity { get; set; }
    }

    public class ImportControlSurfaceRequest
    {
        public int? Version { get; set; }
        public string? Name { get; set; }
        public string? Description { get; set; }
        public WebModel.ControlSurfaceModel? Surface { get; set; }
    }

    /// <summary>
    /// Keys include the leading dot and are compared ignoring case, so ".PNG" and ".png" both map
    /// to "image/png".
    /// </summary>
    private static readonly Dictionary<string, string> PanelImageTypes = new(StringComparer.OrdinalIgnoreCase)
    {
        [".png"] = "image/png",
        [".jpg"] = "image/jpeg",
        [".jpeg"] = "image/jpeg",
        [".webp"] = "image/webp",
        [".gif"] = "image/gif",
        [".svg"] = "image/svg+xml",
    };

    /// <summary>
    /// With an initial and maximum count of 1, at most one caller can hold this semaphore at a
    /// time, and being static it is shared by every controller instance.
    /// </summary>
    private static readonly SemaphoreSlim PanelDesignSaveLock = new(1, 1);
    private static readonly TimeSpan CatalogMaxAge = TimeSpan.FromHours(1);
    /// <summary>
    /// Package ids are compared ignoring case, so a lower-case spelling of either id still counts
    /// as a match.
    /// </summary>
    private static readonly HashSet<string> KnownMqttPackageIds = new(StringComparer.OrdinalIgnoreCase)
    {
        "JalneTec.Plugin.Shelly",
        "JalneTec.Plugin.HomeAssistant",
    };
    private static readonly TimeSpan RdmIdentifyTimeout = TimeSpan.FromSeconds(2);

    public class MidiLearnRequest
    {
        public int ControlSurfaceId { get; set; }
        public int? TimeoutSeconds { get; set; }
    }

    public class OscLearnRequest
    {
        public int OscClientId { get; set; }
        public int? TimeoutSeconds { get; set; }
    }

    public class TestStartRequest
    {
        public int ControlSurfaceId { get; set; }
    }

    public class TriggerAssignmentRequest
    {
        public int ControlSurfaceId { get; set; }
        public int AssignmentId { get; set; }
    }

    public class ContinuousValueRequest
    {
        public int ControlSurfaceId { get; set; }
        public int AssignmentId { get; set; }
        /// <summary>
        /// Because the type is byte, the value is limited to the range 0 to 255.
        /// </summary>
        public byte Value { get; set; }
    }

    public class SetActiveBankRequest
    {
        public int ControlSurfaceId { get; set; }
        public int BankIndex { get; set; }
    }

    /// <summary>
    /// This response extends BaseResponse, and FileName starts as an empty string rather than null.
    /// </summary>
    public sealed class TemplateCompanionDownloadResponse : WebModel.BaseResponse
    {
        public string FileName { get; set; } = string.Empty;
        public long SizeBytes { get; set; }
    }

    /// <summary>
    /// Being private, this envelope can only be used inside the controller; it carries the same
    /// name, description and surface fields as ImportControlSurfaceRequest, without Version.
    /// </summary>
    private sealed class CloudTemplateEnvelope
    {
        public string? Name { get; set; }
        public string? Description { get; set; }
        public WebModel.ControlSurfaceModel? Surface { get; set; }
    }

    public class MetronomeStateModel
    {
        public double Bpm { get; set; }
        public double ManualBpm { get; set; }
        public bool IsRunning { get; set; }
        public double LatencyMs { get; set; }
        public string? Source { get; set; }
        public string? FollowState { get; set; }
    }

    public class SetMetronomeSourceRequest
    {
        public string Source { get; set; }
    }

    public class SetBpmRequest
    {
        public double Bpm { get; set; }
    }

    public class SetLatencyRequest
    {
        public double LatencyMs { get; set; }
    }

    public class MusicStateModel
    {
        public double Activity { get; set; }
        public string EnergyBand { get; set; }
        public string State { get; set; }
        public bool Listening { get; set; }
        public double ActivityGain { get; set; }
        public double Level { get; set; }
        public double SilenceFloor { get; set; }
        public MusicBeatModel Beat { get; set; }
        public double? MeasuredRoomLevel { get; set; }
    }

    public class MusicBeatModel
    {
        public bool Locked { get; set; }
        public bool HasTempo { get; set; }
        public double Confidence { get; set; }
        public double BarConfidence { get; set; }
        public double BpmEstimate { get; set; }
        public int NextBeatInBar { get; set; }
    }

    public class SetMusicActivityGainRequest
    {
        public double ActivityGain { get; set; }
    }

    public class SetMusicSilenceFloorRequest
    {
        public double SilenceFloor { get; set; }
    }

    public class MusicModeOnRequest
    {
        public string ShowCode { get; set; }
    }

    public class MusicModeBlinderRequest
    {
        public bool On { get; set; }
        public string Color { get; set; }
        public double? Brightness { get; set; }
        public int FadeMS { get; set; }
    }

    public class MusicModeStrobeRequest
    {
        public bool On { get; set; }
        public string ZoneCode { get; set; }
        public double? RateHz { get; set; }
        public string Shape { get; set; }
    }

    public class MusicModeStyleRequest
    {
        public string ShowCode { get; set; }
        public double? Brightness { get; set; }
        public double? Excitement { get; set; }
        public double? Background { get; set; }
    }

    public class MusicSetupStepModel
    {
        public string Step { get; set; }
        public bool Ok { get; set; }
        public string Title { get; set; }
        public string Detail { get; set; }
        public string Problem { get; set; }
    }
}

/*
 * Serves product information and device status, along with a set of diagnostic endpoints for the
 * host. The status endpoint combines the device status from DeviceStatusBuilder with every stored
 * schedule, each evaluated against the current time in the configured display time zone. The other
 * actions either pass straight through to the IO, config or storage managers or run a local
 * operation: reading a bundled JSON file, forcing garbage collection, or starting the system ping
 * command. Each endpoint has its own access level, ranging from anonymous to specific permissions,
 * and some are excluded from user activity tracking.
 */
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace JalneTec.RalriTia.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/[controller]/[action]")]
    public class InfoController : ControllerBase
    {
        private readonly Microsoft.Extensions.Logging.ILogger log;
        private readonly IIoManager ioManager;
        private readonly IConfigManager configManager;
        private readonly PortOperationManager portOperationManager;
        private readonly IAudioManager audioManager;
        private readonly IStorageManager storageManager;
        private readonly IRecordManager recordManager;
        private readonly JalneTec.RalriTia.Services.DeviceStatusBuilder statusBuilder;

        public InfoController(
            Microsoft.Extensions.Logging.ILogger<InfoController> logger,
            IIoManager ioManager,
            IConfigManager configManager,
            PortOperationManager portOperationManager,
            IStorageManager storageManager,
            IAudioManager audioManager,
            IRecordManager recordManager,
            JalneTec.RalriTia.Services.DeviceStatusBuilder statusBuilder
            )
        {
            this.log = logger;
            this.ioManager = ioManager;
            this.configManager = configManager;
            this.portOperationManager = portOperationManager;
            this.audioManager = audioManager;
            this.storageManager = storageManager;
            this.recordManager = recordManager;
            this.statusBuilder = statusBuilder;
        }

        [HttpGet]
        [Route("/api/[controller]")]
        [AllowAnonymous]
        [NoUserActivity]
        public IActionResult Index()
        {
            // Anonymous and untracked, so clients can identify the product before signing in.
            return Ok(this.configManager.ProductName);
        }

        [HttpGet]
        [Route("/api/status")]
        [AllowAnonymous]
        [NoUserActivity]
        public async Task<IActionResult> GetStatus()
        {
            // Status is also anonymous and untracked, which lets unauthenticated clients poll it
            // without creating activity entries.
            var statusModel = await this.statusBuilder.BuildAsync();

            var schedules = await this.storageManager.ListSchedules();
            DateTime localTime;
            // If no display time zone is configured, schedules are judged against UTC.
            if (this.configManager.CurrentHostConfig.DisplayTimeZoneInfo != null)
            {
                localTime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, this.configManager.CurrentHostConfig.DisplayTimeZoneInfo);
            }
            else
            {
                localTime = DateTime.UtcNow;
            }

            // Any schedule list set by the status builder is replaced. The cast is valid because
            // the list was created on the line above.
            statusModel.Schedules = new List<ScheduleStatusModel>();
            (statusModel.Schedules as List<ScheduleStatusModel>).AddRange(schedules.Select(x => new ScheduleStatusModel(x, localTime)));

            return Ok(statusModel);
        }

        [HttpGet]
        [Route("/api/sourceversions")]
        [AnyAuthenticatedUser]
        public IActionResult GetSourceVersions()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "source-versions.json");
            // A deployment without the file gets a 404 with an explanation instead of an
            // exception.
            if (!System.IO.File.Exists(path))
            {
                return NotFound("source-versions.json not found in this build");
            }

            return PhysicalFile(path, "application/json");
        }

        [HttpGet]
        [Route("/api/acknowledgements")]
        [AnyAuthenticatedUser]
        public IActionResult GetAcknowledgements()
        {
            return Ok(JalneTec.RalriTia.Common.ThirdPartyCredits.Protocols);
        }

        [HttpGet]
        [Route("/api/audit")]
        [RequiresPermission(UserPermissions.ViewAuditLog)]
        public async Task<ListResponse> GetAuditLog(int take = 10)
        {
            var audits = await this.storageManager.ListAudits(take);
            // The count passed along is the number of audits actually returned, not a total across
            // all stored audits.
            return new ListResponse(audits.Select(x => Transform.AuditToWebApi(x)).ToList(), audits.Count);
        }

        [HttpGet]
        [RequiresPermission(UserPermissions.ChangeNetworkSettings)]
        [UserActivity("Network Settings", "Get")]
        public Task<NetworkInterfaceSettings> Network()
        {
            // The config manager's task is returned directly, so the response is produced when it
            // completes.
            return this.configManager.GetNetworkInterfaceSettings();
        }

        #region Test
        [HttpGet]
        [RequiresPermission(UserPermissions.DeviceOperations)]
        [NoUserActivity]
        public async Task<IActionResult> Test(bool value)
        {
            // The boolean from the query is forwarded unchanged to the IO manager, and the reply
            // is a fixed string.
            await this.ioManager.Test(value);
            return Ok("Info/Test");
        }

        [HttpGet]
        [Route("/api/chrony")]
        [AnyAuthenticatedUser]
        public async Task<IActionResult> GetChronyStatus()
        {
            var (sources, tracking) = await this.ioManager.GetChronyStatus();
            // Both chrony outputs are joined into two labeled lines of plain text.
            var output = "Sources: " + sources + "\nTracking: " + tracking;
            return Content(output, "text/plain");
        }

        [HttpGet]
        [Route("/api/gc")]
        [RequiresPermission(UserPermissions.DeviceOperations)]
        [UserActivity(null, "Force GC")]
        public IActionResult ForceGC()
        {
            // Runs a full blocking collection of all generations on the request thread.
            System.GC.Collect();
            return Ok("Garbage collection triggered");
        }

        [HttpGet]
        [Route("/api/ping")]
        [RequiresPermission(UserPermissions.ChangeNetworkSettings)]
        public async Task<IActionResult> PingHost([FromQuery] string host)
        {
            if (string.IsNullOrWhiteSpace(host))
            {
                return BadRequest("Host is required.");
            }

            // Rejecting a leading '-' keeps the host from being read as a ping option.
            // CheckHostName rejects anything that is not a valid DNS name or IP address.
            if (host.StartsWith("-") || Uri.CheckHostName(host) == UriHostNameType.Unknown)
            {
                return BadRequest("Invalid host.");
            }

            try
            {
                using var process = new System.Diagnostics.Process();
                process.StartInfo.FileName = OperatingSystem.IsWindows() ? "ping" : "/bin/ping";
                process.StartInfo.ArgumentList.Add(OperatingSystem.IsWindows() ? "-n" : "-c");
                process.StartInfo.ArgumentList.Add("4");
                // ArgumentList passes each argument separately with no shell involved, so the host
                // stays a single argument.
                process.StartInfo.ArgumentList.Add(host);
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.CreateNoWindow = true;

                process.Start();

                string output = await process.StandardOutput.ReadToEndAsync();
                string error = await process.StandardError.ReadToEndAsync();

                await process.WaitForExitAsync();

                // A nonzero exit, such as an unreachable host, still returns 200 with both output
                // streams under a "Ping failed" heading.
                if (process.ExitCode != 0)
                {
                    return Content($"Ping failed:\n{error}\n{output}", "text/plain");
                }

                return Content(output, "text/plain");
            }
            catch (Exception ex)
            {
                // Failures to start or read the process, such as a missing ping binary, become a
                // 500 carrying the exception message.
                return StatusCode(500, $"Error running ping: {ex.Message}");
            }
        }
        #endregion Test
    }
}

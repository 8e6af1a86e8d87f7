using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Panels;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.Services.Discovery;
using JalneTec.RalriTia.Services.Generated;
using JalneTec.RalriTia.Services.LinkedUnits;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Controllers
{
    /// <summary>The Main Unit side of the Satellite Unit (Linked Units) protocol.
    /// A Unit with a Satellite Unit API key pulls operator actions from here; there is no
    /// callback and no second connection. Every endpoint is gated on the
    /// Linked Units licence.</summary>
    [ApiController]
    [Route("api/linkedunits")]
    public class LinkedUnitsController : ControllerBase
    {
        private readonly ILogger<LinkedUnitsController> log;
        private readonly IDataManager dataManager;
        private readonly IStorageManager storageManager;
        private readonly IOutputManager outputManager;
        private readonly IConfigManager configManager;
        private readonly IServiceProvider serviceProvider;
        private readonly LinkedUnitRegistry registry;

        public LinkedUnitsController(ILogger<LinkedUnitsController> logger, IDataManager dataManager,
            IStorageManager storageManager, IOutputManager outputManager, IConfigManager configManager,
            IServiceProvider serviceProvider, LinkedUnitRegistry registry)
        {
            this.log = logger;
            this.dataManager = dataManager;
            this.storageManager = storageManager;
            this.outputManager = outputManager;
            this.configManager = configManager;
            this.serviceProvider = serviceProvider;
            this.registry = registry;
        }

        /// <summary>The Main Unit's own discovery identity, the <see cref="DiscoveryInfo"/> its
        /// discovery service reports. Null when that service reports none.</summary>
        private DiscoveryInfo OwnIdentity =>
            serviceProvider.GetService<NetworkDiscoveryService>()?.Current;

        /// <summary>Registration: the one unauthenticated endpoint. The body carries the host name,
        /// client key and version. An unknown or pending client gets an unapproved response and
        /// no key; once approved, the key comes back for the client to hold.</summary>
        [HttpPost("register")]
        [RequiresLicense(LicensedFeature.LinkedUnits)]
        [AllowAnonymous]
        [NoUserActivity]
        public async Task<IActionResult> Register()
        {
            // Refuse registration when this unit is a Satellite Unit by configuration or by how it
            // is running, so that two units never each treat the other as their Main Unit.
            if (configManager.CurrentHostConfig.IsSatellite || configManager.RunsAsSatellite)
                return StatusCode(409, "This unit is itself a Satellite Unit and cannot be a Main Unit.");

            var rawAddress = HttpContext.Connection.RemoteIpAddress;
            if (rawAddress != null && rawAddress.IsIPv4MappedToIPv6)
                rawAddress = rawAddress.MapToIPv4();
            // Every caller without a known remote address shares the single limiter key "unknown".
            var address = rawAddress?.ToString() ?? "unknown";
            // The limiter runs before the body is read, so a rejected call costs no body read and
            // no database lookup.
            if (!RegisterLimiter.TryAccept(address, DateTime.UtcNow))
                return StatusCode(429);
            var request = LinkedUnitWire.Deserialize<LinkedUnitRegisterRequest>(
                await ReadBodyAsync());
            if (request is null || string.IsNullOrWhiteSpace(request.ClientKey)
                || string.IsNullOrWhiteSpace(request.HostName))
                return BadRequest("ClientKey and HostName are required.");

            // The protocol is versioned so the two sides can refuse to talk rather than
            // misunderstand one another. A mismatch fails here, in a form a caller recognises
            // from its HTTP status, without the API key ever crossing the wire.
            if (request.ProtocolVersion != 1)
            {
                log.LogWarning("Satellite Unit {HostName} ({Address}, version {Version}) speaks "
                    + "Linked Units protocol {Theirs}, this unit {Ours}: not linked",
                    request.HostName, address, request.AppVersion,
                    request.ProtocolVersion, 1);
                // The body of the 426 is the protocol version this unit speaks, so the caller can
                // report the mismatch.
                return StatusCode(426, 1.ToString());
            }

            // The last-connect time is recorded for every client that gets this far, pending ones
            // included.
            var api = await dataManager.AuthenticateSatelliteUnit(request.HostName, request.ClientKey);
            await dataManager.SetApiLastConnect(api.ApiId);

            // A key counts as pending until it is both a Satellite Unit key and approved.
            var pending = !api.IsSatelliteUnit || !api.Approved;
            // Pending units are recorded in the registry as well, flagged as pending.
            registry.RecordRegistration(new LinkedUnitInfo(api.ApiId, address,
                request.AppVersion, request.DataModelHash, DateTime.UtcNow, pending));
            log.LogInformation("Satellite Unit {HostName} ({Address}, version {Version}) "
                + "registered: {Status}", request.HostName, address, request.AppVersion,
                pending ? "pending approval" : "approved");

            var response = new LinkedUnitRegisterResponse
            {
                Pending = pending,
                ApiKey = pending ? null : api.ApiKey,
                HasOutput = outputManager.HasAnyOutput,
                HasLightingLicense = configManager.HasLightingLicense,
                AppVersion = configManager.GetCurrentVersion(),
                DataModelHash = "403afdd5e34c8ba25ba3b8c01d4a2da7f72d91f0aaeeb9b4d694a226f3ae1b8f",
                ProtocolVersion = 1,
                ApiId = api.ApiId,
                // The Main Unit's own discovery identity.
                MainUnitUuid = OwnIdentity?.Uuid,
                MainUnitName = OwnIdentity?.FriendlyName,
                // A pending Satellite Unit has not been accepted and gets no hardware id.
                MainUnitHardwareId = pending ? null : configManager.CurrentHardwareId,
                // Null on a pending response, which carries no credential and must transfer
                // no state.
                CurrentServerState = pending ? null : storageManager.CurrentServerState,
            };
            // The response is serialized with LinkedUnitWire rather than the MVC formatter,
            // matching how the request body was read.
            return Content(LinkedUnitWire.Serialize(response), "application/json");
        }

        /// <summary>The pull endpoint. The body is a <see cref="ServerOperationEnvelope"/>; the
        /// result is a <see cref="ServerOperationResult"/> serialized the same way.</summary>
        [HttpPost("operation")]
        [RequiresLicense(LicensedFeature.LinkedUnits)]
        [Authorize(Policy = "LinkedUnitAccess")]
        [SatelliteUnitOnly]
        [NoUserActivity]
        public async Task<IActionResult> Operation()
        {
            // An envelope without an operation name is rejected before any audit info is set or
            // anything is dispatched.
            var envelope = LinkedUnitWire.Deserialize<ServerOperationEnvelope>(await ReadBodyAsync());
            if (envelope is null || string.IsNullOrEmpty(envelope.Operation))
                return BadRequest("An operation envelope is required.");

            var messageServer = serviceProvider.GetRequiredService<MessageServer>();
            ServerOperationResult result;
            try
            {
                // Audit info is set before dispatch so that actions the operation performs are
                // attributed to the operator and the Satellite Unit. With no AuditSource, the
                // Linked Unit source is used.
                messageServer.SetAuditInfo(envelope.UserId,
                    envelope.AuditSource ?? AuditSources.LinkedUnit,
                    SatelliteUnitAuditClient(envelope.ClientIP));

                // Custom menus and panels are edited on the Main Unit only.
                if (SatelliteUnitMenuAccess.IsRefused(envelope.Operation))
                    throw new System.UnauthorizedAccessException(
                        "Custom menus and panels are edited on the Main Unit, not from a Satellite Unit.");

                // The result is filtered per caller. A request without a parsable api_id claim is
                // filtered as Api id 0.
                var data = await ServerOperationsDispatcher.Dispatch(
                    envelope.Operation, envelope.Args, messageServer);
                data = SatelliteUnitMenuAccess.FilterResult(
                    envelope.Operation, data, CallerApiId());

                result = new ServerOperationResult { Success = true, Data = data };
            }
            catch (Exception e)
            {
                // Every failure, including the menu refusal above, is returned as a result with
                // Success false. It is not returned as an HTTP error status.
                log.LogWarning(e, "Satellite Unit operation '{Operation}' failed: {Message}",
                    envelope.Operation, e.Message);
                result = new ServerOperationResult
                {
                    Success = false,
                    Error = e.Message,
                    ErrorType = e.GetType().GetTypeName(),
                    StackTrace = e.StackTrace,
                };
            }
            return Content(LinkedUnitWire.Serialize(result), "application/json");
        }

        /// <summary>The audit client string for a Satellite Unit operation: the caller's api name
        /// claim, the TCP peer, and the operator's real device.</summary>
        private string SatelliteUnitAuditClient(string clientIP)
        {
            // With no api_name claim, the audit string falls back to a plain "Satellite Unit".
            var name = User.FindFirst("api_name")?.Value;
            var peer = HttpContext.Connection.RemoteIpAddress;
            if (peer != null && peer.IsIPv4MappedToIPv6)
                peer = peer.MapToIPv4();
            return FormatSatelliteUnitAuditClient(name, peer?.ToString(), clientIP);
        }

        /// <summary>The Api id of the Satellite Unit making the request, from its api_id
        /// claim. Zero when there is none.</summary>
        private int CallerApiId() =>
            int.TryParse(User.FindFirst("api_id")?.Value, out var id) ? id : 0;

        /// <summary>The audit client string for a Satellite Unit, as the Main Unit shows it.</summary>
        internal static string FormatSatelliteUnitAuditClient(string name, string address,
            string clientIP)
        {
            var client = string.IsNullOrEmpty(name) ? "Satellite Unit" : $"Satellite Unit {name}";
            if (!string.IsNullOrEmpty(address))
                client += $" ({address})";
            if (!string.IsNullOrEmpty(clientIP) && clientIP != address)
                client += $", client {clientIP}";
            return client;
        }

        /// <summary>Serve a panel's image to a Satellite Unit displaying it, or 404 when this Api
        /// may not read it or it is gone.</summary>
        /// <remarks>The client passes the hash it already holds as a query; a current image is a
        /// 304 rather than the file again.</remarks>
        [HttpGet("panelimage")]
        [RequiresLicense(LicensedFeature.LinkedUnits)]
        [Authorize(Policy = "LinkedUnitAccess")]
        [SatelliteUnitOnly]
        [NoUserActivity]
        public async Task<IActionResult> PanelImage([FromQuery] string code,
            [FromQuery] string name, [FromQuery] string known)
        {
            // An unsafe file name or an invalid code leaves panel null. It still goes through the
            // access check, so a refused request, a missing panel and a missing file all give the
            // same 404.
            var fileName = PanelBundle.SafeFileName(name);
            Panel panel;
            if (fileName == null || !PanelDocumentValidator.IsValidCode(code))
                panel = null;
            else
                panel = await storageManager.GetPanelByCode(code);

            if (!SatelliteUnitMenuAccess.MayReadPanelImage(panel, fileName, CallerApiId()))
                return NotFound();

            // Only a name that passed SafeFileName reaches Path.Combine.
            var path = Path.Combine(configManager.CurrentHostConfig.ImageFolder, fileName);
            if (!System.IO.File.Exists(path))
                return NotFound();

            // The hash header is set before the comparison, so both the 304 and the file response
            // carry it. The match ignores case.
            var etag = await PanelImageHashes.GetAsync(path, HttpContext.RequestAborted);
            Response.Headers["X-Panel-Image-Hash"] = etag;
            if (string.Equals(known, etag, StringComparison.OrdinalIgnoreCase))
                return StatusCode(StatusCodes.Status304NotModified);
            return PhysicalFile(path, "application/octet-stream");
        }

        /// <summary>
        /// Rate limiter for the probe-able unauthenticated Satellite Unit Register endpoint: at most one call per source every 2 seconds. 
        /// </summary>
        private static readonly IdentifyRateLimiter RegisterLimiter = new(TimeSpan.FromSeconds(2));

        private async Task<string> ReadBodyAsync()
        {
            // Disposing the reader also disposes the request body, so the body can be read only
            // once per request.
            using var reader = new StreamReader(Request.Body);
            return await reader.ReadToEndAsync();
        }
    }
}

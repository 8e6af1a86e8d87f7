using System;
using System.Threading.Tasks;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.Vnc;
using JalneTec.RalriTia.WebModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Controllers
{
	[Authorize]
	[ApiController]
	[Route("api/[controller]/[action]")]
	public class VncController : ControllerBase
	{
		/// <summary>
		/// The account the viewer logs in with.
		/// </summary>
		private const string VncUsername = "vncuser";

		/// <summary>
		/// On the appliance the VNC server is reached over the loopback address.
		/// </summary>
		private const string ApplianceHost = "127.0.0.1";

		private const int DefaultPort = 5900;

		private readonly ILogger log;
		private readonly IConfiguration configuration;
		private readonly IStorageManager storageManager;
		private readonly IConfigManager configManager;
		private readonly IIoManager ioManager;
		private readonly IRemoteScreenSessions sessions;

		public VncController(ILogger<VncController> logger, IConfiguration configuration, IStorageManager storageManager, IConfigManager configManager, IIoManager ioManager, IRemoteScreenSessions sessions)
		{
			this.log = logger;
			this.configuration = configuration;
			this.storageManager = storageManager;
			this.configManager = configManager;
			this.ioManager = ioManager;
			this.sessions = sessions;
		}

		/// <summary>
		/// Describes the remote screen so the web client knows whether it is
		/// available, and which credentials and address a viewer uses.
		/// </summary>
		[HttpGet("/api/vnc/info")]
		[RequiresPermission(UserPermissions.RemoteScreen)]
		[NoUserActivity]
		public async Task<ItemResponse> GetRemoteScreenInfo()
		{
			var model = new RemoteScreenInfoModel
			{
				MaxSessions = sessions.MaxSessions,
				ActiveSessions = sessions.ActiveSessions.Value
			};

			// When no VNC server can be reached, only the session counts are returned and
			// Available stays false.
			if (!TryResolveTarget(out var host, out var port))
				return new ItemResponse(model);

			// On the appliance the viewer connects to the appliance's own network address
			string viewerAddress;
			// A browser cannot reach the appliance through its loopback address, so the viewer is
			// given the network address instead. That address may be null, which becomes "".
			if (host == ApplianceHost)
				viewerAddress = (await this.ioManager.GetNetworkSettings()).Address;
			else
				viewerAddress = host;

			model.Available = true;
			model.Username = VncUsername;
			model.Password = CurrentPassword;
			// This flag comes from the host config, while CurrentPassword reads "Vnc:Password"
			// from configuration.
			model.PasswordIsFixed = !string.IsNullOrEmpty(this.configManager.CurrentHostConfig.FixedVncPassword);
			model.ViewerAddress = viewerAddress ?? "";
			// With no address there is nothing to connect to, so the launch link is left empty.
			model.LaunchUri = string.IsNullOrEmpty(viewerAddress) ? "" : "com.realvnc.vncviewer.connect://" + VncUsername + "@" + viewerAddress;

			return new ItemResponse(model);
		}

		/// <summary>
		/// Bridge the browser to the VNC server over a web socket.
		/// </summary>
		[HttpGet("/api/vnc")]
		[RequiresPermission(UserPermissions.RemoteScreen)]
		public async Task ConnectRemoteScreen()
		{
			// Plain HTTP requests get 400; only a web socket upgrade can be bridged.
			if (!this.HttpContext.WebSockets.IsWebSocketRequest)
			{
				Response.StatusCode = StatusCodes.Status400BadRequest;
				return;
			}

			if (!TryResolveTarget(out var host, out var port))
			{
				Response.StatusCode = StatusCodes.Status404NotFound;
				return;
			}

			// Limit the number of viewers connected at once
			if (!sessions.TryAcquire())
			{
				// Acquire failed, so nothing is released on this path.
				log.LogDebug("Remote screen session refused: {Max} viewers already connected", sessions.MaxSessions);
				Response.StatusCode = StatusCodes.Status409Conflict;
				return;
			}

			// The try starts only after a successful acquire, so Release runs exactly once per
			// acquired slot, even if the bridge throws.
			try
			{
				// Disposing the socket closes it once the bridge returns or throws.
				using var socket = await this.HttpContext.WebSockets.AcceptWebSocketAsync();

				var bridge = new VncBridge(socket, log);

				log.LogDebug("Remote screen session opened to {Host}:{Port} from {Remote} ({Active} of {Max})", host, port, this.HttpContext.Connection.RemoteIpAddress, sessions.ActiveSessions.Value, sessions.MaxSessions);

				// RequestAborted ends the bridge when the browser disconnects.
				await bridge.RunAsync(host, port, VncUsername, this.CurrentPassword, this.HttpContext.RequestAborted);

				log.LogDebug("Remote screen session closed: {ToServer} bytes to the VNC server, {ToClient} bytes to the browser", bridge.BytesToServer, bridge.BytesToClient);
			}
			finally
			{
				sessions.Release();
			}
		}

		/// <summary>
		/// The password the viewer connects with.
		/// </summary>
		private string CurrentPassword
		{
			get
			{
				// A configured password takes precedence over the stored one
				var fixedPassword = this.configuration["Vnc:Password"];

				if (!string.IsNullOrEmpty(fixedPassword))
					return fixedPassword;

				// Used when "Vnc:Password" is missing or empty.
				return this.storageManager.VncPassword;
			}
		}

		/// <summary>
		/// Where to find the VNC server.  "Vnc:Target" overrides the default.
		/// </summary>
		private bool TryResolveTarget(out string host, out int port)
		{
			var configured = this.configuration["Vnc:Target"];

			if (!string.IsNullOrWhiteSpace(configured))
				return TryParseTarget(configured, out host, out port);

			// With nothing configured the VNC server is only available on the appliance
			host = ApplianceHost;
			// The out values are set even when false is returned, as the language requires.
			port = DefaultPort;

			return PlatformEnvironment.Current.IsBalena;
		}

		private static bool TryParseTarget(string target, out string host, out int port)
		{
			host = target.Trim();
			port = DefaultPort;

			var separator = host.LastIndexOf(':');

			if (separator >= 0)
			{
				// Non-numeric ports, 0, negatives and values above 65535 are rejected, as is an
				// empty port such as "host:".
				if (!int.TryParse(host.Substring(separator + 1), out port) || port <= 0 || port > 65535)
					return false;

				host = host.Substring(0, separator);
			}

			// An empty host, as in ":5901", makes the target invalid.
			return host.Length > 0;
		}
	}
}

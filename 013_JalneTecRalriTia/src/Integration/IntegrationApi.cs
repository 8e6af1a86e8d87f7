/*
 * Serves a versioned HTTP integration API covering device info, the entity catalog, entity states,
 * command execution and a WebSocket event stream. All of it is mapped under one route group that
 * requires the integration authorization policy. Read handlers look up entities by code through
 * IntegrationApiState, read live state from IEntityCatalogManager and convert the results with
 * IntegrationWire. Execute runs ExecuteCore and then ExecuteCommand, which apply the rate limit,
 * validate the request, build the command and playback options, and call the catalog. The outcome
 * is then written to the activity log. The events handler reserves a per-key connection slot in
 * IntegrationApiState before accepting the socket and releases it in a finally block.
 */
using System.Globalization;
using System.Net.WebSockets;
using System.Security.Claims;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.PluginSdk;

namespace JalneTec.RalriTia.Integration;

/// <summary>
/// The public integration API endpoints.
/// </summary>
public static class IntegrationApi
{
	/// <summary>The API's protocol version, exposed by /info.</summary>
	public const int ProtocolVersion = 1;

	/// <summary>The base path of the integration API.</summary>
	public static readonly PathString BasePath = "/api/integration";

	/// <summary>
	/// BasePath is not used to build this prefix, so the two literals have to be kept in step by
	/// hand.
	/// </summary>
	public const string RoutePrefix = "/api/integration/v1";
	public const string PolicyName = "IntegrationAccess";

	/// <summary>
	/// Registers every integration endpoint under the route prefix, behind the
	/// integration access policy.
	/// </summary>
	public static IEndpointRouteBuilder MapIntegrationApi(this IEndpointRouteBuilder endpoints)
	{
		// Every route below inherits the policy, but the execute and events handlers still pull
		// the integer api_id claim themselves and reject requests that lack it.
		RouteGroupBuilder group = endpoints.MapGroup(RoutePrefix).RequireAuthorization(PolicyName);

		group.MapGet("/info", GetInfo);
		group.MapGet("/catalog", GetCatalog);
		group.MapGet("/state", GetStates);
		// The {code} segment binds to GetState's code parameter by name.
		group.MapGet("/state/{code}", GetState);
		group.MapPost("/execute", Execute);
		// A GET mapping, because a WebSocket upgrade arrives as a GET request; non-upgrade
		// requests are rejected inside the handler.
		group.MapGet("/events", Events);

		return endpoints;
	}

	// ---- Info ----------------------------------------------------------------

	/// <summary>
	/// Builds the /info payload from the current configuration alone, without a
	/// device snapshot.
	/// </summary>
	public static IntegrationInfoModel BuildInfo(IConfigManager configManager) =>
		BuildInfo(configManager, snapshot: null);

	/// <summary>
	/// Builds the /info payload; when <paramref name="snapshot"/> is given it and
	/// the structural fields are merged, every snapshot field being optional.
	/// </summary>
	public static IntegrationInfoModel BuildInfo(
		IConfigManager configManager, IntegrationDeviceSnapshot? snapshot)
	{
		// The device name falls back from nickname to override host name to machine name, and
		// becomes an empty string if all three are blank.
		HostConfig config = configManager.CurrentHostConfig;
		return new IntegrationInfoModel
		{
			ProtocolVersion = ProtocolVersion,
			Serial = configManager.CurrentHardwareId,
			ProductName = configManager.ProductName,
			DeviceName = FirstNonEmpty(config.DeviceNickname, config.OverrideHostName, ApplicationPaths.MachineName),
			SoftwareVersion = configManager.GetCurrentVersion(false, (CultureInfo?)null),
			HostName = snapshot?.HostName,
			ShowName = snapshot?.ShowName,
			CpuTemperatureC = snapshot?.CpuTemperatureC,
			BoardTemperatureC = snapshot?.BoardTemperatureC,
			SysCpuUsage = snapshot?.SysCpuUsage,
			AppCpuUsage = snapshot?.AppCpuUsage,
			SysMemoryUsageMB = snapshot?.SysMemoryUsageMB,
			SysMemoryTotalMB = snapshot?.SysMemoryTotalMB,
			AppMemoryUsageMB = snapshot?.AppMemoryUsageMB,
			StorageUsageMB = snapshot?.StorageUsageMB,
			StorageTotalMB = snapshot?.StorageTotalMB,
			NetworkSpeedMbit = snapshot?.NetworkSpeedMbit,
			AudioAvailable = snapshot?.AudioAvailable,
			AppUpTimeH = snapshot?.AppUpTimeH,
			SysUpTimeH = snapshot?.SysUpTimeH,
			Recorder = snapshot?.Recorder,
			PlayerName = snapshot?.PlayerName,
			PlayerCode = snapshot?.PlayerCode
		};
	}

	/// <summary>
	/// Snapshots the device status, audio, recorder and player in one pass.
	/// </summary>
	internal static async Task<IntegrationDeviceSnapshot> CaptureDeviceSnapshot(
		IIoManager ioManager, IAudioManager audioManager, IRecordManager recordManager,
		PortOperationManager portOperationManager, IConfigManager configManager)
	{
		// The status is read once, so the temperature, CPU, memory, storage and uptime fields all
		// come from the same reading.
		DeviceStatus status = await ioManager.GetDeviceStatus();
		// This can be null when nothing is playing; PlayerName and PlayerCode then come out null
		// through NullIfEmpty.
		WelvaLio.Contract.PlayingData? playing =
			portOperationManager.OperationStatus.Value.GetLastNonFixturePlayingData();
		// Values are rounded to one decimal, for example a CPU temperature of 47.26 becomes 47.3
		// and an app uptime of 90 minutes becomes 1.5 hours. A whitespace-only show name becomes
		// null.
		return new IntegrationDeviceSnapshot
		{
			HostName = FirstNonEmpty(status.HostName, ApplicationPaths.MachineName),
			ShowName = NullIfEmpty(configManager.CurrentHostConfig.ShowName),
			CpuTemperatureC = Round1(status.CpuTemperature?.DegreesCelsius),
			BoardTemperatureC = Round1(status.BoardTemperature?.DegreesCelsius),
			SysCpuUsage = Round1(status.SysCpuUsage),
			AppCpuUsage = Round1(status.AppCpuUsage),
			SysMemoryUsageMB = status.SysMemoryUsageMB,
			SysMemoryTotalMB = status.SysMemoryTotalMB,
			AppMemoryUsageMB = status.AppMemoryUsageMB,
			StorageUsageMB = status.StorageUsageMB,
			StorageTotalMB = status.StorageTotalMB,
			NetworkSpeedMbit = status.NetworkSpeedMbit,
			AudioAvailable = audioManager.Available,
			AppUpTimeH = Round1(status.AppUpTime.TotalHours),
			SysUpTimeH = Round1(status.SystemUpTime.TotalHours),
			Recorder = IntegrationWire.RecorderName(recordManager.CurrentState.Value),
			PlayerName = NullIfEmpty(playing?.Name),
			PlayerCode = NullIfEmpty(playing?.Code)
		};
	}

	// ---- Catalog & state ----------------------------------------------------

	private static async Task<IResult> GetInfo(
		[FromServices] IConfigManager configManager,
		[FromServices] IIoManager ioManager,
		[FromServices] IAudioManager audioManager,
		[FromServices] IRecordManager recordManager,
		[FromServices] PortOperationManager portOperationManager)
	{
		// /info always includes a live snapshot here, unlike the public BuildInfo(configManager)
		// overload, which leaves every snapshot field null.
		IntegrationDeviceSnapshot snapshot = await CaptureDeviceSnapshot(
			ioManager, audioManager, recordManager, portOperationManager, configManager);
		return Json(BuildInfo(configManager, snapshot));
	}

	private static async Task<IResult> GetCatalog([FromServices] IntegrationApiState state)
	{
		// The catalog lists the dictionary's values; their order follows the dictionary's
		// enumeration.
		IReadOnlyDictionary<string, PluginEntity> entities = await state.GetEntitiesByCode();
		return Json(new IntegrationCatalogModel
		{
			Entities = entities.Values.Select(IntegrationWire.ToEntity).ToList()
		});
	}

	/// <summary>
	/// Unlike GetState, this list silently omits entities that currently have no state, because
	/// SnapshotStates skips them.
	/// </summary>
	private static async Task<IResult> GetStates(
		[FromServices] IntegrationApiState state, [FromServices] IEntityCatalogManager entityCatalog)
	{
		IReadOnlyDictionary<string, PluginEntity> entities = await state.GetEntitiesByCode();
		return Json(new IntegrationStateListModel
		{
			States = SnapshotStates(entities.Values.Select(x => x.Code), entityCatalog)
		});
	}

	private static async Task<IResult> GetState(
		[FromRoute] string code,
		[FromServices] IntegrationApiState state,
		[FromServices] IEntityCatalogManager entityCatalog)
	{
		PluginEntity? entity = await state.FindEntity(code);
		if (entity is null)
		{
			return Error(StatusCodes.Status404NotFound, $"Unknown entity code '{code}'.");
		}

		// A known entity with no state yet returns 200 with a model carrying only its code, not a
		// 404.
		PluginEntityState? entityState = entityCatalog.GetState(entity.Code);
		return Json(entityState is null
			? new IntegrationStateModel { Code = entity.Code }
			: IntegrationWire.ToState(entityState));
	}

	// ---- Execute ------------------------------------------------------------

	private static async Task<IResult> Execute(
		HttpContext context,
		[FromBody] IntegrationExecuteRequest? request,
		[FromServices] IntegrationApiState state,
		[FromServices] IEntityCatalogManager entityCatalog,
		[FromServices] ILoggerFactory loggerFactory,
		[FromServices] IUserActivityLog activityLog)
	{
		// A missing or non-integer api_id claim yields 401 even after the policy has passed.
		int? apiId = GetApiId(context.User);
		if (apiId is null)
		{
			return Results.Unauthorized();
		}

		// Because the body parameter is nullable, a request without a body reaches this point as
		// null instead of failing binding.
		if (request is null)
		{
			return Error(StatusCodes.Status400BadRequest, "A JSON body with code and command is required.");
		}

		ExecuteOutcome outcome = await ExecuteCore(
			apiId.Value, request, state, entityCatalog, loggerFactory.CreateLogger(typeof(IntegrationApi)), activityLog);
		// On success Entity is always set, because ExecuteCommand returns a null Error only
		// together with the resolved entity. The reply is 202 with the code and the command name.
		return outcome.Error is null
			? Results.Json(new { code = outcome.Entity!.Code, command = outcome.Command },
				IntegrationWire.JsonOptions, statusCode: StatusCodes.Status202Accepted)
			: Error(outcome.StatusCode, outcome.Error);
	}

	/// <summary>
	/// Runs a command through <see cref="ExecuteCommand"/> and records it in the
	/// activity log, unless it was dropped by the rate limit.
	/// </summary>
	internal static async Task<ExecuteOutcome> ExecuteCore(
		int apiId,
		IntegrationExecuteRequest request,
		IntegrationApiState state,
		IEntityCatalogManager entityCatalog,
		ILogger log,
		IUserActivityLog? activityLog = null)
	{
		ExecuteOutcome outcome = await ExecuteCommand(apiId, request, state, entityCatalog, log);
		// Rate-limited attempts leave no activity entry; every other outcome, accepted or
		// rejected, is recorded.
		if (activityLog is not null && outcome.StatusCode != StatusCodes.Status429TooManyRequests)
		{
			// The fallbacks cover failures before the entity or command is resolved. For example,
			// an unknown code "lamp1" with command "on" is logged as entity "lamp1", verb "on",
			// outcome Rejected.
			string eventCode = outcome.Entity?.Code ?? request.Code;
			string verb = outcome.Command ?? request.Command ?? "execute";
			activityLog.Write(new UserActivityEvent(BusinessObject.ActivitySources.Integration,
				UserActivityNaming.Format(eventCode, verb))
			{
				Entity = eventCode,
				Verb = verb,
				ApiId = apiId,
				Outcome = outcome.Error is null
					? BusinessObject.ActivityOutcomes.Accepted
					: BusinessObject.ActivityOutcomes.Rejected
			});
		}
		return outcome;
	}

	private static async Task<ExecuteOutcome> ExecuteCommand(
		int apiId,
		IntegrationExecuteRequest request,
		IntegrationApiState state,
		IEntityCatalogManager entityCatalog,
		ILogger log)
	{
		// The rate limit is checked before any validation, so malformed requests are subject to it
		// as well.
		if (!state.TryAcquireExecute(apiId))
		{
			// Dropped, not queued.
			log.LogWarning("Integration API key {ApiId} exceeded the execute rate limit; command for {Code} dropped",
				apiId, request.Code);
			return new ExecuteOutcome(StatusCodes.Status429TooManyRequests,
				"Execute rate limit exceeded; slow down.", null, null);
		}

		if (string.IsNullOrWhiteSpace(request.Code))
		{
			return new ExecuteOutcome(StatusCodes.Status400BadRequest, "code is required.", null, null);
		}

		PluginEntity? entity = await state.FindEntity(request.Code);
		if (entity is null)
		{
			return new ExecuteOutcome(StatusCodes.Status404NotFound,
				$"Unknown entity code '{request.Code}'.", null, null);
		}

		// On failure the resolved entity is still returned, so the activity log records its
		// canonical code.
		if (!IntegrationWire.TryBuildCommand(request, entity, out PluginEntityCommand command, out string error))
		{
			return new ExecuteOutcome(StatusCodes.Status400BadRequest, error, entity, null);
		}

		// Playback options depend on the built command type and may come back null; the debug log
		// below tolerates that.
		if (!IntegrationWire.TryBuildPlayback(request, entity, command.Type, out EntityPlaybackOptions? playback, out error))
		{
			return new ExecuteOutcome(StatusCodes.Status400BadRequest, error, entity, null);
		}

		log.LogDebug("Integration execute key={ApiId} code={Code} command={Command} level={Level} choice={Choice} loop={Loop} fadeIn={FadeInMs} fadeOut={FadeOutMs}",
			apiId, entity.Code, command.Type, command.Level, command.Choice, playback?.Loop, playback?.FadeInMs, playback?.FadeOutMs);
		// The handler waits for the catalog's Execute before reporting 202 Accepted.
		await entityCatalog.Execute(entity.Code, command, playback);
		// The reported command name comes from the built command type, not from the raw request
		// text.
		return new ExecuteOutcome(StatusCodes.Status202Accepted, null, entity, IntegrationWire.CommandName(command.Type));
	}

	// ---- Events ---------------------------------------------------------------

	private static async Task Events(
		HttpContext context,
		[FromServices] IntegrationApiState state,
		[FromServices] IEntityCatalogManager entityCatalog,
		[FromServices] IConfigManager configManager,
		[FromServices] ILoggerFactory loggerFactory,
		[FromServices] IUserActivityLog activityLog)
	{
		// The logger uses the session's category, so the handler's and the session's messages
		// share one category.
		ILogger log = loggerFactory.CreateLogger(typeof(IntegrationEventSession));
		int? apiId = GetApiId(context.User);
		if (apiId is null)
		{
			// Unlike the other rejections, this one sets only the status and writes no JSON body.
			context.Response.StatusCode = StatusCodes.Status401Unauthorized;
			return;
		}

		if (!context.WebSockets.IsWebSocketRequest)
		{
			await WriteError(context, StatusCodes.Status400BadRequest, "This endpoint requires a WebSocket upgrade.");
			return;
		}

		// The actual per-key limit is enforced inside TryAddConnection; the error message text
		// carries its own literal count.
		if (!state.TryAddConnection(apiId.Value))
		{
			await WriteError(context, StatusCodes.Status429TooManyRequests,
				$"This API key already has {8} event-stream connections open.");
			return;
		}

		// The try starts only after a slot has been reserved, so the finally releases exactly that
		// slot, including when accepting the socket fails.
		try
		{
			using WebSocket socket = await context.WebSockets.AcceptWebSocketAsync();
			// The logged count includes this connection.
			log.LogDebug("Integration event stream opened key={ApiId} remote={Remote} connections={Count}",
				apiId, context.Connection.RemoteIpAddress, state.ConnectionCount(apiId.Value));
			IntegrationEventSession session = new IntegrationEventSession(
				socket, apiId.Value, state, entityCatalog, configManager, log, activityLog);
			// Run is bound to the request's abort token; the using declaration disposes the socket
			// once Run returns or throws.
			await session.Run(context.RequestAborted);
		}
		catch (Exception ex) when (ex is OperationCanceledException || context.RequestAborted.IsCancellationRequested)
		{
			// The client going away ends the connection quietly.
		}
		catch (Exception ex)
		{
			// Other failures are logged at debug level and not rethrown, since the response has
			// already been upgraded.
			log.LogDebug(ex, "Integration event stream for key {ApiId} ended with an error", apiId);
		}
		finally
		{
			// The count is read again after release so the closing log shows the remaining
			// connections.
			state.RemoveConnection(apiId.Value);
			log.LogDebug("Integration event stream closed key={ApiId} connections={Count}",
				apiId, state.ConnectionCount(apiId.Value));
		}
	}

	/// <summary>Builds the state models for the given codes, skipping any whose state is gone.</summary>
	internal static List<IntegrationStateModel> SnapshotStates(IEnumerable<string> codes, IEntityCatalogManager entityCatalog)
	{
		// Results keep the order of the given codes; a code whose state is null contributes
		// nothing, so an empty input or no known states gives an empty list.
		List<IntegrationStateModel> states = new List<IntegrationStateModel>();
		foreach (string code in codes)
		{
			PluginEntityState? entityState = entityCatalog.GetState(code);
			if (entityState is not null)
			{
				states.Add(IntegrationWire.ToState(entityState));
			}
		}
		return states;
	}

	// ---- Helpers --------------------------------------------------------------

	internal sealed record ExecuteOutcome(int StatusCode, string? Error, PluginEntity? Entity, string? Command);

	/// <summary>
	/// The claim value is parsed with int.TryParse: "42" gives 42, while a missing claim or "abc"
	/// gives null.
	/// </summary>
	private static int? GetApiId(ClaimsPrincipal principal) =>
		int.TryParse(principal.FindFirst("api_id")?.Value, out int id) ? id : null;

	private static IResult Json<T>(T value) =>
		Results.Json(value, IntegrationWire.JsonOptions);

	/// <summary>
	/// Every error response shares the IntegrationErrorModel shape and the wire JSON options.
	/// </summary>
	private static IResult Error(int statusCode, string message) =>
		Results.Json(new IntegrationErrorModel { Error = message }, IntegrationWire.JsonOptions, statusCode: statusCode);

	/// <summary>
	/// Used by the events handler, which returns a plain Task and so cannot return an IResult.
	/// </summary>
	private static Task WriteError(HttpContext context, int statusCode, string message)
	{
		context.Response.StatusCode = statusCode;
		return context.Response.WriteAsJsonAsync(new IntegrationErrorModel { Error = message }, IntegrationWire.JsonOptions);
	}

	/// <summary>
	/// Returns the first value that is not null or whitespace, for example ("", " ", "host") gives
	/// "host"; if all are blank it returns an empty string.
	/// </summary>
	private static string FirstNonEmpty(params string[] values) =>
		values.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x)) ?? string.Empty;

	private static string? NullIfEmpty(string? value) =>
		string.IsNullOrWhiteSpace(value) ? null : value;

	/// <summary>
	/// Math.Round defaults to rounding half to even, so 2.25 becomes 2.2 and 2.35 becomes 2.4.
	/// </summary>
	private static double Round1(double value) => Math.Round(value, 1);

	/// <summary>
	/// Null passes through unchanged, so an unreported sensor stays absent instead of becoming 0.
	/// </summary>
	private static double? Round1(double? value) =>
		value is null ? null : Math.Round(value.Value, 1);
}

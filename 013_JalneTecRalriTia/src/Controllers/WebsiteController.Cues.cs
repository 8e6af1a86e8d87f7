using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Reactive.Concurrency;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using WebModel = JalneTec.RalriTia.WebModel;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.Extensions;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.Models;
using System.Reflection.PortableExecutable;

namespace JalneTec.RalriTia.Controllers
{
	public partial class WebsiteController : ControllerBase
	{
		/// <summary>
		/// Optional services are resolved from the provider, not the constructor list. Services
		/// resolved with GetRequiredService throw at construction if unregistered, so every request
		/// to this controller fails when one is missing.
		/// </summary>
		public WebsiteController(ILogger<WebsiteController> logger,
			IJWTManagerRepository jwtManager,
			IIoManager ioManager,
			IConfigManager configManager,
			IStorageManager storageManager,
			PortOperationManager portOperationManager,
			IAudioManager audioManager,
			IOutputManager outputManager,
			IScheduler scheduler,
			JalneTec.WelvaLio.Contract.IRecordManager recordManager,
			IBackupManager backupManager,
			WebServiceClient webServiceClient,
			IFixtureManager fixtureManager,
			IFixtureControlWebService fixtureControlWebService,
			IServiceProvider serviceProvider)
		{
			log = logger;
			this.jwtManager = jwtManager;
			this.ioManager = ioManager;
			this.configManager = configManager;
			this.storageManager = storageManager;
			this.scheduler = scheduler;
			this.portOperationManager = portOperationManager;
			this.audioManager = audioManager;
			this.outputManager = outputManager;
			this.backupManager = backupManager;
			this.recordManager = recordManager;
			this.webServiceClient = webServiceClient;
			this.fixtureManager = fixtureManager;
			this.fixtureControlWebService = fixtureControlWebService;
			this.lifetimeControl = serviceProvider.GetRequiredService<ILifetimeControl>();
			this.velopack = serviceProvider.GetRequiredService<IVelopackUpdateService>();
			this.recoveryManager = serviceProvider.GetRequiredService<IRecoveryManager>();
			this.mqttManager = serviceProvider.GetRequiredService<IMqttManager>();
			this.mdnsService = serviceProvider.GetRequiredService<MdnsService>();
			this.networkDiscovery = serviceProvider.GetRequiredService<Services.Discovery.NetworkDiscoveryService>();
			this.linkedUnitRegistry = serviceProvider.GetRequiredService<Services.LinkedUnits.LinkedUnitRegistry>();
			this.timelineHoldCoordinator = serviceProvider.GetRequiredService<ITimelineHoldCoordinator>();
			this.pluginOutputRegistry = serviceProvider.GetRequiredService<Services.PluginOutputRegistry>();
			this.factoryResetManager = serviceProvider.GetRequiredService<IFactoryResetManager>();
			this.statisticsService = serviceProvider.GetRequiredService<Services.DmxStatisticsService>();
			this.playbackFaderController = serviceProvider.GetRequiredService<IPlaybackFaderController>();
			this.musicModeManager = serviceProvider.GetRequiredService<IMusicModeManager>();

			// GetService returns null when unregistered, so screenshotProvider and sessionManager
			// may be null and callers must check before use.
			this.screenshotProvider = serviceProvider.GetService<IScreenshotProvider>();
			this.sessionManager = serviceProvider.GetService<ISessionManager>();
		}

		[HttpGet("/api/[controller]/controlvalue/{id}")]
		[AnyAuthenticatedUser]
		public async Task<WebModel.ItemResponse> GetControlValue([FromRoute] int id)
		{
			ControlValue controlValue;
			// Id 0 means "new": an unsaved template with the next free code is returned and
			// nothing is stored. PluginName is filled in only when exactly one backend is
			// registered; with none or several it stays empty for the user to choose.
			if (id == 0)
			{
				var backends = HttpContext.RequestServices.GetRequiredService<Services.PluginControlValueRegistry>().GetNames();
				controlValue = new ControlValue {
					IsSaved = false,
					Code = await storageManager.GetNextControlValueCode(),
					Name = "New Control Value",
					Kind = ControlValueKinds.Param,
					PluginName = backends.Count == 1 ? backends[0] : string.Empty,
					ControlId = string.Empty,
				};
			}
			else
			{
				controlValue = await storageManager.GetControlValue(id);
			}

			var retVal = WebModel.Transform.ControlValueToWeb(configManager.CurrentHostConfig.DisplayTimeZoneInfo, controlValue);
			return new WebModel.ItemResponse(retVal);
		}

		[HttpPost("/api/[controller]/controlvalue/{id}")]
		[RequiresPermission(UserPermissions.EditControlValue)]
		public async Task<WebModel.SaveResponse<int>> SaveControlValue([FromRoute] int id, [FromBody] WebModel.ControlValueModel model)
		{
			// Saving loads the existing record and overwrites it from the model, so IsSaved is set
			// to true here after the transform, in case the model carries a different value.
			var controlValue = id == 0 ? new ControlValue() : await storageManager.GetControlValue(id);
			WebModel.Transform.ControlValue(model, controlValue);
			controlValue.IsSaved = true;
			var retVal = await storageManager.SaveControlValue(controlValue);
			return new WebModel.SaveResponse(retVal, configManager.CurrentHostConfig.DisplayTimeZoneInfo);
		}

		[HttpDelete("/api/[controller]/controlvalue/{id}")]
		[RequiresPermission(UserPermissions.DeleteControlValue)]
		public async Task<WebModel.EmptyResponse> DeleteControlValue([FromRoute] int id)
		{
			// Repeats the permission already required by the attribute, so removing the attribute
			// still leaves deletion guarded.
			var user = await ValidateUser(false);
			if (!user.HasPermission(UserPermissions.DeleteControlValue))
				throw new UnauthorizedAccessException();
			// The result is discarded; the lookup runs before the delete so a bad id is handled by
			// GetControlValue before any deletion is attempted.
			_ = await storageManager.GetControlValue(id);
			await storageManager.DeleteControlValue(id);
			return new WebModel.EmptyResponse();
		}

		/// <summary>
		/// Gets user id from claims and gets full User from database if they are not a guest. 
		/// Guard against spoooofed/out of date claims by verifying that the database credentials changed timestamp is the same as the claim, and we don't allow this request if they aren't
		/// </summary>
		async Task<User> ValidateUser(bool guestIsOk = false)
		{
			// A user already attached to the request context is returned first, so the claim
			// parsing and database lookup below only run when it is absent.
			var user = HttpContext.TryGetAuthenticatedUser();
			if (user != null)
				return user;
			if (HttpContext.User.Identity?.IsAuthenticated != true)
			{
				if (guestIsOk)
					return null;
				throw new UnauthorizedAccessException();
			}
			var name = HttpContext.User.Identity.Name;
			// Only identities named "USR" followed by an integer resolve to a user; any other
			// authenticated name is rejected. For "USR42", name[3..] is "42" and userId is 42. A
			// non-numeric suffix makes int.Parse throw FormatException instead of
			// UnauthorizedAccessException.
			if (name.StartsWith("USR"))
			{
				int userId = int.Parse(name[3..]);
				// Local-only principals are looked up through ILocalOperations, all others through
				// storage, so the same id can resolve to different user stores.
				var dbUser = HttpContext.User.IsLocalOnly()
					? await HttpContext.RequestServices.GetRequiredService<ILocalOperations>().GetLocalUser(userId)
					: await storageManager.GetUser(userId);
				// Credential-timestamp check guards against spoofed/stale claims.
				if (!HttpContext.User.HasValidCredentialTimestamp(dbUser?.CredentialsChanged))
				{
					// With guestIsOk a failed timestamp check yields null, the same as an
					// unauthenticated caller, so callers passing true must handle a null user.
					if (guestIsOk)
						return null;
					throw new UnauthorizedAccessException();
				}
				return dbUser;
			}
			throw new UnauthorizedAccessException();
		}

		/// <summary>
		/// Gets list of all Cues
		/// </summary>
		/// <returns>The Cues list</returns>
		[HttpGet("/api/[controller]/cue/list")]
		[AnyAuthenticatedUser]
		public async Task<WebModel.ListResponse> ListCues()
		{
			User user = await ValidateUser(false);
			// Users without AccessOnlyAdminItems get the list with applyListMap set, so the listing can
			// differ per permission.
			bool applyListMap = !user.HasPermission(UserPermissions.AccessOnlyAdminItems);
			var listItems = await storageManager.ListCues(applyListMap);
			// The total count is the length of the returned list, so it always equals the number
			// of items sent.
			return new WebModel.ListResponse(
				listItems.Select(x => WebModel.Transform.SearchCueToWeb(x)).ToList(),
				listItems.Count
			);
		}

		/// <summary>
		/// Returns the cue-validation defaults
		/// </summary>
		[HttpGet("/api/[controller]/cue/defaults")]
		[AnyAuthenticatedUser]
		public WebModel.ItemResponse GetCueDefaults()
		{
			return new WebModel.ItemResponse(new WebModel.CueDefaultsModel
			{
				CueLoop = storageManager.DefaultCueLoop,
				CueFadeInDurationMS = storageManager.DefaultCueFadeInDurationMS,
				CueFadeOutDurationMS = storageManager.DefaultCueFadeOutDurationMS,
			});
		}

		/// <summary>
		/// Updates the cue-validation defaults and persists them so they survive a server restart
		/// </summary>
		[HttpPost("/api/[controller]/cue/defaults")]
		[RequiresPermission(UserPermissions.EditCue)]
		public async Task<WebModel.EmptyResponse> SaveCueDefaults([FromBody] WebModel.CueDefaultsModel model)
		{
			storageManager.DefaultCueLoop = model.CueLoop;
			storageManager.DefaultCueFadeInDurationMS = model.CueFadeInDurationMS;
			storageManager.DefaultCueFadeOutDurationMS = model.CueFadeOutDurationMS;
			// The defaults are set in memory first and then persisted. If SaveSystemState throws,
			// the new values stay active until restart but are not stored.
			await storageManager.SaveSystemState();
			return new WebModel.EmptyResponse();
		}

		/// <summary>
		/// Gets the details of a cue
		/// </summary>
		/// <returns>The cue</returns>
		[HttpGet("/api/[controller]/cue/{id}")]
		[AnyAuthenticatedUser]
		public async Task<WebModel.ItemResponse> GetCue([FromRoute] int id)
		{
			var retVal = await GetCueModel(id);
			return new WebModel.ItemResponse(retVal);
		}

		async Task<WebModel.CueModel> GetCueModel(int id)
		{
			var cue = await storageManager.GetCue(id);
			// The editor needs the bound sound.
			BusinessObject.Sound boundSound = null;
			// The sound is loaded only when the cue has one bound; otherwise null is passed to the
			// transform.
			if (cue.SoundId.HasValue)
				boundSound = await storageManager.GetSound(cue.SoundId.Value);
			// Flag compressed cue files for the editor.
			var isCompressed = cue.CueType == CueTypes.Capture
				&& Cue.IsCompressedCueFileName(storageManager.GetCueFullFileName(cue.CueId, cue.CueType));
			return WebModel.Transform.CueToWeb(configManager.CurrentHostConfig.DisplayTimeZoneInfo, cue,
				null, boundSound, isCompressed);
		}

		/// <summary>
		/// Compresses a file cue's audio file, returning the refreshed cue.
		/// </summary>
		[HttpPut("/api/[controller]/cue/{id}/compress")]
		[RequiresPermission(UserPermissions.ProcessCues)]
		[UserActivities.UserActivity("Cue", "Compress")]
		public async Task<WebModel.ItemResponse> CompressCue([FromRoute] int id)
		{
			return await ChangeCueContentForm(id, compress: true);
		}

		/// <summary>
		/// Decompresses a compressed file cue, returning the refreshed cue.
		/// </summary>
		[HttpPut("/api/[controller]/cue/{id}/decompress")]
		[RequiresPermission(UserPermissions.ProcessCues)]
		[UserActivities.UserActivity("Cue", "Decompress")]
		public async Task<WebModel.ItemResponse> DecompressCue([FromRoute] int id)
		{
			return await ChangeCueContentForm(id, compress: false);
		}

		async Task<WebModel.ItemResponse> ChangeCueContentForm(int id, bool compress)
		{
			var cue = await storageManager.GetCue(id);
			if (cue == null)
				throw new ArgumentException($"Cue {id} not found");
			await storageManager.ProcessCue(cue, compress ? CueProcessTypes.Compress : CueProcessTypes.Decompress);
			var retVal = await GetCueModel(id);
			return new WebModel.ItemResponse(retVal);
		}

		/// <summary>
		/// Remaps the cue's slot ids using the supplied mapping, returning the refreshed cue.
		/// </summary>
		[HttpPut("/api/[controller]/cue/{id}/remap")]
		[RequiresPermission(UserPermissions.ProcessCues)]
		[JalneTec.RalriTia.UserActivities.UserActivity("Cue", "Remap Slot Ids")]
		public async Task<WebModel.ItemResponse> RemapCueSlotIds([FromRoute] int id, [FromBody] WebModel.CueRemapSlotIdsModel model)
		{
			var cue = await storageManager.GetCue(id);
			if (cue == null)
				throw new ArgumentException($"Cue {id} not found");
			// The mapping from the body is passed through unchanged to the remap process.
			await storageManager.ProcessCue(cue, CueProcessTypes.RemapCosmosIds, model.Mapping);
			var retVal = await GetCueModel(id);
			return new WebModel.ItemResponse(retVal);
		}

		/// <summary>
		/// Updates a cue
		/// </summary>
		/// <returns>Flag indicating whether or not operation was successful and an error message if not</returns>
		[HttpPost("/api/[controller]/cue/{id}")]
		[RequiresPermission(UserPermissions.EditCue)]
		public async Task<WebModel.SaveResponse<int>> SaveCue([FromRoute] int id, [FromBody] WebModel.CueModel model)
		{
			var user = await ValidateUser(false);
			// Same double check as DeleteControlValue: the attribute and an explicit permission
			// test must both pass.
			if (!user.HasPermission(UserPermissions.EditCue))
				throw new UnauthorizedAccessException();
			var cue = await storageManager.GetCue(id);
			WebModel.Transform.Cue(model, cue);
			var newCueId = await storageManager.SaveCue(cue);
			return new WebModel.SaveResponse(newCueId, configManager.CurrentHostConfig.DisplayTimeZoneInfo);
		}

		/// <summary>
		/// Clones a cue
		/// </summary>
		/// <returns>Flag indicating whether or not operation was successful and an error message if not</returns>
		[HttpPost("/api/[controller]/cue/{id}/clone")]
		[RequiresPermission(UserPermissions.EditCue)]
		public async Task<WebModel.SaveResponse<int>> CloneCue([FromRoute] int id)
		{
			var user = await ValidateUser(false);
			if (!user.HasPermission(UserPermissions.EditCue))
				throw new UnauthorizedAccessException();
			var newCueId = await storageManager.CloneCue(id);
			return new WebModel.SaveResponse(newCueId, configManager.CurrentHostConfig.DisplayTimeZoneInfo);
		}

		/// <summary>
		/// Deletes a Cue
		/// </summary>
		/// <returns>Flag indicating whether or not operation was successful and an error message if not</returns>
		[HttpDelete("/api/[controller]/cue/{id}")]
		[RequiresPermission(UserPermissions.DeleteCue)]
		public async Task<WebModel.EmptyResponse> DeleteCue([FromRoute] int id)
		{
			var user = await ValidateUser(false);
			if (!user.HasPermission(UserPermissions.DeleteCue))
				throw new UnauthorizedAccessException();
			// The lookup runs before DeleteCue, so a missing id is handled by GetCue before
			// deletion.
			await storageManager.GetCue(id);
			await storageManager.DeleteCue(id);
			return new WebModel.EmptyResponse();
		}

		/// <summary>
		/// Play a cue
		/// </summary>
		/// <returns>Flag indicating whether or not operation was successful and an error message if not</returns>
		[HttpPut("/api/[controller]/cue/{id}/play")]
		[AnyAuthenticatedUser]
		public async Task<WebModel.EmptyResponse> PlayCue([FromRoute] int id)
		{
			// Starts the cue with no overrides and a zero argument, the same call ResumeCue falls
			// back to.
			await storageManager.PlayCue(id, null, null, null, 0, false, null, null);
			return new WebModel.EmptyResponse();
		}

		/// <summary>
		/// Play a cue starting from a time
		/// </summary>
		/// <returns>Flag indicating whether or not operation was successful and an error message if not</returns>
		[HttpPut("/api/[controller]/cue/{id}/jump")]
		[AnyAuthenticatedUser]
		public async Task<WebModel.ItemResponse> JumpCue([FromRoute] int id, double posMS)
		{
			// Seek tries the running playback first. If the cue is not playing, the result is
			// false and the cue is started at posMS instead. posMS comes from the query string,
			// not the route.
			var jumpData = portOperationManager.JumpToPosition(PlayingDataTypes.Cue, id, new Milliseconds(posMS));
			if (jumpData.success == false)
				await storageManager.PlayCue(id, null, null, null, 0, false, new Milliseconds(posMS), null);
			// Playback state changed outside storage, so web clients are told to refresh after
			// every transport command.
			storageManager.TriggerWebClientUpdate();
			log.LogDebug("New Cue Seek Id is {SeekId}", jumpData.seekId);
			// The seekId from JumpToPosition is returned even when the fallback PlayCue started
			// the cue.
			return new WebModel.ItemResponse(jumpData.seekId);
		}

		/// <summary>
		/// Stop playing a cue
		/// </summary>
		/// <returns>Flag indicating whether or not operation was successful and an error message if not</returns>
		[HttpPut("/api/[controller]/cue/{id}/stop")]
		[AnyAuthenticatedUser]
		public WebModel.EmptyResponse StopCue([FromRoute] int id)
		{
			portOperationManager.Stop(PlayingDataTypes.Cue, id);
			storageManager.TriggerWebClientUpdate();
			return new WebModel.EmptyResponse();
		}

		/// <summary>
		/// Pause playing a cue
		/// </summary>
		/// <returns>Flag indicating whether or not operation was successful and an error message if not</returns>
		[HttpPut("/api/[controller]/cue/{id}/pause")]
		[AnyAuthenticatedUser]
		public WebModel.EmptyResponse PauseCue([FromRoute] int id)
		{
			portOperationManager.Pause(PlayingDataTypes.Cue, id);
			storageManager.TriggerWebClientUpdate();
			return new WebModel.EmptyResponse();
		}

		[HttpPut("/api/[controller]/cue/{id}/resume")]
		[AnyAuthenticatedUser]
		public async Task<WebModel.EmptyResponse> ResumeCue([FromRoute] int id)
		{
			// Resume returns false when nothing is paused; the cue is then started from the
			// beginning, so resume on a stopped cue behaves like play.
			if (!portOperationManager.Resume(PlayingDataTypes.Cue, id))
				await storageManager.PlayCue(id, null, null, null, 0, false, null, null);
			storageManager.TriggerWebClientUpdate();
			return new WebModel.EmptyResponse();
		}

		/// <summary>
		/// Returns the waveform peaks for a file-playback cue. Returns 204 when no peaks are
		/// available; 404 when the cue doesn't exist.
		/// </summary>
		[HttpGet("/api/[controller]/cue/{id}/waveform")]
		[AnyAuthenticatedUser]
		[JalneTec.RalriTia.UserActivities.NoUserActivity]
		public async Task<IActionResult> GetCueWaveform([FromRoute] int id)
		{
			var cue = await storageManager.GetCue(id);
			// The cue is checked first so that a missing cue gives 404, while an existing cue
			// without peaks gives 204.
			if (cue == null)
				return new NotFoundResult();
			var path = await storageManager.EnsureCueWaveformPeaks(id);
			if (path == null)
				return new NoContentResult();
			// Surface the content hash as an ETag
			Microsoft.Net.Http.Headers.EntityTagHeaderValue etag = null;
			// The hash is wrapped in quotes because an entity tag must be a quoted string. With no
			// hash, no ETag is sent and clients cannot revalidate.
			if (!string.IsNullOrEmpty(cue.ContentHash))
				etag = new Microsoft.Net.Http.Headers.EntityTagHeaderValue("\"" + cue.ContentHash + "\"");
			return PhysicalFile(path, "application/octet-stream", lastModified: null, entityTag: etag);
		}

		/// <summary>
		/// Downloads a Backup Document for the cue
		/// </summary>
		[HttpGet("/api/[controller]/cue/{id}/backup")]
		[RequiresPermission(UserPermissions.CreateLocalBackup)]
		public async Task<IActionResult> GetCueBackup([FromRoute] int id)
		{
			var user = await ValidateUser(false);
			if (!user.HasPermission(UserPermissions.CreateLocalBackup))
				throw new UnauthorizedAccessException();
			var cueExists = await storageManager.GetCue(id);
			if (cueExists == null)
				return new NotFoundResult();
			// The download name adds the product file name to the backup's own file name, for
			// example product-name plus "-" plus the backup file.
			var backupFile = await storageManager.CreateCueBackup(id);
			return PhysicalFile(backupFile, "application/octet-stream", $"{configManager.GetProductFileName()}-{Path.GetFileName(backupFile)}");
		}

		/// <summary>
		/// Downloads a Backup Document for all the cues
		/// </summary>
		[HttpGet("/api/[controller]/cue/backup")]
		[RequiresPermission(UserPermissions.CreateLocalBackup)]
		public async Task<IActionResult> GetAllCueBackup()
		{
			var user = await ValidateUser(false);
			if (!user.HasPermission(UserPermissions.CreateLocalBackup))
				throw new UnauthorizedAccessException();
			// With no id, all cues are exported into a single backup file.
			var backupFile = await storageManager.CreateCueBackup();
			return PhysicalFile(backupFile, "application/octet-stream", $"{configManager.GetProductFileName()}-{Path.GetFileName(backupFile)}");
		}

		/// <summary>
		/// Stop current File or Cue playback
		/// </summary>
		/// <returns>Flag indicating whether or not operation was successful and an error message if not</returns>
		[HttpPut("/api/[controller]/cuecontrol/stop")]
		[AnyAuthenticatedUser]
		public async Task<WebModel.EmptyResponse> StopCuePlayback()
		{
			// Stops whatever file or cue is playing, not a specific id; the false argument is
			// passed through unchanged.
			await storageManager.StopFilePlayback(false);
			return new WebModel.EmptyResponse();
		}
	}
}

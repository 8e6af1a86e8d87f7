/*
 * Serves the web API for timelines (editing, cloning, deleting and playback control), plus the
 * permission, user and role management screens. Editing and management endpoints first call
 * ValidateUser and check the named permission on the returned user, throwing
 * UnauthorizedAccessException if it is missing. They then load the stored object, or create one
 * when the id is 0, copy the web model onto it through Transform, and save it through
 * storageManager. Before starting playback, play and jump ask the optional ITimecodeChaseService
 * for a refusal message; resume asks it only after checking for a hold and for a chase join. Both
 * timeline save paths pass through NormalizeEventAudioRouting before storage.
 */
using ErrorResponse = JalneTec.RalriTia.WebModel.ErrorResponse;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Timeline = JalneTec.RalriTia.BusinessObject.Timeline;
using TimelineEvent = JalneTec.RalriTia.BusinessObject.TimelineEvent;
using Humanizer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Controllers
{
	public partial class WebsiteController : Microsoft.AspNetCore.Mvc.ControllerBase
	{
		[HttpGet("/api/[controller]/timecode")]
		[AnyAuthenticatedUser]
		[NoUserActivity]
		public ItemResponse GetTimecode()
		{
			// GetService returns null when no clock is registered; the endpoint then answers with
			// Success = false instead of failing the request.
			var clock = HttpContext.RequestServices.GetService<ITimecodeClock>();
			if (clock == null) return new ItemResponse { Success = false };
			return new ItemResponse(clock.Snapshot);
		}

		[HttpGet("/api/[controller]/timeline/list")]
		[AnyAuthenticatedUser]
		public async Task<ListResponse> ListTimelines()
		{
			var watchedUser = await ValidateUser(false);
			var hasControlPermissions = watchedUser.HasPermission(UserPermissions.AccessOnlyAdminItems);
			// Users without AccessOnlyAdminItems get the list filtered by passing true; holders of
			// that permission see every timeline.
			var timelines = await storageManager.ListTimelines(!hasControlPermissions);
			// The total count is the size of the already filtered list, so clients without the
			// permission never see a count that includes hidden timelines.
			return new ListResponse(timelines.Select(x => Transform.SearchTimelineToWeb(x)).ToList(), timelines.Count);
		}

		[HttpGet("/api/[controller]/timeline/{id}")]
		[RequiresLicense(LicensedFeature.Timelines)]
		[AnyAuthenticatedUser]
		public async Task<ItemResponse> GetTimeline([FromRoute] int id)
		{
			Timeline item;
			// An id of 0 returns an unsaved template without touching stored timelines, apart from
			// reserving the next code; DurationMS = 10000 gives a 10 second timeline with no
			// events.
			if (id == 0)
			{
				item = new Timeline
				{
					IsSaved = false,
					Code = await storageManager.GetNextTimelineCode(),
					Name = "New Timeline",
					DurationMS = 10000,
					Events = new List<TimelineEvent>(),
					Loop = 1,
					Priority = 100,
				};
			}
			else
			{
				item = await storageManager.GetTimeline(id);
			}

			// Time values are rendered in the host's configured display time zone, not the
			// server's local zone.
			var timelineModel = Transform.TimelineToWeb(configManager.CurrentHostConfig.DisplayTimeZoneInfo, item);
			return new ItemResponse(timelineModel);
		}

		[HttpPost("/api/[controller]/timeline/{id}")]
		[RequiresLicense(LicensedFeature.Timelines)]
		[RequiresPermission(UserPermissions.EditTimeline)]
		public async Task<SaveResponse<int>> SaveTimeline([FromRoute] int id, [FromBody] TimelineModel model)
		{
			var watchedUser = await ValidateUser(false);
			// The permission is checked again on the user returned by ValidateUser; a failure
			// throws UnauthorizedAccessException.
			if (!watchedUser.HasPermission(UserPermissions.EditTimeline))
				throw new UnauthorizedAccessException();

			Timeline timeline;
			if (id == 0)
			{
				timeline = new Timeline();
			}
			else
			{
				timeline = await storageManager.GetTimeline(id);
			}

			// Order matters: Transform copies the incoming model onto the entity, normalisation
			// then clears routing the model may have set on non-Sound events, and only then is the
			// result saved.
			Transform.Timeline(model, timeline);
			NormalizeEventAudioRouting(timeline);
			await storageManager.SaveTimeline(timeline);

			// TimelineId is read after SaveTimeline, so for a new timeline it reflects any id the
			// save assigns.
			return new SaveResponse<int>(timeline.TimelineId);
		}

		[HttpPost("/api/[controller]/timeline/{id}/clone")]
		[RequiresLicense(LicensedFeature.Timelines)]
		[RequiresPermission(UserPermissions.EditTimeline)]
		public async Task<SaveResponse<int>> CloneTimeline([FromRoute] int id)
		{
			var watchedUser = await ValidateUser(false);
			if (!watchedUser.HasPermission(UserPermissions.EditTimeline))
				throw new UnauthorizedAccessException();

			var newId = await storageManager.CloneTimeline(id);

			return new SaveResponse(newId, configManager.CurrentHostConfig.DisplayTimeZoneInfo);
		}

		[HttpPost("/api/[controller]/timeline/{id}/events")]
		[RequiresLicense(LicensedFeature.Timelines)]
		[RequiresPermission(UserPermissions.EditTimeline)]
		public async Task<EmptyResponse> SaveTimelineEvents([FromRoute] int id, [FromBody] List<TimelineEventModel> events)
		{
			var watchedUser = await ValidateUser(false);
			if (!watchedUser.HasPermission(UserPermissions.EditTimeline))
				throw new UnauthorizedAccessException();

			// A missing timeline stops the request with ArgumentException before any events are
			// replaced.
			var timeline = await storageManager.GetTimeline(id);
			if (timeline == null)
				throw new ArgumentException($"Timeline with id {id} not found");

			// The posted list replaces all events; any event left out of the request is dropped on
			// save, and an empty list clears the timeline.
			timeline.Events = events.Select(e => Transform.TimelineEvent(e)).ToList();
			// Same normalisation as SaveTimeline, so both save paths store routing only on
			// Sound events.
			NormalizeEventAudioRouting(timeline);
			await storageManager.SaveTimeline(timeline);

			return new EmptyResponse();
		}

		[HttpDelete("/api/[controller]/timeline/{id}")]
		[RequiresLicense(LicensedFeature.Timelines)]
		[RequiresPermission(UserPermissions.DeleteTimeline)]
		public async Task<EmptyResponse> DeleteTimeline([FromRoute] int id)
		{
			var watchedUser = await ValidateUser(false);
			if (!watchedUser.HasPermission(UserPermissions.DeleteTimeline))
				throw new UnauthorizedAccessException();

			await storageManager.GetTimeline(id);

			await storageManager.DeleteTimeline(id);

			return new EmptyResponse();
		}

		[HttpPut("/api/[controller]/timeline/{id}/play")]
		[RequiresLicense(LicensedFeature.Timelines)]
		[AnyAuthenticatedUser]
		public async Task<IActionResult> PlayTimeline([FromRoute] int id)
		{
			// A refusal is sent as an ErrorResponse with code 400 inside an HTTP 200 result, so
			// clients must inspect the body; when no chase service is registered, playback always
			// proceeds.
			var refusal = GetTimecodePlayRefusal(id);
			if (refusal != null)
				return Ok(new ErrorResponse(400, refusal));
			await storageManager.PlayTimeline(id);
			return Ok(new EmptyResponse());
		}

		[HttpPut("/api/[controller]/timeline/{id}/jump")]
		[RequiresLicense(LicensedFeature.Timelines)]
		[AnyAuthenticatedUser]
		public async Task<IActionResult> JumpTimeline([FromRoute] int id, double posMS)
		{
			var refusal = GetTimecodePlayRefusal(id);
			if (refusal != null)
				return Ok(new ErrorResponse(400, refusal));
			// The requested offset is wrapped in Milliseconds and playback restarts there; the
			// returned seek id is logged and handed back to the client.
			var seekId = await storageManager.PlayTimeline(id, new Milliseconds(posMS));
			storageManager.TriggerWebClientUpdate();
			log.LogDebug("New Timeline Seek Id is {SeekId}", seekId);
			return Ok(new ItemResponse(seekId));
		}

		[HttpPut("/api/[controller]/timeline/{id}/stop")]
		[RequiresLicense(LicensedFeature.Timelines)]
		[AnyAuthenticatedUser]
		public EmptyResponse StopTimeline([FromRoute] int id)
		{
			// Stopping goes straight to the port operation manager, then web clients are told to
			// refresh their playback state.
			portOperationManager.Stop(PlayingDataTypes.Timeline, id);
			storageManager.TriggerWebClientUpdate();
			return new EmptyResponse();
		}

		[HttpPut("/api/[controller]/timeline/{id}/pause")]
		[RequiresLicense(LicensedFeature.Timelines)]
		[AnyAuthenticatedUser]
		public EmptyResponse PauseTimeline([FromRoute] int id)
		{
			portOperationManager.Pause(PlayingDataTypes.Timeline, id);
			storageManager.TriggerWebClientUpdate();
			return new EmptyResponse();
		}

		[HttpPut("/api/[controller]/timeline/{id}/resume")]
		[RequiresLicense(LicensedFeature.Timelines)]
		[AnyAuthenticatedUser]
		public async Task<IActionResult> ResumeTimeline([FromRoute] int id)
		{
			// Resume tries each case in order: a held timeline is simply released, a chase service
			// may ask to join playback, a chase refusal blocks the request, and otherwise a paused
			// timeline is resumed.
			if (timelineHoldCoordinator.IsHolding(id))
			{
				timelineHoldCoordinator.Release(id);
				storageManager.TriggerWebClientUpdate();
				return Ok(new EmptyResponse());
			}

			// The chase service is optional; when it is null, the join and refusal checks below
			// are skipped.
			var chase = HttpContext.RequestServices.GetService<ITimecodeChaseService>();
			if (chase != null && chase.ShouldJoinOnResume(id))
			{
				await storageManager.PlayTimeline(id);
				storageManager.TriggerWebClientUpdate();
				return Ok(new EmptyResponse());
			}

			var refusal = chase?.GetPlayRefusal(id);
			if (refusal != null)
				return Ok(new ErrorResponse(400, refusal));

			// Resume returns false when nothing could be resumed, for example if the timeline was
			// never paused; playback is then started through PlayTimeline instead.
			if (!portOperationManager.Resume(PlayingDataTypes.Timeline, id))
				await storageManager.PlayTimeline(id);

			storageManager.TriggerWebClientUpdate();
			return Ok(new EmptyResponse());
		}

		/// <summary>
		/// Returns null, meaning play is allowed, when no chase service is registered or when the
		/// service raises no objection.
		/// </summary>
		private string GetTimecodePlayRefusal(int timelineId)
		{
			var chase = HttpContext.RequestServices.GetService<ITimecodeChaseService>();
			return chase?.GetPlayRefusal(timelineId);
		}

		[HttpPut("/api/[controller]/timeline/{id}/release")]
		[RequiresLicense(LicensedFeature.Timelines)]
		[AnyAuthenticatedUser]
		public EmptyResponse ReleaseTimelineHold([FromRoute] int id)
		{
			// Release is called whether or not the timeline is currently holding, and clients are
			// refreshed either way.
			timelineHoldCoordinator.Release(id);
			storageManager.TriggerWebClientUpdate();
			return new EmptyResponse();
		}

		[HttpPut("/api/[controller]/timelinecontrol/stop")]
		[RequiresLicense(LicensedFeature.Timelines)]
		[AnyAuthenticatedUser]
		public async Task<EmptyResponse> StopTimelinePlayback()
		{
			// Stops every timeline at once through storage, regardless of which timeline ids are
			// playing.
			await storageManager.StopAllTimelines();
			return new EmptyResponse();
		}

		/// <summary>
		/// Keeps the rule that only Sound events carry audio routing; every other type is
		/// stored with null.
		/// </summary>
		private static void NormalizeEventAudioRouting(Timeline timeline)
		{
			foreach (var ev in timeline.Events)
			{
				// A Sound event keeps its routing after AudioRoutingResolver.Normalize; any other
				// type, such as a non-sound event posted with routing, has it replaced by null.
				ev.AudioRouting = ev.Type == TimelineEventTypes.Sound
					? Services.AudioRoutingResolver.Normalize(ev.AudioRouting)
					: null;
			}
		}

		[HttpGet("/api/[controller]/permission/list")]
        [RequiresPermission(UserPermissions.UserManagement)]
        public async Task<ListResponse> ListPermissions()
		{
			var watchedUser = await ValidateUser(false);
			if (!watchedUser.HasPermission(UserPermissions.UserManagement))
				throw new UnauthorizedAccessException();

			// Unknown is excluded; each option's value is the upper-cased member name, so
			// EditTimeline gives "EDITTIMELINE", and its label is Humanizer's readable form, which
			// also decides the sort order.
			var responseModel = Enum.GetValues<UserPermissions>().Where(x => x != UserPermissions.Unknown)
				.Select(x => new InputOptionModel<string>(x.ToString().ToUpper(), x.Humanize())).OrderBy(x => x.Label).ToList();
            return new ListResponse(responseModel, responseModel.Count);
        }

        [HttpGet("/api/[controller]/user/list")]
        [RequiresPermission(UserPermissions.UserManagement)]
        public async Task<ListResponse> ListUsers()
		{
			var watchedUser = await ValidateUser(false);
			if (!watchedUser.HasPermission(UserPermissions.UserManagement))
				throw new UnauthorizedAccessException();

			var models = await storageManager.ListUsers();
			// Each stored user is mapped to its list form; the count is the full list size, since
			// no paging is applied.
			return new ListResponse(models.Select(x => x.SearchUserToWeb()).ToList(), models.Count);
		}

		[HttpGet("/api/[controller]/user/{id}")]
		[RequiresPermission(UserPermissions.UserManagement)]
		public async Task<ItemResponse> GetUser([FromRoute] int id)
		{
			var watchedUser = await ValidateUser(false);
			if (!watchedUser.HasPermission(UserPermissions.UserManagement))
				throw new UnauthorizedAccessException();

			// The full user record is loaded, and its time values are rendered in the host display
			// time zone.
			var user = await storageManager.GetFullUser(id);

			var ret = Transform.UserToWeb(configManager.CurrentHostConfig.DisplayTimeZoneInfo, user);
			return new ItemResponse(ret);
		}

		[HttpPost("/api/[controller]/user/{id}")]
		[RequiresPermission(UserPermissions.EditUser)]
		public async Task<SaveResponse<int>> SaveUser([FromRoute] int id, [FromBody] UserModel model)
		{
			var authenticatedUser = await ValidateUser(false);
			if (!authenticatedUser.HasPermission(UserPermissions.EditUser))
				throw new UnauthorizedAccessException();

			User user;
			// An id of 0 starts a new unsaved user; any other id edits the stored user.
			if (id == 0)
			{
				user = new User
				{
					IsSaved = false,
				};
			}
			else
			{
				user = await storageManager.GetFullUser(id);
			}

			// A null Pin passes because the null-conditional length compares as false; "12345"
			// (length 5) is rejected, and "1234" is accepted.
			if (model.Pin?.Length > 4)
				throw new ArgumentOutOfRangeException("Pin too long, max 4 digits");

			// The second argument is true when users edit their own account, letting Transform
			// treat self-edits differently.
			Transform.User(model, authenticatedUser.UserId == user.UserId, user);

			// The password changes only when NewPassword is non-empty; "abc1234" (7 characters)
			// fails, and anything of 8 or more is hashed before storing.
			if (!string.IsNullOrEmpty(model.NewPassword))
			{
				if (model.NewPassword.Length < 8)
					throw new ArgumentException("Password must be at least 8 characters");
				user.PasswordHash = PasswordHasher.Hash(model.NewPassword);
			}

			// Runs after the model and any new password are applied, so a new user set to password
			// login must supply NewPassword in the same request.
			if (user.WebAuthMethod == WebAuthMethods.Password && !user.HasPassword)
				throw new ArgumentException("A password must be set when the web login method is password");

			await storageManager.SaveUser(user);

			// The session manager may be absent; when present, it receives the saved user so open
			// sessions see the new settings.
			sessionManager?.UpdateUser(user);

			return new SaveResponse<int>(user.UserId);
		}

		[HttpDelete("/api/[controller]/user/{id}")]
		[RequiresPermission(UserPermissions.DeleteUser)]
		public async Task<EmptyResponse> DeleteUser([FromRoute] int id)
		{
			var authenticatedUser = await ValidateUser(false);
			if (!authenticatedUser.HasPermission(UserPermissions.DeleteUser))
				throw new UnauthorizedAccessException();

			// The user is loaded first so its id can be compared; an administrator cannot delete
			// their own logged-in account.
			var user = await storageManager.GetFullUser(id);
			if (authenticatedUser.UserId == user.UserId)
				throw new UnauthorizedAccessException("Cannot delete the currently logged in user");

			await storageManager.DeleteUser(id);

			return new EmptyResponse();
		}

		[HttpGet("/api/[controller]/role/list")]
		[RequiresPermission(UserPermissions.UserManagement)]
		public async Task<ListResponse> ListRoles()
		{
			var watchedUser = await ValidateUser(false);
			if (!watchedUser.HasPermission(UserPermissions.UserManagement))
				throw new UnauthorizedAccessException();

			var models = await storageManager.ListRoles();
			return new ListResponse(models.Select(x => x.SearchRoleToWeb()).ToList(), models.Count);
		}

		[HttpGet("/api/[controller]/role/{id}")]
		[RequiresPermission(UserPermissions.UserManagement)]
		public async Task<ItemResponse> GetRole([FromRoute] int id)
		{
			var watchedUser = await ValidateUser(false);
			if (!watchedUser.HasPermission(UserPermissions.UserManagement))
				throw new UnauthorizedAccessException();

			// The role is mapped with the host display time zone, as users and timelines are.
			var item = await storageManager.GetRole(id);

			var ret = Transform.RoleToWeb(configManager.CurrentHostConfig.DisplayTimeZoneInfo, item);
			return new ItemResponse(ret);
		}

		[HttpPost("/api/[controller]/role/{id}")]
		[RequiresPermission(UserPermissions.UserManagement)]
		public async Task<SaveResponse<int>> SaveRole([FromRoute] int id, [FromBody] RoleModel model)
		{
			var watchedUser = await ValidateUser(false);
			if (!watchedUser.HasPermission(UserPermissions.UserManagement))
				throw new UnauthorizedAccessException();

			Role role;
			if (id == 0)
			{
				role = new Role
				{
					IsSaved = false,
				};
			}
			else
			{
				role = await storageManager.GetRole(id);
			}

			// Role edits need only UserManagement; the saved role is pushed to the session
			// manager, when present, so logged-in users pick up changed permissions.
			Transform.Role(model, role);
			await storageManager.SaveRole(role);

			sessionManager?.UpdateRole(role);

			return new SaveResponse<int>(role.RoleId);
		}

		[HttpDelete("/api/[controller]/role/{id}")]
		[RequiresPermission(UserPermissions.UserManagement)]
		public async Task<EmptyResponse> DeleteRole([FromRoute] int id)
		{
			var watchedUser = await ValidateUser(false);
			if (!watchedUser.HasPermission(UserPermissions.UserManagement))
				throw new UnauthorizedAccessException();

			// Unlike DeleteUser, the role is deleted by id without loading it first.
			await storageManager.DeleteRole(id);

			return new EmptyResponse();
		}

	}
}

/*
 * Exposes HTTP endpoints for the web recorder, the scene panel, schedules, sunrise and sunset
 * times, and scripts, as a part of WebsiteController. The recorder actions share one guard
 * sequence before they act on recordManager and storageManager, so any change to that sequence
 * should be made in every action alike. Scene panel actions accept guests, gated by the host
 * configuration and, for guests, by each preset's visibility flags. Schedules and scripts follow a
 * list, get, save and delete pattern in which id 0 stands for a new, unsaved template. The
 * storageManager, recordManager, configManager and musicModeManager fields are shared by all these
 * actions.
 */
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.AuditModels;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System.Net.Mime;
using FromBodyAttribute = Microsoft.AspNetCore.Mvc.FromBodyAttribute;
using FromFormAttribute = Microsoft.AspNetCore.Mvc.FromFormAttribute;
using FromQueryAttribute = Microsoft.AspNetCore.Mvc.FromQueryAttribute;
using FromRouteAttribute = Microsoft.AspNetCore.Mvc.FromRouteAttribute;
using HttpDeleteAttribute = Microsoft.AspNetCore.Mvc.HttpDeleteAttribute;
using HttpGetAttribute = Microsoft.AspNetCore.Mvc.HttpGetAttribute;
using HttpPostAttribute = Microsoft.AspNetCore.Mvc.HttpPostAttribute;
using HttpPutAttribute = Microsoft.AspNetCore.Mvc.HttpPutAttribute;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        // --- Web Recorder actions ---

        [HttpPut("/api/[controller]/recorder/abort")]
        [RequiresPermission(UserPermissions.Record)]
        public async Task<EmptyResponse> AbortRecording([FromQuery] string token)
        {
            // Each recorder action runs the same steps in this order: load the user, require
            // Record permission, then require that the token names an active web recorder. Only
            // after both checks pass is the SignalR connection id refreshed and the recorder
            // touched.
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.Record))
                throw new UnauthorizedAccessException();
            if (!storageManager.IsWebRecorderActive(token))
                throw new ArgumentException("Recorder not active");
            // The connection id header is optional. When it is missing or empty, the stored
            // connection id for this token is left unchanged.
            string? requestId = Request.Headers["X-SignalR-ConnectionId"];
            if (!string.IsNullOrEmpty(requestId)) storageManager.UpdateWebRecorderConnectionId(token, requestId);
            // Stop acts on recordManager as a whole and not on anything keyed by the token. The
            // token only decides whether the call is allowed.
            recordManager.Stop();
            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/recorder/trigger")]
        [RequiresPermission(UserPermissions.Record)]
        [UserActivity("Recorder", "Manual Trigger")]
        public async Task<EmptyResponse> ManualTrigger([FromQuery] string token)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.Record))
                throw new UnauthorizedAccessException();
            if (!storageManager.IsWebRecorderActive(token))
                throw new ArgumentException("Recorder not active");
            string? requestId = Request.Headers["X-SignalR-ConnectionId"];
            if (!string.IsNullOrEmpty(requestId)) storageManager.UpdateWebRecorderConnectionId(token, requestId);
            // This action uses the same guards as AbortRecording, then asks recordManager to
            // record from its preview.
            recordManager.RecordFromPreview();
            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/recorder/savesnapshot")]
        [RequiresPermission(UserPermissions.Record)]
        [UserActivity("Recorder", "Save Snapshot")]
        public async Task<EmptyResponse> RecorderSaveSnapshot([FromQuery] string token)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.Record))
                throw new UnauthorizedAccessException();
            if (!storageManager.IsWebRecorderActive(token))
                throw new ArgumentException("Recorder not active");
            string? requestId = Request.Headers["X-SignalR-ConnectionId"];
            if (!string.IsNullOrEmpty(requestId)) storageManager.UpdateWebRecorderConnectionId(token, requestId);
            // SaveCueSnapshot receives recordManager's current snapshot data and may return null.
            // A null result produces the "No recent samples captured" message instead of an
            // exception, so the response is still a normal one.
            Cue? cue = await storageManager.SaveCueSnapshot(recordManager.GetSnapshotData());
            return new EmptyResponse()
            {
                Info = cue != null ? $"Saved static cue with code {cue.Code}, name '{cue.Name}'" : "No recent samples captured"
            };
        }

        [HttpPut("/api/[controller]/recorder/savecue")]
        [RequiresPermission(UserPermissions.Record)]
        [UserActivity("Recorder", "Save Cue")]
        public async Task<RecorderSaveResponse> RecorderSaveCue([FromQuery] string token)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.Record))
                throw new UnauthorizedAccessException();
            if (!storageManager.IsWebRecorderActive(token))
                throw new ArgumentException("Recorder not active");
            string? requestId = Request.Headers["X-SignalR-ConnectionId"];
            if (!string.IsNullOrEmpty(requestId)) storageManager.UpdateWebRecorderConnectionId(token, requestId);
            // SaveRecorderCue runs before the try block. If it throws, the finally below is never
            // reached and recordManager is not reset.
            var tuple = await storageManager.SaveRecorderCue();
            try
            {
                // A cue counts as saved only when the tuple holds both a non-null cue and a
                // non-empty string. If either is missing, the code falls through to the "not
                // saved" response.
                if (tuple.Item1 != null && !string.IsNullOrEmpty(tuple.Item2))//we have logged data
                {
                    var newCue = tuple.Item1;
                    // The content is written from recordManager.RecordedFilename before the audit
                    // entry and before RememberSavedDynamicCue. A failure while writing content
                    // therefore skips both of those steps.
                    await storageManager.SaveCueContent(newCue, recordManager.RecordedFilename);
                    await storageManager.AddAudit(AuditTypes.CueRecorded, new Recording() { CueId = newCue.CueId, CueCode = newCue.Code, CueName = newCue.Name });
                    // The new CueId is stored in storageManager here. The test play/pause and test
                    // restart actions below call storageManager methods that act on the last saved
                    // dynamic cue.
                    storageManager.RememberSavedDynamicCue(newCue.CueId);
                    // Bytes is formatted with N0 under the current culture. For example, 1234567
                    // bytes reads as "1,234,567" under en-US.
                    return new RecorderSaveResponse()
                    {
                        CueId = newCue.CueId,
                        Info = $"Saved dynamic cue with code {newCue.Code}, name '{newCue.Name}', {newCue.Bytes:N0} bytes and duration of {newCue.DurationText}."
                    };
                }
                else return new RecorderSaveResponse() { Info = "No samples captured, cue not saved" };
            }
            finally
            {
                // Reset runs on both branches and also when any step inside the try throws. The
                // recorder is therefore cleared after every save attempt that got past
                // SaveRecorderCue.
                recordManager.Reset();
            }
        }

        [HttpPut("/api/[controller]/recorder/testplaypause")]
        [RequiresPermission(UserPermissions.Record)]
        [UserActivity("Recorder", "Test Play/Pause")]
        public async Task<EmptyResponse> RecorderTestPlayPause([FromQuery] string token)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.Record))
                throw new UnauthorizedAccessException();
            if (!storageManager.IsWebRecorderActive(token))
                throw new ArgumentException("Recorder not active");
            string? requestId = Request.Headers["X-SignalR-ConnectionId"];
            if (!string.IsNullOrEmpty(requestId)) storageManager.UpdateWebRecorderConnectionId(token, requestId);
            // The guards match the other recorder actions. The call that follows is made even if
            // no cue has been remembered in this session.
            await storageManager.TestPlayPauseLastSavedDynamicCue();
            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/recorder/testrestart")]
        [RequiresPermission(UserPermissions.Record)]
        [UserActivity("Recorder", "Test Restart")]
        public async Task<EmptyResponse> RecorderTestRestart([FromQuery] string token)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.Record))
                throw new UnauthorizedAccessException();
            if (!storageManager.IsWebRecorderActive(token))
                throw new ArgumentException("Recorder not active");
            string? requestId = Request.Headers["X-SignalR-ConnectionId"];
            if (!string.IsNullOrEmpty(requestId)) storageManager.UpdateWebRecorderConnectionId(token, requestId);
            await storageManager.TestRestartLastSavedDynamicCue();
            return new EmptyResponse();
        }

        /// <summary>
        /// The Scene Panel service, resolved from the request's services.
        /// </summary>
        IScenePanelService ScenePanel => HttpContext.RequestServices.GetRequiredService<IScenePanelService>();

        /// <summary>Returns the anonymous (null when not logged in) or signed in user, throwing if access to the scene panel is not allowed.</summary>
        async Task<User?> ValidateScenePanelAccess()
        {
            // ValidateUser(true) may return null, and this method treats null as a guest. A guest
            // is let through only when the host configuration's ScenePanelAvailableToGuests is
            // set; a signed-in user always passes this check.
            User? user = await ValidateUser(true);
            if (user == null && !configManager.CurrentHostConfig.ScenePanelAvailableToGuests)
                throw new UnauthorizedAccessException();
            return user;
        }

        [HttpGet("/api/[controller]/scenepanel")]
        [AllowAnonymous]
        public async Task<ItemResponse> GetScenePanel()
        {
            User? user = await ValidateScenePanelAccess();
            // The first flag is true for guests and for users without AccessOnlyAdminItems; the second is
            // true only for signed-in users who have SaveScenePanel, so guests never get it.
            return new ItemResponse(await ScenePanel.GetPanelAsync(user == null || !user.HasPermission(UserPermissions.AccessOnlyAdminItems), user?.HasPermission(UserPermissions.SaveScenePanel) ?? false));
        }

        [HttpGet("/api/[controller]/scenepanel/status")]
        [AllowAnonymous]
        [NoUserActivity]
        public async Task<ItemResponse> GetScenePanelStatus()
        {
            // The returned user is discarded because the status needs only the panel access check.
            // No per-preset visibility filtering is applied to the status.
            await ValidateScenePanelAccess();
            return new ItemResponse(ScenePanel.GetStatus());
        }

        [HttpPut("/api/[controller]/scenepanel/toggle")]
        [AllowAnonymous]
        [UserActivity("Scene", "Toggle")]
        public async Task<EmptyResponse> ToggleScene([FromBody] ScenePanelToggleRequest request)
        {
            User? user = await ValidateScenePanelAccess();
            // Visibility is checked before the toggle. A guest's request for a hidden or
            // admin-only preset therefore throws before any panel state changes.
            await EnsureSceneVisible(user, request.PresetId);
            await ScenePanel.ToggleAsync(request.PresetId);
            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/scenepanel/style")]
        [AllowAnonymous]
        [UserActivity("Music Mode", "Style")]
        public async Task<EmptyResponse> SelectScenePanelStyle([FromBody] ScenePanelStyleRequest request)
        {
            await ValidateScenePanelAccess();
            // A null, empty or whitespace show code turns music mode off. Any other value is
            // trimmed before it is selected, so " ABC " selects "ABC".
            if (string.IsNullOrWhiteSpace(request.ShowCode))
                await musicModeManager.TurnOffAsync();
            else
                await musicModeManager.SelectAsync(request.ShowCode.Trim());
            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/scenepanel/adjust")]
        [AllowAnonymous]
        [NoUserActivity]
        public async Task<EmptyResponse> AdjustScene([FromBody] ScenePanelAdjustRequest request)
        {
            User? user = await ValidateScenePanelAccess();
            // AdjustAsync receives the whole request, but only request.PresetId is checked for
            // visibility.
            await EnsureSceneVisible(user, request.PresetId);
            await ScenePanel.AdjustAsync(request);
            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/scenepanel/preset/{id}/revert")]
        [AllowAnonymous]
        [UserActivity("Scene", "Revert")]
        public async Task<EmptyResponse> RevertScene([FromRoute] int id)
        {
            User? user = await ValidateScenePanelAccess();
            await EnsureSceneVisible(user, id);
            await ScenePanel.RevertAsync(id);
            return new EmptyResponse();
        }

        /// <summary>Anonymous access to the scene panel is limited to presets that are marked visible in the panel and are not admin-only.</summary>
        async Task EnsureSceneVisible(User? user, int presetId)
        {
            // Signed-in users return at once, without loading the preset.
            if (user != null)
                return;
            var preset = await storageManager.GetPreset(presetId);
            // A preset that does not exist throws the same UnauthorizedAccessException as a hidden
            // or admin-only one.
            if (preset == null || !preset.AvailableAsScene || preset.OnlyAdmin)
                throw new UnauthorizedAccessException();
        }

        [HttpPut("/api/[controller]/scenepanel/preset/{id}/save")]
        [RequiresPermission(UserPermissions.SaveScenePanel)]
        [UserActivity("Scene", "Save")]
        public async Task<EmptyResponse> SaveScene([FromRoute] int id)
        {
            // There is no panel-access or visibility check here; the SaveScenePanel permission
            // attribute is the only guard.
            await ScenePanel.SaveAsync(id);
            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/scenepanel/preset/{id}/saveas")]
        [RequiresPermission(UserPermissions.SaveScenePanel)]
        [UserActivity("Scene", "Save as new")]
        public async Task<ItemResponse> SaveSceneAs([FromRoute] int id, [FromBody] ScenePanelSaveAsRequest request)
        {
            // As with SaveScene, only the permission attribute guards this action. The service
            // receives the source preset id and the requested name, and its result is returned as
            // the item.
            return new ItemResponse(await ScenePanel.SaveAsAsync(id, request.Name));
        }

        [HttpGet("/api/[controller]/schedule/list")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> ListSchedules()
        {
            var items = await storageManager.ListSchedules();
            // The total passed to ListResponse is items.Count, so the reported total always equals
            // the number of items returned.
            return new ListResponse(items.Select(x => Transform.SearchScheduleToWeb(x)).ToList(), items.Count);
        }

        /// <summary>Sunrise/sunset times for the configured location, for the schedule editor's sunrise/sunset offset fields.</summary>
        [HttpGet("/api/[controller]/schedule/suntimes")]
        [AnyAuthenticatedUser]
        public ItemResponse GetSunTimes()
        {
            var hostConfig = configManager.CurrentHostConfig;
            var model = new SunTimesModel();
            // Without location coordinates, the model is returned with Configured and every time
            // left at the model's defaults.
            if (hostConfig.LocationCoordinates is { } coordinates)
            {
                model.Configured = true;
                // When no display time zone is configured, UTC is used.
                var timeZone = hostConfig.DisplayTimeZoneInfo ?? TimeZoneInfo.Utc;
                // "Today" comes from hostConfig.CurrentTime, not the server's clock. Tomorrow is
                // that date plus one day, and it is calculated by a separate call.
                var today = DateOnly.FromDateTime(hostConfig.CurrentTime);
                var sunTimes = SunTimeCalculator.CalculateLocal(today, coordinates.Latitude, coordinates.Longitude, timeZone);
                var sunTimesTomorrow = SunTimeCalculator.CalculateLocal(today.AddDays(1), coordinates.Latitude, coordinates.Longitude, timeZone);
                // The calculator result can be null, and so can each time in it; any null yields a
                // null string for that field. FormatSunTime adds the time to DateTime.Today and
                // applies the "t" format, so 06:45 shows as "6:45 AM" under en-US. When
                // DefaultThreadCurrentUICulture is unset it is null, and formatting falls back to
                // the current thread culture.
                model.Sunrise = FormatSunTime(sunTimes?.Sunrise);
                model.Sunset = FormatSunTime(sunTimes?.Sunset);
                model.SunriseTomorrow = FormatSunTime(sunTimesTomorrow?.Sunrise);
                model.SunsetTomorrow = FormatSunTime(sunTimesTomorrow?.Sunset);
            }
            return new ItemResponse(model);
        }

        /// <summary>Formats a sunrise/sunset time of day for display, using the default UI culture's short time format.</summary>
        static string? FormatSunTime(TimeSpan? time)
            => time == null ? null : DateTime.Today.Add(time.Value).ToString("t", System.Globalization.CultureInfo.DefaultThreadCurrentUICulture);

        [HttpGet("/api/[controller]/schedule/{id}")]
        [AnyAuthenticatedUser]
        public async Task<ItemResponse> GetSchedule([FromRoute] int id)
        {
            Schedule? schedule;
            // For id 0, the action builds an unsaved template instead of loading a schedule. The
            // template has the next schedule code, a cue action with an empty play code, and all
            // seven days. Its start is 08:00 on today's date from the server's local clock, which
            // is DateTime.Today and not the host's CurrentTime. Nothing is stored until
            // SaveSchedule is called.
            if (id == 0)//new
                schedule = new Schedule() { Code = await storageManager.GetNextScheduleCode(), Name = "New Schedule", IsSaved = false, Action = new TriggerActionBase() { Type = TriggerActionTypes.Cue, PlayCode = string.Empty }, StartDate = DateOnly.FromDateTime(DateTime.Today), StartTime = TimeSpan.Parse("08:00:00"), Days = new HashSet<DayOfWeek>(Enum.GetValues<DayOfWeek>()) };
            else
                schedule = await storageManager.GetSchedule(id);
            return new ItemResponse(Transform.ScheduleToWeb(configManager.CurrentHostConfig.DisplayTimeZoneInfo, schedule));
        }

        [HttpPost("/api/[controller]/schedule/{id}")]
        [RequiresPermission(UserPermissions.EditSchedule)]
        public async Task<SaveResponse<int>> SaveSchedule([FromRoute] int id, [FromBody] ScheduleModel model)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditSchedule))
                throw new UnauthorizedAccessException();
            Schedule? schedule;
            // For id 0 the action starts from an empty Schedule. Otherwise it loads the stored
            // schedule, and Transform.Schedule overwrites it from the model before it is saved.
            if (id == 0)
                schedule = new Schedule();
            else
                schedule = await storageManager.GetSchedule(id);
            Transform.Schedule(model, schedule);
            await storageManager.SaveSchedule(schedule);
            // ScheduleId is read only after SaveSchedule, so for a new schedule the response
            // carries whatever value the save leaves in that property.
            return new SaveResponse<int>(schedule.ScheduleId, null);
        }

        [HttpDelete("/api/[controller]/schedule/{id}")]
        [RequiresPermission(UserPermissions.DeleteSchedule)]
        public async Task<EmptyResponse> DeleteSchedule([FromRoute] int id)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.DeleteSchedule))
                throw new UnauthorizedAccessException();
            await storageManager.GetSchedule(id);
            await storageManager.DeleteSchedule(id);
            return new EmptyResponse();
        }

        [HttpPost("/api/[controller]/schedule/{id}/clone")]
        [RequiresPermission(UserPermissions.EditSchedule)]
        public async Task<SaveResponse<int>> CloneSchedule([FromRoute] int id)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditSchedule))
                throw new UnauthorizedAccessException();
            // Unlike SaveSchedule, the clone result is wrapped in a SaveResponse built with the
            // display time zone.
            return new SaveResponse(await storageManager.CloneSchedule(id), configManager.CurrentHostConfig.DisplayTimeZoneInfo);
        }

        [HttpGet("/api/[controller]/script/list")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> ListScripts()
        {
            var items = await storageManager.ListScripts();
            // The total follows the same rule as ListSchedules: it equals the number of scripts
            // returned.
            return new ListResponse(items.Select(x => Transform.SearchScriptToWeb(x)).ToList(), items.Count);
        }

        [HttpGet("/api/[controller]/script/{id}")]
        [AnyAuthenticatedUser]
        public async Task<ItemResponse> GetScript([FromRoute] int id)
        {
            Script? script;
            // For id 0, the action returns an unsaved script with the next script code and
            // NewScriptTemplate as its source. It is stored only when SaveScript is called.
            if (id == 0)
                script = new Script { Code = await storageManager.GetNextScriptCode(), Name = "New Script", Source = NewScriptTemplate, IsSaved = false };
            else
                script = await storageManager.GetScript(id);
            return new ItemResponse(Transform.ScriptToWeb(configManager.CurrentHostConfig.DisplayTimeZoneInfo, script));
        }

        [HttpPost("/api/[controller]/script/{id}")]
        [RequiresPermission(UserPermissions.EditScript)]
        public async Task<SaveResponse<int>> SaveScript([FromRoute] int id, [FromBody] ScriptModel model)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.EditScript))
                throw new UnauthorizedAccessException();
            Script? script;
            // A new script starts from an empty Script marked IsSaved false, and Transform.Script
            // then fills it from the model.
            if (id == 0)
                script = new Script() { IsSaved = false };
            else
                script = await storageManager.GetScript(id);
            Transform.Script(model, script);
            await storageManager.SaveScript(script);
            // As with schedules, ScriptId is read after SaveScript runs.
            return new SaveResponse<int>(script.ScriptId, null);
        }

        [HttpDelete("/api/[controller]/script/{id}")]
        [RequiresPermission(UserPermissions.DeleteScript)]
        public async Task<EmptyResponse> DeleteScript([FromRoute] int id)
        {
            User? user = await ValidateUser(false);
            if (!user.HasPermission(UserPermissions.DeleteScript))
                throw new UnauthorizedAccessException();
            // IScriptManager is resolved from the request's services. Any run for this id is
            // cancelled through it before the stored script is deleted.
            HttpContext.RequestServices.GetRequiredService<IScriptManager>().CancelRun(id);
            await storageManager.DeleteScript(id);
            return new EmptyResponse();
        }
    }
}

/*
 * Serves the HTTP endpoints for plugins, preset defaults, presets, RDM identify and a web-based
 * recorder, passing nearly all work on to storageManager, PluginManager, fixtureManager and
 * recordManager. Most write actions call ValidateUser and check the same permission their
 * attribute names again, throwing UnauthorizedAccessException when it is missing. Presets use id 0
 * to mean "not yet stored": get, save and preview each branch on it. The recorder endpoints share
 * a token that ActivateRecorder returns and that status, monitor, preview and release take back.
 * ActivateRecorder requires the X-SignalR-ConnectionId header, and status and preview refresh that
 * connection id when it is sent.
 */
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.IO;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        /// <summary>
        /// The response echoes the route values code and enabled as they were sent, not state read
        /// back from PluginManager after the change.
        /// </summary>
        [HttpPost("/api/[controller]/plugins/{code}/enabled/{enabled}")]
        [RequiresLicense(LicensedFeature.Plugins)]
        [RequiresPermission(UserPermissions.ChangePluginSettings)]
        public async Task<ItemResponse> SetPluginEnabled([FromRoute] string code, [FromRoute] bool enabled)
        {
            // This in-body check repeats the RequiresPermission attribute; a failure throws
            // UnauthorizedAccessException rather than returning an error response.
            var authenticatedUser = await ValidateUser();
            if (!authenticatedUser.HasPermission(UserPermissions.ChangePluginSettings))
                throw new UnauthorizedAccessException();
            await PluginManager.SetPluginEnabledAsync(code, enabled);
            return new ItemResponse(new { code, enabled });
        }

        [HttpDelete("/api/[controller]/plugins/{code}")]
        [RequiresLicense(LicensedFeature.Plugins)]
        [RequiresPermission(UserPermissions.ChangePluginSettings)]
        public async Task<ItemResponse> DeletePlugin([FromRoute] string code)
        {
            var authenticatedUser = await ValidateUser();
            if (!authenticatedUser.HasPermission(UserPermissions.ChangePluginSettings))
                throw new UnauthorizedAccessException();
            // DeletePluginAsync reports whether the plugin was removed at once. The response
            // inverts that flag, so a false result comes back as pendingRestart = true.
            var immediateRemoval = await PluginManager.DeletePluginAsync(code);
            log.LogInformation("User {User} deleted plugin {PluginCode} (immediate: {Immediate})",
                authenticatedUser.Name, code, immediateRemoval);
            return new ItemResponse(new { code, pendingRestart = !immediateRemoval });
        }

        [HttpPost("/api/[controller]/plugins/{code}/settings")]
        [RequiresLicense(LicensedFeature.Plugins)]
        [RequiresPermission(UserPermissions.ChangePluginSettings)]
        public async Task<ItemResponse> SaveInstalledPluginSettings([FromRoute] string code, [FromBody] Dictionary<string, string> values)
        {
            var authenticatedUser = await ValidateUser();
            if (!authenticatedUser.HasPermission(UserPermissions.ChangePluginSettings))
                throw new UnauthorizedAccessException();

            // The count of posted settings is used only for the log line, and the response echoes
            // just the plugin code.
            await SavePluginSettings(code, values);
            var changedSettings = values.Count;
            log.LogInformation("User {User} updated {Count} settings for plugin {PluginCode}", authenticatedUser.Name, changedSettings, code);
            return new ItemResponse(new { code });
        }

        /// <summary>
        /// Reads both default fade durations straight from storageManager; nothing here is specific
        /// to a preset or to the user.
        /// </summary>
        [HttpGet("/api/[controller]/preset/defaults")]
        [AnyAuthenticatedUser]
        public ItemResponse GetPresetDefaults()
        {
            var model = new PresetDefaultsModel
            {
                PresetFadeDurationMS = storageManager.DefaultFadeDurationMS,
                EffectFadeDurationMS = storageManager.DefaultEffectFadeDurationMS
            };
            return new ItemResponse(model);
        }

        [HttpPost("/api/[controller]/preset/defaults")]
        [RequiresPermission(UserPermissions.EditPreset)]
        public async Task<EmptyResponse> SavePresetDefaults([FromBody] PresetDefaultsModel model)
        {
            // Both defaults are assigned before a single SaveSystemState call, so they are
            // persisted together.
            storageManager.DefaultFadeDurationMS = model.PresetFadeDurationMS;
            storageManager.DefaultEffectFadeDurationMS = model.EffectFadeDurationMS;
            await storageManager.SaveSystemState();
            return new EmptyResponse();
        }

        [HttpGet("/api/[controller]/preset/list")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> ListPresets()
        {
            var authenticatedUser = await ValidateUser();
            // Users without EditPreset get the restricted list; the flag passed in is the
            // negation of that permission.
            var list = await storageManager.ListPresets(!authenticatedUser.HasPermission(UserPermissions.EditPreset));
            // The total passed to ListResponse is the size of the list itself, so it always equals
            // the number of items returned.
            return new ListResponse(list.Select(x => Transform.SearchPresetToWeb(x)).ToList(), list.Count);
        }

        [HttpGet("/api/[controller]/preset/{id}")]
        [AnyAuthenticatedUser]
        public async Task<ItemResponse> GetPreset([FromRoute] int id)
        {
            Preset preset;
            // Id 0 builds an unsaved preset with the next free code and the name "New Preset", and
            // stores nothing. Any other id is loaded from storage.
            if (id == 0)
            {
                preset = new Preset()
                {
                    Code = await storageManager.GetNextPresetCode(),
                    Name = "New Preset",
                    IsSaved = false
                };
            }
            else
            {
                preset = await storageManager.GetPreset(id);
            }
            // Times in the web model are converted with the host's display time zone.
            return new ItemResponse(Transform.PresetToWeb(configManager.CurrentHostConfig.DisplayTimeZoneInfo, preset));
        }

        [HttpPost("/api/[controller]/preset/{id}")]
        [RequiresPermission(UserPermissions.EditPreset)]
        public async Task<SaveResponse<int>> SavePreset([FromRoute] int id, [FromBody] PresetModel model)
        {
            var authenticatedUser = await ValidateUser();
            if (!authenticatedUser.HasPermission(UserPermissions.EditPreset))
                throw new UnauthorizedAccessException();
            Preset preset;
            // Same id 0 convention as GetPreset: a fresh Preset is filled from the model by
            // Transform.Preset and becomes a new record when saved.
            if (id == 0)
            {
                preset = new Preset();
            }
            else
            {
                preset = await storageManager.GetPreset(id);
            }

            Transform.Preset(model, preset);
            // Effect references are checked after the model is applied but before saving. For
            // entries with codes A, A, B and an empty one, only A and B are looked up. The first
            // code with no stored effect throws ArgumentException and SavePreset is never reached.
            var effectCodes = preset.Entries
                .Where(e => !string.IsNullOrEmpty(e.EffectCode))
                .Select(e => e.EffectCode)
                .Distinct();
            foreach (var effectCode in effectCodes)
            {
                var effect = await storageManager.GetEffectByCode(effectCode);
                if (effect == null)
                {
                    throw new ArgumentException($"Effect with code '{effectCode}' does not exist");
                }
            }
            // The saved result is wrapped together with the display time zone so the response
            // carries converted times.
            return new SaveResponse(await storageManager.SavePreset(preset), configManager.CurrentHostConfig.DisplayTimeZoneInfo);
        }

        [HttpPut("/api/[controller]/preset/{id}/preview")]
        [AnyAuthenticatedUser]
        [NoUserActivity]
        public async Task<EmptyResponse> PreviewPreset([FromRoute] int id, [FromBody] PresetPreviewRequest request)
        {
            // Id 0 previews the unsaved entries sent in the body. Any other id previews the stored
            // preset, using only the fade duration from the request.
            if (id == 0)
            {
                // A null body throws in the id 0 branch; the other branch reads
                // request.FadeDurationMS directly.
                ArgumentNullException.ThrowIfNull(request);
                // Null Entries becomes an empty list, so the effect lookup and Transform.Preset
                // run over zero entries instead of failing.
                request.Entries ??= new List<PresetEntryModel>();
                var effectCodes = request.Entries
                    .Where(e => !string.IsNullOrEmpty(e.EffectCode))
                    .Select(e => e.EffectCode!)
                    .Distinct();

                foreach (var effectCode in effectCodes)
                {
                    await storageManager.GetEffectByCode(effectCode);
                }
                // The entries are wrapped in a PresetModel so the same Transform.Preset conversion
                // used for saving applies. Only the converted Entries and the fade duration are
                // passed on.
                await storageManager.PreviewPresetNew(Transform.Preset(new PresetModel { Entries = request.Entries }).Entries, request.FadeDurationMS);
            }
            else
            {
                await storageManager.PreviewPreset(id, request.FadeDurationMS);
            }
            return new EmptyResponse();
        }

        [HttpDelete("/api/[controller]/preset/{id}")]
        [RequiresPermission(UserPermissions.DeletePreset)]
        public async Task<EmptyResponse> DeletePreset([FromRoute] int id)
        {
            var authenticatedUser = await ValidateUser();
            if (!authenticatedUser.HasPermission(UserPermissions.DeletePreset))
                throw new UnauthorizedAccessException();
            var preset = await storageManager.GetPreset(id);
            await storageManager.DeletePreset(id);
            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/preset/{id}/play")]
        [AnyAuthenticatedUser]
        [UserActivity("Preset", "Play")]
        public async Task<EmptyResponse> GoToPreset([FromRoute] int id)
        {
            // Starts a fade to the stored preset by id. The UserActivity attribute tags this as
            // "Preset"/"Play".
            await storageManager.FadeToPreset(id);
            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/preset/{id}/stop")]
        [AnyAuthenticatedUser]
        public async Task<EmptyResponse> StopPreset([FromRoute] int id)
        {
            // fixtureManager stops presets by code, so the id is first resolved to its stored
            // preset to get Code.
            var preset = await storageManager.GetPreset(id);
            fixtureManager.StopPreset(preset.Code);
            return new EmptyResponse();
        }

        [HttpGet("/api/[controller]/preset/{id}/backup")]
        [RequiresPermission(UserPermissions.CreateLocalBackup)]
        public async Task<IActionResult> GetPresetBackup([FromRoute] int id)
        {
            var authenticatedUser = await ValidateUser();
            if (!authenticatedUser.HasPermission(UserPermissions.CreateLocalBackup))
                throw new UnauthorizedAccessException();
            var backup = await storageManager.GetPreset(id);
            // A missing preset returns 404 before CreatePresetBackup is called, so no temporary
            // file is made for it.
            if (backup == null)
            {
                return new NotFoundResult();
            }
            var tmpFile = await storageManager.CreatePresetBackup(id);
            // The download name is the product file name, a hyphen, then the temp file's own name.
            // For example "P" and a temp path ending in "b.tmp" give "P-b.tmp".
            return PhysicalFile(tmpFile, "application/octet-stream", configManager.GetProductFileName() + "-" + Path.GetFileName(tmpFile));
        }

        [HttpGet("/api/[controller]/preset/backup")]
        [RequiresPermission(UserPermissions.CreateLocalBackup)]
        public async Task<IActionResult> GetAllPresetBackup()
        {
            var authenticatedUser = await ValidateUser();
            if (!authenticatedUser.HasPermission(UserPermissions.CreateLocalBackup))
                throw new UnauthorizedAccessException();

            // Passing null in place of an id is how this route asks CreatePresetBackup for a
            // backup covering every preset rather than one.
            var tmpFile = await storageManager.CreatePresetBackup(null);
            return PhysicalFile(tmpFile, "application/octet-stream", configManager.GetProductFileName() + "-" + Path.GetFileName(tmpFile));
        }

        [HttpPost("/api/[controller]/preset/{id}/clone")]
        [RequiresPermission(UserPermissions.EditPreset)]
        public async Task<SaveResponse<int>> ClonePreset([FromRoute] int id)
        {
            var authenticatedUser = await ValidateUser();
            if (!authenticatedUser.HasPermission(UserPermissions.EditPreset))
                throw new UnauthorizedAccessException();
            // The clone is created entirely in storage. The response carries its result with the
            // display time zone, as SavePreset does.
            return new SaveResponse(await storageManager.ClonePreset(id), configManager.CurrentHostConfig.DisplayTimeZoneInfo);
        }

        [HttpPost("/api/[controller]/device/{key}/rdm/identify")]
        [AnyAuthenticatedUser]
        public async Task<SaveResponse<bool>> SetRdmIdentify([FromRoute] string key, [FromBody] RdmIdentifyModel model, CancellationToken cancellationToken)
        {
            // Only NotSupportedException becomes a failed result; any other exception from the
            // identify call propagates.
            try
            {
                // The request's cancellation token is passed through, so an aborted HTTP request
                // can cancel the identify call.
                return await SetDeviceRdmIdentify(model, key, cancellationToken);
            }
            catch (NotSupportedException ex)
            {
                // RDM on a fixture that doesn't support it (or its universe has no RDM transceiver) — not
                // an exceptional error.
                log.LogInformation("RDM identify unavailable for fixture '{Key}' — {Message}", key, ex.Message);
                // The message is added to the response's Warnings collection through a collection
                // initializer, and Success is false.
                return new SaveResponse<bool> { Success = false, Warnings = { ex.Message } };
            }
        }

        #region Recorder

        [HttpGet("/api/[controller]/recorder/config")]
        [AnyAuthenticatedUser]
        public async Task<GetRecordConfigResponse> GetRecordConfig()
        {
            // The trigger options always start with "Manual" (null id). Enabled triggers follow,
            // ordered by name and labelled "Name (DescriptionText)".
            var inputMappings = await storageManager.ListInputMappings();
            var triggers = await storageManager.ListInputTriggers();
            List<InputOptionModel<int?>> result =
            [
                new InputOptionModel<int?>(null, "Manual"),
                ..triggers
                  .Where(x => x.Enabled)
                  .OrderBy(x => x.Name)
                  .Select(x => new InputOptionModel<int?>(x.InputTriggerId, $"{x.Name} ({x.DescriptionText})"))
            ];
            var inputPortType = InputPortTypeText(storageManager.InputPortType);
            // Counts the distinct port types among enabled mappings; the ordering does not change
            // the count. Enabled mappings of types A, B, A give 2.
            var portTypeCount = inputMappings.Where(x => x.Enabled)
                .Select(x => x.PortType)
                .Distinct()
                .OrderBy(x => x.ToString())
                .ToList();
            string? triggerText = null;
            // The text names the configured trigger only when it still exists and is enabled. A
            // null, disabled or missing trigger falls back to "Manual" below.
            if (storageManager.RecordInputTriggerId != null)
            {
                var inputTrigger = triggers.FirstOrDefault(x => x.Enabled && x.InputTriggerId == storageManager.RecordInputTriggerId);
                if (inputTrigger != null)
                {
                    triggerText = $"Use input trigger {inputTrigger.DescriptionText}";
                }
            }
            return new GetRecordConfigResponse()
            {
                InputMappings = InputMapping.GetRecordingRows(inputMappings, storageManager.InputPortType)
                    .Select(x => Transform.SearchInputMappingToWeb(x))
                    .ToList(),
                InputTriggers = result,
                PortType = storageManager.InputPortType.ToString().ToUpper(),
                PortTypeText = inputPortType,
                MappedPortTypeCount = portTypeCount.Count,
                InputTriggerId = storageManager.RecordInputTriggerId,
                TriggerText = triggerText ?? "Manual"
            };
        }
        [HttpPut("/api/[controller]/recorder/config")]
        [RequiresPermission(UserPermissions.Record)]
        public async Task<BaseResponse> SaveRecordConfig([FromBody] UpdateRecordConfigRequest request)
        {
            var authenticatedUser = await ValidateUser();
            if (!authenticatedUser.HasPermission(UserPermissions.Record))
                throw new UnauthorizedAccessException();
            // A null InputTriggerId matches the "Manual" option offered by GetRecordConfig. The
            // value is persisted through SaveSystemState.
            storageManager.RecordInputTriggerId = request.InputTriggerId;
            await storageManager.SaveSystemState();
            return new BaseResponse();
        }

        [HttpPut("/api/[controller]/recorder/monitor")]
        [RequiresPermission(UserPermissions.Record)]
        public BaseResponse SetRecorderMonitor(int? universeId, string token)
        {
            // The monitored universe is set for the session that the token identifies; a null
            // universeId is passed on unchanged.
            storageManager.SetRecorderMonitorUniverseId(token, universeId);
            return new BaseResponse();
        }

        [HttpGet("/api/[controller]/recorder/status")]
        [RequiresPermission(UserPermissions.Record)]
        [NoUserActivity]
        public async Task<GetRecorderStatusResponse> GetRecorderStatus(string? token)
        {
            var authenticatedUser = await ValidateUser();
            if (!authenticatedUser.HasPermission(UserPermissions.Record))
                throw new UnauthorizedAccessException();
            // Whether the token owns the active recorder decides the rest: the playback flags and
            // the saved cue id are reported only for that session.
            var active = storageManager.IsWebRecorderActive(token);
            // Update with latest recorder connection id for signalR messages, taken from the X-SignalR-ConnectionId header.
            if (active)
            {
                string? signalConnectionId = Request.Headers["X-SignalR-ConnectionId"];
                log.LogDebug("Recorder status: {Token} - {SignalConnectionId}", token, signalConnectionId);
                if (!string.IsNullOrEmpty(signalConnectionId))
                {
                    storageManager.UpdateWebRecorderConnectionId(token, signalConnectionId);
                }
            }
            return new GetRecorderStatusResponse()
            {
                IsActive = active,
                IsPlayerBusy = recordManager.IsPlayerBusy,
                MonitorUniverseId = storageManager.MonitorUniverseId,
                IsTestPlaying = active && recordManager.TestPlaybackActive.Value && !recordManager.TestPlaybackPaused.Value,
                IsTestPaused = active && recordManager.TestPlaybackPaused.Value,
                // No recorder session (anyone's): no saved cue to offer.
                LastSavedDynamicCueId = active ? storageManager.LastSavedDynamicCueId : null
            };
        }

        [HttpPut("/api/[controller]/recorder")] // Request token
        [RequiresPermission(UserPermissions.Record)]
        public async Task<ItemResponse> ActivateRecorder()
        {
            var authenticatedUser = await ValidateUser();
            if (!authenticatedUser.HasPermission(UserPermissions.Record))
                throw new UnauthorizedAccessException();
            // Activation needs the SignalR connection id so recorder messages can be sent to this
            // client. A missing or empty header throws ArgumentNullException named after the
            // header.
            string? signalConnectionId = Request.Headers["X-SignalR-ConnectionId"];
            if (string.IsNullOrEmpty(signalConnectionId))
            {
                throw new ArgumentNullException("SignalR-ConnectionId");
            }
            // The token returned here must be sent back by the status, monitor, preview and
            // release calls. The audit entry is written only after activation succeeds.
            var token = await storageManager.ActivateWebRecorder(signalConnectionId);
            await storageManager.AddAudit(AuditTypes.ActivateRecorder);
            return new ItemResponse() { Data = token };
        }

        [HttpDelete("/api/[controller]/recorder")]
        [RequiresPermission(UserPermissions.Record)]
        public EmptyResponse ReleaseRecorder(string? token)
        {
            // Release passes the token straight to storageManager, without the ValidateUser call
            // the other recorder writes make.
            storageManager.ReleaseWebRecorder(token);
            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/recorder/preview")]
        [RequiresPermission(UserPermissions.Record)]
        [UserActivity("Recorder", "Preview")]
        public async Task<EmptyResponse> RecordPreview(string? token)
        {
            var authenticatedUser = await ValidateUser();
            if (!authenticatedUser.HasPermission(UserPermissions.Record))
                throw new UnauthorizedAccessException();
            // Preview is refused with ArgumentException unless the token holds the active
            // recorder; no recorder state is changed before this check.
            if (!storageManager.IsWebRecorderActive(token))
            {
                throw new ArgumentException("Recorder not active");
            }
            // Update with latest recorder connection id for signalR messages (follows the transport's new connection id)
            string? signalConnectionId = Request.Headers["X-SignalR-ConnectionId"];
            if (!string.IsNullOrEmpty(signalConnectionId))
            {
                storageManager.UpdateWebRecorderConnectionId(token, signalConnectionId);
            }
            // The port type and monitor trigger are copied from storageManager into recordManager
            // before Preview, so the preview uses the current saved recorder configuration.
            recordManager.RecordPortType = storageManager.InputPortType;
            var inputMappings = await storageManager.ListInputMappings();
            recordManager.MonitorInputTriggerId = storageManager.RecordInputTriggerId;
            recordManager.Preview(InputMapping.GetInputMappings(inputMappings));
            return new EmptyResponse();
        }



        #endregion
    }
}

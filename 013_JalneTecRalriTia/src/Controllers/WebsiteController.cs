/*
 * Serves the web UI's JSON API for three areas: ambient presets, API keys and the audio trigger.
 * Ambient and API-key actions call ValidateUser and then check the needed permission again in the
 * body. Each audio-trigger action looks up IAudioTriggerManager from the request's services and
 * answers with a failure when it is absent, so no audio state is kept on the controller. Gain
 * changes are written through storageManager.SaveSystemState. Every response carries its own
 * success or error model, and most errors still return HTTP 200.
 */
using System;
using ErrorResponse = JalneTec.RalriTia.WebModel.ErrorResponse;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using Haukcode.Network;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Controllers
{
    [TypeFilter(typeof(AuditInfoFilter), Arguments = new object[] { AuditSources.WebUI })]
    [Authorize]
    [ApiController]
    [Route("api/[controller]/[action]")]
    public partial class WebsiteController : ControllerBase
    {
        /// <summary>Seconds of audio input that a signal measurement works from.</summary>
        private const double AutoGainSeconds = 5;
        private const string ControlSurfaceTemplateCloudType = "ControlSurfaceTemplate";
        // The audio trigger and music signal managers are not held in fields like the services
        // below; each audio action asks HttpContext.RequestServices for them and copes with a null
        // result.
        private readonly ILogger log;

        private readonly IJWTManagerRepository jwtManager;

        private readonly IIoManager ioManager;

        private readonly IConfigManager configManager;

        private readonly IStorageManager storageManager;
        
        private readonly IScheduler scheduler;

        private readonly PortOperationManager portOperationManager;

        private readonly IAudioManager audioManager;

        private readonly IBackupManager backupManager;

        private readonly ISessionManager sessionManager;

        private readonly ILifetimeControl lifetimeControl;

        private readonly IRecordManager recordManager;

        private readonly IScreenshotProvider screenshotProvider;

        private readonly IOutputManager outputManager;

        private readonly JalneTec.RalriTia.Services.WebServiceClient webServiceClient;

        private readonly IFixtureManager fixtureManager;
        private readonly IFixtureControlWebService fixtureControlWebService;

        private readonly IVelopackUpdateService velopack;
        private readonly IRecoveryManager recoveryManager;
        private readonly IMqttManager mqttManager;
        private readonly JalneTec.RalriTia.Services.MdnsService mdnsService;
        private readonly JalneTec.RalriTia.Services.Discovery.NetworkDiscoveryService networkDiscovery;
        private readonly JalneTec.RalriTia.Services.LinkedUnits.LinkedUnitRegistry linkedUnitRegistry;
        private readonly ITimelineHoldCoordinator timelineHoldCoordinator;
        private readonly JalneTec.RalriTia.Services.PluginOutputRegistry pluginOutputRegistry;
        private readonly IFactoryResetManager factoryResetManager;
        private readonly JalneTec.RalriTia.Services.DmxStatisticsService statisticsService;
        private readonly IPlaybackFaderController playbackFaderController;
        private readonly IMusicModeManager musicModeManager;
        private readonly JsonSerializerSettings jsonSettings;

        private const string DemoPaletteType = "PALETTE";
        private const string DemoPaletteGroupType = "PALETTEGROUP";
        private const string DemoPaletteFileName = "demo-palettes.json";
        private const string DemoPanelType = "PANEL";
        private const string DemoPresetType = "PRESET";
        private const string DemoEffectType = "EFFECT";
        private const int PreviewFixtureCount = 8;
        private const string FadersPageControlSource = "FadersPage";
        // 10485760 bytes is 10 × 1024 × 1024, a 10 MiB ceiling.
        private const long MaxFixturePatchFileBytes = 10485760L;
        private const string ConnectHelperServiceType = "_jalnetec-connect._tcp";
        private const double MeasureRoomSeconds = 5;
        private const int MaxPanelImageEdge = 4096;
        // 104857600 bytes is 100 × 1024 × 1024, a 100 MiB ceiling.
        private const long MaxPanelBundleBytes = 104857600L;
        // Starter text for a new script: comment lines that show sample dmx calls, then one
        // runnable dmx.log line. Lines are joined with CRLF.
        private const string NewScriptTemplate =
            "// This script runs in a sandbox with the \"dmx\" API, for example:\r\n" +
            "//   dmx.playCue(\"C1\", { fadeIn: 500, loop: 1 });\r\n" +
            "//   dmx.fadeToPreset(\"P1\", 2000);\r\n" +
            "//   dmx.masterDimmer(0.8, 1000);\r\n" +
            "//   dmx.setFixture(\"F1\", { red: 1, intensity: 0.5 });\r\n" +
            "//   dmx.controlValue.set(\"CVAL1\", 0.4);\r\n" +
            "//   if (dmx.isPlaying(\"C1\")) dmx.fadeOut(1000);\r\n" +
            "//   dmx.sleep(5000);\r\n" +
            "// See the product documentation for the full API.\r\n" +
            "\r\n" +
            "dmx.log(\"Hello from \" + ctx.trigger.source + \" at \" + ctx.now.iso);";

        // A route that starts with "/" replaces the class-level "api/[controller]/[action]"
        // template, so this resolves to /api/Website/ambient/presets.
        [HttpGet("/api/[controller]/ambient/presets")]
        [RequiresPermission(UserPermissions.ManageAmbientPresets)]
        public async Task<ListResponse> ListAmbientPresets()
        {
            var user = await ValidateUser(false);

            // The body checks the permission itself and throws UnauthorizedAccessException when it
            // is missing, rather than returning an error model.
            if (!user.HasPermission(UserPermissions.ManageAmbientPresets))
                throw new UnauthorizedAccessException();

            // When the user lacks AccessOnlyAdminItems, the flag asks storage to limit the listing. Only
            // ambient presets are then returned.
            var query = await storageManager.ListPresets(!user.HasPermission(UserPermissions.AccessOnlyAdminItems));
            // The IsAmbient filter runs in memory on what storage returned, so the count passed to
            // ListResponse is the filtered count, not the storage total.
            var presets = query.Where(x => x.IsAmbient)
                .Select(x => Transform.SearchPresetToWeb(x))
                .ToList();
            return new ListResponse(presets, presets.Count);
        }

        // NoUserActivity marks this status read, which the UI can poll, as not being user
        // activity.
        [HttpGet("/api/[controller]/ambient/status")]
        [RequiresPermission(UserPermissions.ManageAmbientPresets)]
        [NoUserActivity]
        public async Task<ItemResponse> GetAmbientStatus()
        {
            var user = await ValidateUser(false);

            if (!user.HasPermission(UserPermissions.ManageAmbientPresets))
                throw new UnauthorizedAccessException();

            // Returns only the codes of the ambient presets now active, not full preset records.
            return new ItemResponse(fixtureManager.GetActiveAmbientPresetCodes());
        }

        [HttpPut("/api/[controller]/ambient/activate/{id}")]
        [RequiresPermission(UserPermissions.ManageAmbientPresets)]
        public async Task<EmptyResponse> ActivateAmbientPreset(
            [FromRoute] int id)
        {
            var user = await ValidateUser(false);

            if (!user.HasPermission(UserPermissions.ManageAmbientPresets))
                throw new UnauthorizedAccessException();

            var preset = await storageManager.GetPreset(id);
            // A preset that exists but is not flagged ambient is refused before any fixture state
            // is touched.
            if (!preset.IsAmbient)
                throw new InvalidOperationException("Preset is not marked as ambient.");

            // An empty ambient preset contributes nothing - skip applying it.
            if (preset.Entries.Count > 0)
            {
                // Entries are first resolved into fixture state, then applied as ambient over the
                // storage's default fade length, converted from milliseconds.
                var state = await fixtureManager.ResolveEntriesAsync(preset.Entries);
                await fixtureManager.ApplyAmbientAsync(Milliseconds.FromMS(storageManager.DefaultFadeDurationMS), state, preset);
            }
            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/ambient/deactivate/{id}")]
        [RequiresPermission(UserPermissions.ManageAmbientPresets)]
        public async Task<EmptyResponse> DeactivateAmbientPreset(
            [FromRoute] int id)
        {
            var user = await ValidateUser(false);

            if (!user.HasPermission(UserPermissions.ManageAmbientPresets))
                throw new UnauthorizedAccessException();

            var preset = await storageManager.GetPreset(id);
            // Clears only this preset's ambient contribution, using the same default fade as
            // activation. The preset is read only for its Code; its IsAmbient flag is not checked
            // here.
            fixtureManager.ClearAmbientState(Milliseconds.FromMS(storageManager.DefaultFadeDurationMS), preset.Code);
            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/ambient/clear")]
        [RequiresPermission(UserPermissions.ManageAmbientPresets)]
        [UserActivity("Ambient Presets", "Clear All")]
        public async Task<EmptyResponse> ClearAllAmbient()
        {
            var user = await ValidateUser(false);

            if (!user.HasPermission(UserPermissions.ManageAmbientPresets))
                throw new UnauthorizedAccessException();

            // Passes null where DeactivateAmbientPreset passes a single preset's Code, with the
            // same default fade.
            fixtureManager.ClearAmbientState(Milliseconds.FromMS(storageManager.DefaultFadeDurationMS), null);
            return new EmptyResponse();
        }

        // =================================================================
        //  API keys (BusinessObject.Api)
        // =================================================================

        /// <summary>
        /// Lists the API keys.
        /// </summary>
        [HttpGet("/api/[controller]/api-keys/list")]
        [RequiresPermission(UserPermissions.UserManagement)]
        public async Task<ListResponse> ListApiKeys()
        {
            var user = await ValidateUser(false);

            if (!user.HasPermission(UserPermissions.UserManagement))
                throw new UnauthorizedAccessException();

            // Each stored key is mapped through Transform.ApiKeyToListItem, the same form
            // CreateApiKey returns in Item.
            var items = (await storageManager.ListApiKeys())
                .Select(Transform.ApiKeyToListItem)
                .ToList();

            return new ListResponse(items, items.Count);
        }

        /// <summary>
        /// Issues a new key. Partner and SelfServer keys accept UserManagement or
        /// ChangeSystemSettings on the caller; every other type requires UserManagement.
        /// </summary>
        [HttpPost("/api/[controller]/api-keys")]
        [RequiresPermission(UserPermissions.UserManagement, UserPermissions.ChangeSystemSettings)]
        public async Task<IActionResult> CreateApiKey(
            [FromBody] CreateApiKeyRequest request)
        {
            var user = await ValidateUser(false);

            // Caller must satisfy the policy below for the *requested* type, not
            // the lowest of the two attribute keys.
            EnsureCanCreateApiKey(user, request.Type);

            // This parse repeats the one inside EnsureCanCreateApiKey. An unknown type therefore
            // already needs UserManagement there, so a caller holding only ChangeSystemSettings gets an access failure
            // rather than this 400 reply.
            if (!Enum.TryParse<ApiTypes>(request.Type, ignoreCase: true, out var apiType))
                return Ok(new ErrorResponse(400, $"Unknown API key type '{request.Type}'."));

            // Reaching this point means the type parsed and the caller passed
            // EnsureCanCreateApiKey for that exact type.
            var api = await storageManager.CreateApiKey(request.Name, apiType);

            // The log records id, type, name and the acting user; the key value itself is not
            // logged.
            log.LogInformation(
                "API key created id={ApiId} type={Type} name={Name} by user {UserId}",
                api.ApiId, apiType, api.Name, user.UserId);

            // The key string travels in ApiKey next to its list-item form. The earlier
            // unknown-type reply is also wrapped in Ok, so that 400 lives in the body and the HTTP
            // status is 200.
            return Ok(new ItemResponse(new CreateApiKeyResponse
            {
                ApiId = api.ApiId,
                ApiKey = api.ApiKey,
                Item = Transform.ApiKeyToListItem(api),
            }));
        }

        /// <summary>
        /// Revokes a key. UserManagement only.
        /// </summary>
        [HttpDelete("/api/[controller]/api-keys/{apiId}")]
        [RequiresPermission(UserPermissions.UserManagement)]
        public async Task<EmptyResponse> DeleteApiKey(int apiId)
        {
            // apiId is bound from the {apiId} segment of the route.
            var user = await ValidateUser(false);

            if (!user.HasPermission(UserPermissions.UserManagement))
                throw new UnauthorizedAccessException();

            // Deletion goes through storageManager.DeleteApi with just the id; the log line after
            // it runs only if that call does not throw.
            await storageManager.DeleteApi(apiId);

            log.LogInformation(
                "API key revoked id={ApiId} by user {UserId}", apiId, user.UserId);

            return new EmptyResponse();
        }

        // Throws UnauthorizedAccessException when the user lacks the permission needed for the
        // given type. A type that does not parse falls through to the UserManagement rule.
        private static void EnsureCanCreateApiKey(User user, string type)
        {
            // Partner / SelfServer accept UserManagement or ChangeSystemSettings.
            if (Enum.TryParse<ApiTypes>(type, ignoreCase: true, out var parsed)
                && (parsed == ApiTypes.Partner || parsed == ApiTypes.SelfServer))
            {
                // Either UserManagement or ChangeSystemSettings is enough for these two types.
                if (!user.HasPermission(UserPermissions.UserManagement) &&
                    !user.HasPermission(UserPermissions.ChangeSystemSettings))
                    throw new UnauthorizedAccessException();
                // Returning here keeps the UserManagement-only rule below from also applying. For
                // example, a caller with only ChangeSystemSettings may create a "partner" key,
                // since parsing ignores case, but is refused for any other type.
                return;
            }

            // Every other type requires UserManagement.
            if (!user.HasPermission(UserPermissions.UserManagement))
                throw new UnauthorizedAccessException();
        }

        // =====================================================================
        //  AUDIO TRIGGER
        //
        //  Drives the audio-response trigger: which source feeds it, its level
        //  control, and its live state.
        // =====================================================================

        /// <summary>The trigger's state, as the Audio Trigger card shows it.</summary>
        private AudioTriggerStateModel SnapshotAudioTrigger(IAudioTriggerManager m)
        {
            // Enum values are sent as upper-case names, for example RecordInput becomes
            // "RECORDINPUT". InputGain is rounded to 4 decimals, so 1.234567 is shown as 1.2346.
            return new AudioTriggerStateModel
            {
                Source = m.Source.ToString().ToUpper(),
                InputDeviceId = m.InputDeviceId,
                ActiveInputDeviceId = m.ActiveInputDeviceId,
                Sensitivity = m.Sensitivity,
                InputGain = Math.Round(m.InputGain, 4),
                Listening = m.Listening,
                DefaultInputAvailable = m.DefaultInputAvailable,
                State = m.State.ToString().ToUpper(),
                Error = m.Error
            };
        }

        [HttpGet("/api/[controller]/audiotrigger/state")]
        [AnyAuthenticatedUser]
        [NoUserActivity]
        public ItemResponse GetAudioTriggerState()
        {
            // GetService returns null when no audio trigger manager is registered. The reply then
            // has Success false and no item.
            var audioTrigger = HttpContext.RequestServices.GetService<IAudioTriggerManager>();
            if (audioTrigger == null)
            {
                return new ItemResponse
                {
                    Success = false
                };
            }

            return new ItemResponse(SnapshotAudioTrigger(audioTrigger));
        }

        [HttpPost("/api/[controller]/audiotrigger/setsource")]
        [AnyAuthenticatedUser]
        public ItemResponse SetAudioTriggerSource(
            [FromBody] SetAudioTriggerSourceRequest req)
        {
            var audioTrigger = HttpContext.RequestServices.GetService<IAudioTriggerManager>();
            if (audioTrigger == null)
            {
                return new ItemResponse
                {
                    Success = false
                };
            }

            // Parsing ignores case, so "recordinput" and "RECORDINPUT" both match. A name that
            // matches no value gives a plain failure with no state.
            if (!Enum.TryParse(req.Source, true, out AudioAnalysisSources source))
            {
                return new ItemResponse
                {
                    Success = false
                };
            }

            // The chosen input device is written to the host config only for the RecordInput
            // source, and only when it differs from the stored one, so repeat calls do not rewrite
            // the file.
            if (source == AudioAnalysisSources.RecordInput &&
                configManager.CurrentHostConfig.AudioInputDeviceId != req.InputDeviceId)
            {
                configManager.CurrentHostConfig.AudioInputDeviceId = req.InputDeviceId;
                configManager.SaveHostConfig();
            }

            // The snapshot is returned even when Configure fails, so the card shows the state the
            // manager is actually in, with Success carrying the outcome.
            var ok = audioTrigger.Configure(source, req.InputDeviceId);
            return new ItemResponse(SnapshotAudioTrigger(audioTrigger))
            {
                Success = ok
            };
        }

        /// <summary>
        /// Records a few seconds from the chosen source, for the Input check,
        /// and returns them as a WAV. Refuses cleanly when the source is not
        /// listening, and reports empty captures in a message the card can
        /// show as-is.
        /// </summary>
        [HttpGet("/api/[controller]/audiotrigger/capture")]
        [AnyAuthenticatedUser]
        [UserActivity("Audio Trigger", "Input Check")]
        public async Task<IActionResult> CaptureAudioInput(
            [FromQuery] double seconds = AutoGainSeconds)
        {
            var audioTrigger = HttpContext.RequestServices
                .GetService<IAudioTriggerManager>();
            if (audioTrigger == null)
                return Ok(new ErrorResponse(400, "Audio analysis is not available on this unit"));

            // A non-finite length falls back to the default before clamping.
            if (!double.IsFinite(seconds))
                seconds = AutoGainSeconds;
            // The finite check must come first because Math.Clamp passes NaN through unchanged.
            // With it, NaN becomes 5, 30 becomes 10 and 0.2 becomes 1.
            seconds = Math.Clamp(seconds, 1, 10);

            // RequestAborted ends the capture early if the client goes away.
            var recording = await audioTrigger.CaptureInput(
                seconds, HttpContext.RequestAborted);
            // A null recording means the source was not listening. An empty sample array, checked
            // next, means it listened but nothing arrived, and the message then depends on whether
            // the source was Playback.
            if (recording == null)
                return Ok(new ErrorResponse(400,
                    "The audio source is not listening. Pick a source that works, then try again."));

            if (recording.Samples.Length == 0)
                return Ok(new ErrorResponse(400, recording.Source
                    == AudioAnalysisSources.Playback
                    ? "Nothing played during the check. Play a sound, then try again."
                    : "No audio arrived during the check. The input may have been lost."));

            // The silence floor is reported when music analysis is available.
            var analysis = HttpContext.RequestServices.GetService<IMusicSignalManager>();

            // The body is raw WAV, so the capture's details travel in custom response headers
            // instead of JSON.
            var headers = Response.Headers;
            headers["X-Capture-Source"] = recording.Source.ToString().ToUpperInvariant();
            // The device name is URL-escaped so any character fits in a header value; a null name
            // is sent as an empty string.
            headers["X-Capture-Device"] = Uri.EscapeDataString(recording.DeviceName ?? string.Empty);
            // Invariant culture keeps '.' as the decimal separator whatever the unit's locale, so
            // the client can parse these numbers the same way everywhere.
            headers["X-Capture-Sample-Rate"] = recording.SampleRate.ToString(CultureInfo.InvariantCulture);
            headers["X-Capture-Complete"] = recording.Complete ? "true" : "false";
            headers["X-Capture-Input-Gain"] = Math.Round(audioTrigger.InputGain, 4).ToString(CultureInfo.InvariantCulture);
            headers["X-Capture-Clipped"] = recording.ClippedSamples.ToString(CultureInfo.InvariantCulture);
            // Only the first 500 clips are listed, each as start-length joined by commas. Clips
            // (100, 20) and (900, 5) become "100-20,900-5".
            headers["X-Capture-Clips"] = string.Join(',',
                recording.Clips.Take(500).Select(c => $"{c.Start}-{c.Length}"));
            // The silence floor header is added only when a music signal manager is registered,
            // rounded to one decimal place.
            if (analysis != null)
                headers["X-Silence-Floor-Db"] = Math.Round(analysis.SilenceFloorDb, 1)
                    .ToString(CultureInfo.InvariantCulture);
            // no-store keeps each check's recording from being served again from a cache.
            headers.CacheControl = "no-store";

            // The file name uses the unit's local time in invariant yyyyMMdd-HHmmss form, so each
            // capture gets its own name.
            var name = $"input-check-{DateTime.Now.ToString(
                "yyyyMMdd-HHmmss", CultureInfo.InvariantCulture)}.wav";
            // WavWriter.Mono16 builds the WAV bytes from the samples and rate; File sends them
            // with the audio/wav type and the name as the download name.
            return File(WavWriter.Mono16(recording.Samples, recording.SampleRate),
                "audio/wav", name);
        }

        [HttpPost("/api/[controller]/audiotrigger/setsensitivity")]
        [AnyAuthenticatedUser]
        public ItemResponse SetAudioTriggerSensitivity(
            [FromBody] SetAudioTriggerSensitivityRequest req)
        {
            var audioTrigger = HttpContext.RequestServices.GetService<IAudioTriggerManager>();
            if (audioTrigger == null)
            {
                return new ItemResponse
                {
                    Success = false
                };
            }

            // Unlike the input-gain actions, this one does not call SaveSystemState after the
            // change.
            audioTrigger.Sensitivity = req.Sensitivity;
            return new ItemResponse(SnapshotAudioTrigger(audioTrigger));
        }

        [HttpPost("/api/[controller]/audiotrigger/setinputgain")]
        [AnyAuthenticatedUser]
        public async Task<ItemResponse> SetAudioTriggerInputGain(
            [FromBody] SetAudioTriggerInputGainRequest req)
        {
            var audioTrigger = HttpContext.RequestServices.GetService<IAudioTriggerManager>();
            // NaN or infinite gains are refused before anything is assigned, so a bad request
            // cannot leave a non-finite gain on the manager.
            if (audioTrigger == null || !double.IsFinite(req.InputGain))
            {
                return new ItemResponse
                {
                    Success = false
                };
            }

            audioTrigger.InputGain = req.InputGain;
            // Manual gain and auto gain both set InputLevelSet before saving, so either path
            // leaves the flag true.
            audioTrigger.InputLevelSet = true;
            // Persists the system state so the new gain is stored, not just held on the manager.
            await storageManager.SaveSystemState();
            return new ItemResponse(SnapshotAudioTrigger(audioTrigger));
        }

        /// <summary>
        /// Listens briefly to the audio input and sets the input gain from the
        /// measured level. The Playback source has no input gain and is refused.
        /// </summary>
        [HttpPost("/api/[controller]/audiotrigger/autogain")]
        [AnyAuthenticatedUser]
        [UserActivity("Audio Trigger", "Auto Gain")]
        public async Task<BaseResponse> AutoGainAudioInput()
        {
            // Errors from this action are ErrorResponse(200, ...), while the capture endpoint uses
            // 400 in its body.
            var audioTrigger = HttpContext.RequestServices.GetService<IAudioTriggerManager>();
            if (audioTrigger == null)
                return new ErrorResponse(200, "Audio analysis is not available on this unit");
            // Only RecordInput has a gain to set; any other source is refused before listening.
            if (audioTrigger.Source != AudioAnalysisSources.RecordInput)
                return new ErrorResponse(200,
                    "Auto gain is for an audio input; the Playback source has no gain.");

            // The measurement always lasts AutoGainSeconds (5), regardless of any length the
            // capture endpoint would accept.
            var recording = await audioTrigger.CaptureInput(
                AutoGainSeconds, HttpContext.RequestAborted);
            // Unlike the Input check, which only reports Complete in a header, an incomplete
            // recording is refused here, so the gain comes from a full measurement.
            if (recording == null || !recording.Complete)
                return new ErrorResponse(200,
                    "The audio input was not listening for the whole measurement. Check the input and try again.");

            var gain = audioTrigger.InputGain;
            // The current gain is passed to Compute and logged as the Before value. result.Gain
            // replaces it only when result.Success is true; otherwise result.Message is returned
            // and nothing changes.
            var result = AudioAutoGain.Compute(recording.Samples, recording.SampleRate, gain);
            log.LogInformation("Auto gain: typical peak {PeakDb:0.0} dBFS before the gain, gain {Before:0.000} -> {After:0.000} ({Message})",
                result.PeakDb, gain, result.Gain, result.Message);
            if (!result.Success)
                return new ErrorResponse(200, result.Message);

            audioTrigger.InputGain = result.Gain;
            audioTrigger.InputLevelSet = true;
            await storageManager.SaveSystemState();
            // The anonymous object sends the fresh snapshot, the measured peak rounded to one
            // decimal (-12.34 becomes -12.3) and the message.
            return new ItemResponse(new
            {
                state = SnapshotAudioTrigger(audioTrigger),
                peakDb = Math.Round(result.PeakDb, 1),
                message = result.Message
            });
        }

        [HttpGet("/api/[controller]/audiotrigger/inputdevices")]
        [AnyAuthenticatedUser]
        public ItemResponse GetAudioTriggerInputDevices()
        {
            var audioTrigger = HttpContext.RequestServices.GetService<IAudioTriggerManager>();
            if (audioTrigger == null)
            {
                return new ItemResponse
                {
                    Success = false
                };
            }

            // Loopback devices get a suffix so the user can tell them apart from real inputs; a
            // loopback device named "Speakers" is listed as "Speakers: what this PC plays".
            return new ItemResponse(audioTrigger.GetInputDeviceChoices()
                .Select(d => new
                {
                    id = d.Id,
                    name = d.IsLoopback ? $"{d.Name}: what this PC plays" : d.Name
                })
                .ToList());
        }
    }
}

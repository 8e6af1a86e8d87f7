/*
 * Serves the web API for the sound library (defaults, import, list, edit, clone, delete, waveform
 * and backup downloads), live sound playback control, statistics, and device operations such as
 * port re-initialization, file cleanup, reboot, restart, factory reset, key offboarding and
 * backups. Most state-changing endpoints await ValidateUser and check the same permission their
 * attribute names before handing off to storageManager, configManager, portOperationManager,
 * ioManager, statisticsService or factoryResetManager. Jump and resume first try the live port
 * operation manager and start playback through storageManager when it reports failure. Playback
 * endpoints that act on the port manager then call TriggerWebClientUpdate so connected web clients
 * refresh. Results are wrapped in response objects whose Info text carries a readable outcome.
 */
using JalneTec.RalriTia.Authorization;
using ErrorResponse = JalneTec.RalriTia.WebModel.ErrorResponse;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.WebModel;
using Humanizer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        /// <summary>
        /// Only configManager is involved: ValidateUser is awaited but its result is not used, so
        /// the attribute's permission is the only permission gate, and a 404 comes back instead of
        /// an error body when the status does not report the feature as available.
        /// </summary>
        [HttpPost("/api/[controller]/signet/offboard")]
        [RequiresPermission(UserPermissions.ChangeOutputSettings)]
        [UserActivity("Sig-Net", "Offboard")]
        public async Task<ActionResult<EmptyResponse>> OffboardSigNet()
        {
            await ValidateUser();            

            if(!configManager.GetSigNetStatus().Available)
            {
                return NotFound();
            }

            configManager.OffboardSigNet();
            return new EmptyResponse() { Info = "Sig-Net keys deleted" };
        }

        /// <summary>
        /// Reads the three defaults straight from storageManager properties, so the values reflect
        /// any earlier SaveSoundDefaults in the same process.
        /// </summary>
        [HttpGet("/api/[controller]/sound/defaults")]
        [AnyAuthenticatedUser]
        public ItemResponse GetSoundDefaults()
        {
            return new ItemResponse(new SoundDefaultsModel()
            {
                SoundLoop = storageManager.DefaultSoundLoop,
                SoundFadeInDurationMS = storageManager.DefaultSoundFadeInDurationMS,
                SoundFadeOutDurationMS = storageManager.DefaultSoundFadeOutDurationMS,
            });
        }

        /// <summary>
        /// Does not call ValidateUser; the attribute is the only permission gate here.
        /// </summary>
        [HttpPost("/api/[controller]/sound/defaults")]
        [RequiresPermission(UserPermissions.EditSound)]
        public async Task<EmptyResponse> SaveSoundDefaults([FromBody] SoundDefaultsModel model)
        {
            // All three properties are assigned before SaveSystemState runs, so the persisted
            // state contains the new values together.
            storageManager.DefaultSoundLoop = model.SoundLoop;
            storageManager.DefaultSoundFadeInDurationMS = model.SoundFadeInDurationMS;
            storageManager.DefaultSoundFadeOutDurationMS = model.SoundFadeOutDurationMS;

            await storageManager.SaveSystemState();
            return new EmptyResponse();
        }

        /// <summary>
        /// The body is read here section by section with a MultipartReader rather than through form
        /// model binding.
        /// </summary>
        [HttpPost("/api/[controller]/sound/import")]
        [DisableFormValueModelBinding]
        [RequiresPermission(UserPermissions.EditSound)]
        public async Task<ItemResponse> ImportSounds()
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.EditSound))
            {
                throw new UnauthorizedAccessException();
            }

            // The check is a case-insensitive substring match, so any multipart subtype passes,
            // for example "Multipart/Form-Data" or "multipart/mixed".
            if (string.IsNullOrEmpty(Request.ContentType) || !Request.ContentType.Contains("multipart/", StringComparison.OrdinalIgnoreCase))
            {
                throw new UserFacingException("Expected a multipart/form-data upload");
            }

            // Takes the boundary parameter from the Content-Type header and strips quotes, so
            // `multipart/form-data; boundary="xyz"` yields xyz; an absent boundary gives an empty
            // value and is rejected below.
            var boundary = Microsoft.Net.Http.Headers.HeaderUtilities
                .RemoveQuotes(Microsoft.Net.Http.Headers.MediaTypeHeaderValue.Parse(Request.ContentType).Boundary)
                .Value;
            if (string.IsNullOrEmpty(boundary))
            {
                throw new UserFacingException("Missing multipart boundary");
            }

            var reader = new Microsoft.AspNetCore.WebUtilities.MultipartReader(boundary, Request.Body);
            var messages = new List<string>();
            var section = await reader.ReadNextSectionAsync();
            // Every section is visited, but only those whose Content-Disposition carries a file
            // name are imported; plain form fields are skipped and the loop still advances.
            while (section != null)
            {
                if (Microsoft.Net.Http.Headers.ContentDispositionHeaderValue.TryParse(section.ContentDisposition, out var disposition)
                    && (!Microsoft.Extensions.Primitives.StringSegment.IsNullOrEmpty(disposition.FileName)
                        || !Microsoft.Extensions.Primitives.StringSegment.IsNullOrEmpty(disposition.FileNameStar)))
                {
                    // The extended filename* value is preferred when present, otherwise the plain
                    // filename; Path.GetFileName then drops any directory part, so
                    // "sounds/bell.wav" becomes "bell.wav".
                    var rawFileName = disposition.FileNameStar.HasValue ? disposition.FileNameStar.Value : disposition.FileName.Value;
                    var fileName = System.IO.Path.GetFileName(Microsoft.Net.Http.Headers.HeaderUtilities.RemoveQuotes(rawFileName).Value);
                    log.LogInformation("Importing sound from upload {FileName}", fileName);

                    // The section body is passed as a stream and awaited before
                    // ReadNextSectionAsync is called, since moving to the next section consumes
                    // whatever remains of this one.
                    var result = await storageManager.ImportSoundFromStream(fileName, section.Body);
                    // For a result Code of 12 and file "bell.wav" the line reads "Imported 12 -
                    // bell".
                    messages.Add("Imported " + result.Code + " - " + System.IO.Path.GetFileNameWithoutExtension(fileName));
                }

                section = await reader.ReadNextSectionAsync();
            }

            // An upload that contains only form fields, or no sections at all, ends here with a
            // user-facing error.
            if (messages.Count == 0)
            {
                throw new UserFacingException("Choose a sound file to import.");
            }

            // All import lines are returned as one message, one line per imported file.
            return new ItemResponse(new { message = string.Join("\n", messages) });
        }

        [HttpGet("/api/[controller]/sound/list")]
        [AnyAuthenticatedUser]
        public async Task<ListResponse> ListSounds()
        {
            var user = await ValidateUser();
            // Offline sounds are listed only for users with AccessOnlyAdminItems; the flag passed is
            // the negation of that permission.
            var sounds = await storageManager.ListSounds(!user.HasPermission(UserPermissions.AccessOnlyAdminItems));

            // The count passed is the length of the same list, so it is the number returned, not a
            // separate total.
            return new ListResponse(sounds.Select(x => Transform.SearchSoundToWeb(x)).ToList(), sounds.Count);
        }

        [HttpGet("/api/[controller]/sound/outputs")]
        [AnyAuthenticatedUser]
        public ItemResponse GetAudioOutputs()
        {
            // When no audio device is available, zero outputs and a null device name are reported
            // instead of reading the manager's properties.
            bool available = audioManager.Available;
            return new ItemResponse(new
            {
                available = available,
                outputCount = available ? audioManager.SpeakerCount : 0,
                deviceName = available ? audioManager.DeviceName : null
            });
        }

        [HttpGet("/api/[controller]/sound/{id}")]
        [AnyAuthenticatedUser]
        public async Task<ItemResponse> GetSound([FromRoute] int id)
        {
            // The sound, the places it is used and the host's display time zone are combined into
            // one web model.
            var sound = await storageManager.GetSound(id);
            var links = await storageManager.GetSoundUsage(id);
            return new ItemResponse(Transform.SoundToWeb(configManager.CurrentHostConfig.DisplayTimeZoneInfo, sound, links));
        }

        [HttpPost("/api/[controller]/sound/{id}")]
        [RequiresPermission(UserPermissions.EditSound)]
        public async Task<SaveResponse<int>> SaveSound([FromRoute] int id, [FromBody] SoundModel model)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.EditSound))
            {
                throw new UnauthorizedAccessException();
            }

            // The stored record is loaded and the model copied onto it, so fields the model does
            // not carry keep their stored values.
            var sound = await storageManager.GetSound(id);
            Transform.Sound(model, sound);
            // AudioRouting is assigned after Transform.Sound, so the normalized routing is what
            // gets saved.
            sound.AudioRouting = AudioRoutingResolver.Normalize(model.AudioRouting);

            await storageManager.SaveSound(sound);
            return new SaveResponse<int>(sound.SoundId);
        }

        [HttpPost("/api/[controller]/sound/{id}/clone")]
        [RequiresPermission(UserPermissions.EditSound)]
        public async Task<SaveResponse<int>> CloneSound([FromRoute] int id)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.EditSound))
            {
                throw new UnauthorizedAccessException();
            }

            // Unlike SaveSound, the non-generic SaveResponse is built from the clone result
            // together with the display time zone.
            return new SaveResponse(await storageManager.CloneSound(id), configManager.CurrentHostConfig.DisplayTimeZoneInfo);
        }

        [HttpDelete("/api/[controller]/sound/{id}")]
        [RequiresPermission(UserPermissions.DeleteSound)]
        public async Task<EmptyResponse> DeleteSound([FromRoute] int id)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.DeleteSound))
            {
                throw new UnauthorizedAccessException();
            }

            // The sound is loaded before deletion; GetSound gives null for an unknown or deleted id.
            var sound = await storageManager.GetSound(id);
            // Deletion goes through storageManager by id; the loaded sound is not passed on.
            await storageManager.DeleteSound(id);

            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/sound/{id}/play")]
        [AnyAuthenticatedUser]
        public async Task<EmptyResponse> PlaySound([FromRoute] int id)
        {
            // Starts playback by id through storageManager; the second argument is left null.
            await storageManager.PlaySound(id, null);
            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/sound/{id}/jump")]
        [AnyAuthenticatedUser]
        public async Task<ItemResponse> JumpSound([FromRoute] int id, double posMS)
        {
            (bool ok, int? seekId) = portOperationManager.JumpToPosition(WelvaLio.Contract.PlayingDataTypes.Sound, id, new WelvaLio.Contract.Milliseconds(posMS), false);

            // When the port manager cannot seek (ok is false), playback is started through
            // storageManager with the requested position; seekId keeps whatever JumpToPosition
            // returned, possibly null, and that is what the response carries. For posMS 15000 the
            // position passed is 15000 ms either way.
            if (!ok)
            {
                await storageManager.PlaySound(id, null, null, null, null, false, new WelvaLio.Contract.Milliseconds(posMS), null);
            }
            // Runs on both paths so web clients see the new position or the newly started sound.
            storageManager.TriggerWebClientUpdate();
            log.LogDebug("New Sound Seek Id is {SeekId}", seekId);
            return new ItemResponse(seekId);
        }

        [HttpPut("/api/[controller]/sound/{id}/stop")]
        [AnyAuthenticatedUser]
        public EmptyResponse StopSound([FromRoute]int id)
        {
            // Stop and pause act only on the port manager, with no storageManager fallback.
            portOperationManager.Stop(WelvaLio.Contract.PlayingDataTypes.Sound, id);
            storageManager.TriggerWebClientUpdate();
            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/sound/{id}/pause")]
        [AnyAuthenticatedUser]
        public EmptyResponse PauseSound([FromRoute] int id)
        {
            portOperationManager.Pause(WelvaLio.Contract.PlayingDataTypes.Sound, id);
            storageManager.TriggerWebClientUpdate();
            return new EmptyResponse();
        }

        [HttpPut("/api/[controller]/sound/{id}/resume")]
        [AnyAuthenticatedUser]
        public async Task<EmptyResponse> ResumeSound([FromRoute] int id)
        {
            // Resume returns false when the port manager does not resume the sound; PlaySound is
            // then used to start it.
            if (!portOperationManager.Resume(WelvaLio.Contract.PlayingDataTypes.Sound, id))
            {
                await storageManager.PlaySound(id, null);
            }

            storageManager.TriggerWebClientUpdate();
            return new EmptyResponse();
        }

        [HttpGet("/api/[controller]/sound/{id}/waveform")]
        [AnyAuthenticatedUser]
        [NoUserActivity]
        public async Task<IActionResult> GetSoundWaveform([FromRoute] int id, [FromQuery] int channel = 0)
        {
            var sound = await storageManager.GetSound(id);
            if (sound == null)
            {
                return new NotFoundResult();
            }

            // Channel 0 is always accepted; a positive channel needs a sound with at least two
            // channels and must not exceed the count. For a mono sound channel 1 gives 404; for a
            // stereo sound channel 2 is served and channel 3 gives 404.
            if (channel < 0 || (channel > 0 && (sound.Channels < 2 || channel > sound.Channels)))
            {
                return new NotFoundResult();
            }

            // A null path gives 204 No Content, kept apart from the 404 cases above.
            var path = await storageManager.EnsureSoundWaveformPeaks(id, channel);
            if (path == null)
            {
                return new NoContentResult();
            }

            Microsoft.Net.Http.Headers.EntityTagHeaderValue etag = null;
            // The ETag combines the content hash with a channel suffix, so hash abc gives "abc"
            // for channel 0 and "abc-c2" for channel 2; with no hash no ETag is sent. Passing it
            // to PhysicalFile lets ASP.NET Core answer If-None-Match with 304.
            if (!string.IsNullOrEmpty(sound.ContentHash))
            {
                etag = new Microsoft.Net.Http.Headers.EntityTagHeaderValue("\"" + sound.ContentHash + (channel == 0 ? "" : "-c" + channel) + "\"");
            }

            return PhysicalFile(path, "application/octet-stream", null, etag);
        }

        [HttpGet("/api/[controller]/sound/{id}/backup")]
        [RequiresPermission(UserPermissions.CreateLocalBackup)]
        public async Task<IActionResult> GetSoundBackup([FromRoute]int id)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.CreateLocalBackup))
            {
                throw new UnauthorizedAccessException();
            }

            // An unknown id gives 404 before any backup file is created.
            var sound = await storageManager.GetSound(id);
            if (sound == null)
            {
                return new NotFoundResult();
            }

            var backupPath = await storageManager.CreateSoundBackup(id);
            // The download name is the product file name, a dash, then the backup file's own name.
            return PhysicalFile(backupPath, "application/octet-stream", configManager.GetProductFileName() + "-" + System.IO.Path.GetFileName(backupPath));
        }

        [HttpGet("/api/[controller]/sound/backup")]
        [RequiresPermission(UserPermissions.CreateLocalBackup)]
        public async Task<IActionResult> GetAllSoundBackup()
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.CreateLocalBackup))
            {
                throw new UnauthorizedAccessException();
            }

            // Without an id, CreateSoundBackup builds one backup file and it is downloaded under
            // the same naming rule.
            var backupPath = await storageManager.CreateSoundBackup();
            return PhysicalFile(backupPath, "application/octet-stream", configManager.GetProductFileName() + "-" + System.IO.Path.GetFileName(backupPath));
        }

        [HttpPut("/api/[controller]/soundcontrol/stop")]
        [AnyAuthenticatedUser]
        public async Task<EmptyResponse> StopSoundPlayback()
        {
            // Stops sound playback as a whole through storageManager, unlike the per-id stop
            // endpoint above.
            await storageManager.StopSoundPlayback();
            return new EmptyResponse();
        }

        [HttpGet("/api/[controller]/statistics")]
        [AnyAuthenticatedUser]
        [NoUserActivity]
        public Task<StatisticsResponse> GetStatistics()
        {
            // Returns the service task directly without awaiting it here.
            return statisticsService.GetResponseAsync(true);
        }

        [HttpPost("/api/[controller]/statistics/reset/{section}")]
        [AnyAuthenticatedUser]
        [UserActivity("Statistics", "Clear")]
        public async Task<BaseResponse> ResetStatistics(string section)
        {
            // An unknown section gives an ErrorResponse built with 200 and a message naming the
            // section, instead of an exception.
            if (!await statisticsService.ResetAsync(section))
            {
                return new ErrorResponse(200, "Unknown statistics section '" + section + "'");
            }

            return new BaseResponse();
        }

        [HttpPost("/api/[controller]/reinitports")]
        [RequiresPermission(UserPermissions.DeviceOperations)]
        [UserActivity(null, "Re-initialize Ports")]
        public async Task<EmptyResponse> ReInitPorts()
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.DeviceOperations))
            {
                throw new UnauthorizedAccessException();
            }

            // The web recorder is released, outputs are re-initialized, and only then is the audio
            // manager updated; this order is kept on every call.
            storageManager.ReleaseWebRecorder();
            configManager.InitializeOutputs();
            storageManager.UpdateAudioManager();

            return new EmptyResponse();
        }

        [HttpPost("/api/[controller]/cleanupfiles")]
        [RequiresPermission(UserPermissions.DeviceOperations)]
        public async Task<EmptyResponse> CleanupFiles()
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.DeviceOperations))
            {
                throw new UnauthorizedAccessException();
            }

            // One timestamp is shared by the file and record cleanup so both use the same
            // reference time.
            var now = DateTime.UtcNow;
            var (filesDeleted, bytesFreed) = storageManager.DeleteOldDeletedFiles(now);
            var recordsDeleted = await storageManager.DeleteOldDeletedRecords(now);

            // Humanizer formats the byte count with two decimals, for example "Deleted 3 files,
            // 1.50 MB freed, 2 records".
            return new EmptyResponse()
            {
                Info = $"Deleted {filesDeleted} files, {bytesFreed.Bytes().Humanize("0.00")} freed, {recordsDeleted} records"
            };
        }

        [HttpPost("/api/[controller]/reboot")]
        [RequiresPermission(UserPermissions.DeviceOperations)]
        public async Task<EmptyResponse> Reboot(bool force = false)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.DeviceOperations))
            {
                throw new UnauthorizedAccessException();
            }

            // The force flag from the request is passed to ioManager unchanged.
            await ioManager.Reboot(force);
            return new EmptyResponse();
        }

        [HttpPost("/api/[controller]/restart")]
        [RequiresPermission(UserPermissions.DeviceOperations)]
        public async Task<EmptyResponse> Restart(bool force = false)
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.DeviceOperations))
            {
                throw new UnauthorizedAccessException();
            }

            // The force flag from the request is passed to ioManager unchanged.
            await ioManager.RestartService(force);
            return new EmptyResponse();
        }

        [HttpPost("/api/[controller]/factoryreset")]
        [RequiresPermission(UserPermissions.DeviceOperations)]
        [UserActivity(null, "Factory Reset")]
        public async Task<EmptyResponse> FactoryReset()
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.DeviceOperations))
            {
                throw new UnauthorizedAccessException();
            }

            // The reset is primed with the current host configuration before the reload is
            // triggered, so the reload starts only once priming has completed.
            await factoryResetManager.PrimeAsync(configManager.CurrentHostConfig);

            TriggerRestoreReload("factory reset requested via web API");

            return new EmptyResponse()
            {
                Info = PlatformEnvironment.Current.IsBalena
                    ? "Factory reset primed, restarting"
                    : "Factory reset primed. The app will now close. Please start it again to complete the reset."
            };
        }

        [HttpPost("/api/[controller]/backup/cloud")]
        [RequiresPermission(UserPermissions.CreateCloudBackup)]
        [UserActivity("Cloud Backup", "Create")]
        public async Task<EmptyResponse> BackupToCloud()
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.CreateCloudBackup))
            {
                throw new UnauthorizedAccessException();
            }

            // System state is saved first so the cloud backup includes the current settings.
            await storageManager.SaveSystemState();

            // The returned upload id is shown to the user in Info.
            var uploadId = await storageManager.CreateCloudBackup();
            return new EmptyResponse()
            {
                Info = "Upload id: " + uploadId
            };
        }

        [HttpPost("/api/[controller]/backup/device")]
        [RequiresPermission(UserPermissions.CreateLocalBackup)]
        [UserActivity("Device Backup", "Create")]
        public async Task<EmptyResponse> BackupToDevice()
        {
            var user = await ValidateUser();
            if (!user.HasPermission(UserPermissions.CreateLocalBackup))
            {
                throw new UnauthorizedAccessException();
            }

            // System state is saved first so the device backup includes the current settings.
            await storageManager.SaveSystemState();

            var filePath = await storageManager.CreateBackup(BackupDestinationTypes.File);
            // Only the file name is reported, not the full path on the device.
            return new EmptyResponse()
            {
                Info = "Saved to file " + Path.GetFileName(filePath)
            };
        }
    }
}

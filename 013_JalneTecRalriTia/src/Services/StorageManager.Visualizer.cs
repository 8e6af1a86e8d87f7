using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.BusinessObject.Storage;
using JalneTec.RalriTia.BusinessObject.AuditModels;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    public partial class StorageManager : IStorageManager, IAsyncDisposable
    {
        public async Task<bool> HasAnySounds()
        {
            // The result is cached after the first server query, so later changes are only seen if
            // the cache value is reset to null.
            if (databaseCache.HasAnySounds != null)
            {
                return databaseCache.HasAnySounds.Value;
            }

            var playlists = await serverOperations.HasAnySounds();
            databaseCache.HasAnySounds = playlists;
            return playlists;
        }

        public async Task<bool> HasAnyTimelines()
        {
            if (databaseCache.HasAnyTimelines != null)
            {
                return databaseCache.HasAnyTimelines.Value;
            }

            var timelines = await serverOperations.HasAnyTimelines();
            databaseCache.HasAnyTimelines = timelines;
            return timelines;
        }

        /// <summary>
        /// Gets a list of cue fade masks used in the database
        /// </summary>
        /// <returns></returns>
        public Task<IList<CueFadeMask>> ListCueFadeMasks()
        {
            return serverOperations.ListCueFadeMasks();
        }

        /// <summary>
        /// Gets a specific cue fade mask by its ID
        /// </summary>
        /// <param name="cueFadeMaskId"></param>
        /// <returns></returns>
        public Task<CueFadeMask> GetCueFadeMask(int cueFadeMaskId)
        {
            return serverOperations.GetCueFadeMask(cueFadeMaskId);
        }

        /// <summary>
        /// Save a specific Cue fade mask (new one, or updates to an exiting one)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task<SaveData> SaveCueFadeMask(CueFadeMask value)
        {
            var result = await serverOperations.SaveCueFadeMask(value);
            // The returned id is written back so a newly inserted mask carries its database id.
            // The active mask set is then rebuilt.
            value.CueFadeMaskId = result.Id;

            // Update 
            await UpdateCueFadeMask();

            return result;
        }

        /// <summary>
        /// Deletes a specific Cue Fade Mask (note, these are user managed)
        /// </summary>
        /// <param name="cueFadeMaskId"></param>
        /// <returns></returns>
        public async Task DeleteCueFadeMask(int cueFadeMaskId)
        {
            await serverOperations.DeleteCueFadeMask(cueFadeMaskId);
            await UpdateCueFadeMask();
        }

        /// <summary>
        /// Lists all the channel rules
        /// </summary>
        /// <returns></returns>
        public Task<IList<ChannelRule>> ListChannelRules()
        {
            return serverOperations.ListChannelRules();
        }

        /// <summary>
        /// Gets a specific channel rule
        /// </summary>
        /// <param name="channelRuleId"></param>
        /// <returns></returns>
        public Task<ChannelRule> GetChannelRule(int channelRuleId)
        {
            return serverOperations.GetChannelRule(channelRuleId);
        }

        /// <summary>
        /// Saves a specific channel rule (note, they get IDs)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task<SaveData> SaveChannelRule(ChannelRule value)
        {
            var result = await serverOperations.SaveChannelRule(value);
            // The id is written back and the applied rule set is rebuilt, so edits take effect
            // immediately.
            value.ChannelRuleId = result.Id;

            // Update
            await UpdateChannelRules();

            return result;
        }

        /// <summary>
        /// Delete a channel rule
        /// </summary>
        /// <param name="channelRuleId"></param>
        /// <returns></returns>
        public async Task DeleteChannelRule(int channelRuleId)
        {
            await serverOperations.DeleteChannelRule(channelRuleId);
            await UpdateChannelRules();
        }

        public async Task<SaveData> CloneChannelRule(int sourceId)
        {
            var result = await serverOperations.CloneChannelRule(sourceId);
            await UpdateChannelRules();
            return result;
        }

        public Task<IList<VisualizerView>> ListVisualizerViews()
        {
            return serverOperations.ListVisualizerViews();
        }

        public Task<VisualizerView?> GetVisualizerView(int visualizerViewId)
        {
            return serverOperations.GetVisualizerView(visualizerViewId);
        }

        /// <summary>
        /// Saves a view (insert or update). Note, doesn't touch placements.
        /// </summary>
        public async Task<SaveData> SaveVisualizerView(VisualizerView value)
        {
            var result = await serverOperations.SaveVisualizerView(value);
            value.VisualizerViewId = result.Id;
            return result;
        }

        /// <summary>
        /// Deletes a view. Photo file (if any) is cleaned up here too so we don't leak.
        /// </summary>
        public async Task DeleteVisualizerView(int visualizerViewId)
        {
            // The view is read before the row is deleted, since its photo file name is lost once
            // the row is gone.
            var view = await serverOperations.GetVisualizerView(visualizerViewId);
            await serverOperations.DeleteVisualizerView(visualizerViewId);
            // The file is removed after the row, so a failed row delete does not leave a row
            // pointing at a missing photo.
            if (!string.IsNullOrEmpty(view!.PhotoFileName))
            {
                var path = GetVisualizerPhotoFullFileName(view.PhotoFileName);
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }
        }

        /// <summary>
        /// Replaces every placement for a view with the supplied set (full-snapshot save).
        /// </summary>
        public Task SaveVisualizerPlacements(int visualizerViewId, IList<VisualizerPlacement> placements)
        {
            return serverOperations.SaveVisualizerPlacements(visualizerViewId, placements);
        }

        /// <summary>
        /// Replaces every scribble object for a view with the supplied set (full-snapshot
        /// save — same model as placements).
        /// </summary>
        public Task SaveVisualizerObjects(int visualizerViewId, IList<VisualizerObject> objects)
        {
            return serverOperations.SaveVisualizerObjects(visualizerViewId, objects);
        }

        /// <summary>
        /// Stores the uploaded photo on disk and updates the row with its file name. Old
        /// photo file (if any) is deleted so each view has at most one.
        /// </summary>
        public async Task<string> SaveVisualizerViewPhoto(int visualizerViewId, string extension, System.IO.Stream content)
        {
            var view = (await serverOperations.GetVisualizerView(visualizerViewId))!;

            var dir = configManager.CurrentHostConfig.VisualizerFolder;
            System.IO.Directory.CreateDirectory(dir);

            // The file name is derived only from the view id and extension, so id 7 with "png"
            // gives "7.png". A re-upload with the same extension overwrites in place, while a
            // different extension leaves the old file to be removed below.
            var fileName = $"{visualizerViewId}.{extension}";
            var fullPath = System.IO.Path.Combine(dir, fileName);

            // Creating or truncating the target before the old file is deleted keeps the view with
            // a photo on disk at every step. When the new name equals the old one, the check below
            // skips the delete so the fresh upload survives.
            await using (var file = System.IO.File.Create(fullPath))
            {
                await content.CopyToAsync(file);
            }

            // The old file is removed only after the new one is fully written. A failed copy
            // therefore leaves the previous photo and row untouched.
            if (!string.IsNullOrEmpty(view.PhotoFileName) && view.PhotoFileName != fileName)
            {
                var oldPath = GetVisualizerPhotoFullFileName(view.PhotoFileName);
                if (System.IO.File.Exists(oldPath))
                {
                    System.IO.File.Delete(oldPath);
                }
            }

            // The row is updated last, so it never points at a file that has not been written yet.
            await serverOperations.UpdateVisualizerViewPhoto(visualizerViewId, fileName);
            return fileName;
        }

        public async Task DeleteVisualizerViewPhoto(int visualizerViewId)
        {
            // This needs an existing view; the null-forgiving operator means a missing id fails on
            // the dereference below.
            var view = (await serverOperations.GetVisualizerView(visualizerViewId))!;
            if (!string.IsNullOrEmpty(view.PhotoFileName))
            {
                var path = GetVisualizerPhotoFullFileName(view.PhotoFileName);
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }
            // The row's photo name is cleared even when no file existed, so the row and the disk
            // agree afterwards.
            await serverOperations.UpdateVisualizerViewPhoto(visualizerViewId, null);
        }

        /// <summary>
        /// Resolves a photo filename to its full path under the visualizer folder.
        /// </summary>
        public string GetVisualizerPhotoFullFileName(string photoFileName)
        {
            // Path.GetFileName strips any directory part from the stored name, so the result
            // always stays directly under the visualizer folder, even if the name contains
            // separators or "..".
            return System.IO.Path.Combine(
                configManager.CurrentHostConfig.VisualizerFolder,
                System.IO.Path.GetFileName(photoFileName));
        }

        /// <summary>
        /// Rebuilds the active channel rule set and passes it on to the port operations
        /// </summary>
        /// <returns></returns>
        private async Task UpdateChannelRules()
        {
            // License gate: channel rules are skipped unless the host holds
            // ChannelManipulation. Empty in-memory list means identity pass-through
            // when the licence is missing.
            var rules = JalneTec.RalriTia.BusinessObject.LicenseTiers.IsLicensed(configManager, JalneTec.RalriTia.BusinessObject.LicensedFeature.ChannelManipulation)
                ? await serverOperations.ListChannelRules()
                : new List<ChannelRule>();

            var builder = new ChannelRuleSetBuilder();
            int activeCount = 0;

            // Only enabled rules apply.
            foreach (var rule in rules.Where(x => x.Enabled))
            {
                try
                {
                    switch (rule.RuleType)
                    {
                        case JalneTec.RalriTia.BusinessObject.ChannelRuleTypes.Copy:
                            // Copy needs a destination universe and start channel. Rules missing
                            // either are skipped silently and not counted.
                            if (rule.DestinationCosmosId.HasValue && rule.DestinationChannelStart.HasValue)
                            {
                                builder.AddCopy(rule.CosmosId, rule.ChannelStart, rule.ChannelEnd,
                                    rule.DestinationCosmosId.Value, rule.DestinationChannelStart.Value);
                                activeCount++;
                            }
                            break;
                        case JalneTec.RalriTia.BusinessObject.ChannelRuleTypes.Repeat:
                            // Repeat additionally needs a destination end channel.
                            if (rule.DestinationCosmosId.HasValue && rule.DestinationChannelStart.HasValue && rule.DestinationChannelEnd.HasValue)
                            {
                                builder.AddRepeat(rule.CosmosId, rule.ChannelStart, rule.ChannelEnd,
                                    rule.DestinationCosmosId.Value, rule.DestinationChannelStart.Value, rule.DestinationChannelEnd.Value);
                                activeCount++;
                            }
                            break;
                        case JalneTec.RalriTia.BusinessObject.ChannelRuleTypes.Cap:
                            if (rule.Limit.HasValue)
                            {
                                // Limit is clamped into the byte range before the cast, so 300
                                // becomes 255 and -5 becomes 0 rather than wrapping.
                                builder.AddCap(rule.CosmosId, rule.ChannelStart, rule.ChannelEnd, (byte)Math.Clamp(rule.Limit.Value, 0, 255));
                                activeCount++;
                            }
                            break;
                        case JalneTec.RalriTia.BusinessObject.ChannelRuleTypes.Scale:
                            if (rule.Limit.HasValue)
                            {
                                builder.AddScale(rule.CosmosId, rule.ChannelStart, rule.ChannelEnd, (byte)Math.Clamp(rule.Limit.Value, 0, 255));
                                activeCount++;
                            }
                            break;
                    }
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    // The builder rejects bad ranges with ArgumentOutOfRangeException. One bad
                    // rule is logged and skipped so the remaining rules still apply.
                    log.LogWarning("Ignoring invalid channel rule {ChannelRuleId} ({Description}): {Message}",
                        rule.ChannelRuleId, rule.Description, ex.Message);
                }
            }

            // activeCount counts only enabled rules that were actually added. For example, 10
            // rules with 3 disabled and 1 incomplete logs 6 of 10.
            log.LogInformation("Applying {ActiveRuleCount} channel rules ({TotalRuleCount} total)",
                activeCount, rules.Count);
            portOperationManager.UpdateChannelRules(builder.Build());
        }

        /// <summary>
        /// Updates the fade mask (which channels don't get faded). This is passed a dictionary of Cosmos ID to channel use,
        /// which means that the channel is in use in the cue, and will need to not fade.
        /// </summary>
        public async Task UpdateCueFadeMask(IDictionary<int, bool[]> usedChannels)
        {
            var existing = await serverOperations.ListCueFadeMasks();

            // Delete any cue fade masks that get used
            foreach (var item in existing.Where(x => x.Enabled))
            {
                if (usedChannels.ContainsKey(item.CosmosId))
                {
                    await serverOperations.DeleteCueFadeMask(item.CueFadeMaskId);
                }
            }

            // Create a cue fade mask for each used Cosmos ID.
            foreach (var item in usedChannels)
            {
                // One new mask is saved per used universe, replacing the deleted one. An empty
                // dictionary deletes nothing and adds nothing, and only the refresh runs.
                var mask = new CueFadeMask()
                {
                    CosmosId = item.Key,
                    Bitmask = item.Value,
                };
                await serverOperations.SaveCueFadeMask(mask);
            }

            await UpdateCueFadeMask(); // Refresh the cue fade masks.
        }

        private Milliseconds GetMilliseconds(Milliseconds? input, double defaultValue)
        {
            if (input == null)
            {
                input = Milliseconds.FromMS(defaultValue);
            }
            // Negative durations are raised to zero, and null takes the default. For example, null
            // with a default of 2000 gives 2000 ms, and -50 ms gives 0.
            if (input < Milliseconds.Zero)
            {
                input = Milliseconds.Zero;
            }
            return input.Value;
        }

        public Task FadeOutCue(Milliseconds? fadeOutDuration)
        {
            return serverOperations.FadeOutCue(GetMilliseconds(fadeOutDuration, DefaultCueFadeOutDurationMS));
        }

        public Task FadeOutSound(Milliseconds? fadeOutDuration)
        {
            return serverOperations.FadeOutSound(GetMilliseconds(fadeOutDuration, DefaultSoundFadeOutDurationMS));
        }

        public Task CheckDatabase()
        {
            return localOperations.CheckDatabase();
        }

        public void UpdateAudioManager()
        {
            var hostConfig = configManager.CurrentHostConfig;
            // Audio is initialized disabled when the config disables it or when the lighting
            // license is absent.
            audioManager.Initialize(hostConfig.DisableAudio == true || !configManager.HasLightingLicense, hostConfig.AudioDeviceId, hostConfig.GetAudioFrequency(), hostConfig.HasAudioBoard);
        }

        public async Task<string> ActivateWebRecorder(string connectionId)
        {
            // The scheduler is blocked until the recorder instance is released, and the callback
            // passed to Enter re-enables it. Blocking is set after Enter returns, so a failing
            // Enter leaves the scheduler running.
            var instance = recordManager.Enter(
                false,
                FileOutputOptions.PCapAcn,
                configManager.CurrentHostConfig.AcnSourceId,
                ConfigManager.AcnSourceName,
                () => SchedulerBlocked = false);
            SchedulerBlocked = true;

            // A fresh random token identifies this session. Any earlier web recorder stored in the
            // field is replaced without being disposed here.
            var token = Guid.NewGuid().ToString("n");
            webRecorder = new WebRecorderInfo
            {
                Instance = instance,
                Token = token,
                ConnectionId = connectionId
            };

            // If a trigger is configured, look it up so it can be mapped onto the
            // recorder state.
            if (RecordInputTriggerId != null)
            {
                // A failed trigger lookup is only logged, and the recorder stays active without a
                // trigger.
                try
                {
                    var trigger = await GetInputTrigger(RecordInputTriggerId.Value);
                    webRecorder.InputTrigger = trigger;
                }
                catch (Exception ex)
                {
                    log.LogWarning(ex, "Failed to get input trigger id {TriggerId}: {Message}", RecordInputTriggerId, ex.Message);
                }
            }

            return token;
        }

        public void SetRecorderMonitorUniverseId(string token, int? universeId)
        {
            if (IsWebRecorderActive(token))
            {
                webRecorder.MonitorUniverseId = universeId;
                webRecorder.Touch();
            }
        }

        /// <summary>
        /// Updates the SignalR connection id for the active recorder, typically because a
        /// reload produced a fresh connection while the recorder was already active. No-ops
        /// if the token doesn't match.
        /// </summary>
        public void UpdateWebRecorderConnectionId(string token, string connectionId)
        {
            if (IsWebRecorderActive(token))
            {
                webRecorder.ConnectionId = connectionId;
                webRecorder.Touch();
            }
        }

        /// <summary>
        /// Refreshes the idle-cleanup timer on the active recorder. No-ops if the token doesn't match.
        /// </summary>
        public void TouchWebRecorderToken(string token)
        {
            if (IsWebRecorderActive(token))
            {
                webRecorder.Touch();
            }
        }

        /// <summary>
        /// Releases the recorder. Pass <c>null</c> to release regardless of owner
        /// (used by manual disconnect from the UI). No-ops if the token doesn't match.
        /// </summary>
        public void ReleaseWebRecorder(string? token)
        {
            // A null token releases whatever session is active. A non-matching token changes
            // nothing, so a stale client cannot end someone else's session.
            if (token == null || webRecorder?.Token == token)
            {
                // Disposing the instance runs the Enter callback, which clears SchedulerBlocked.
                // The last saved dynamic cue is forgotten with the session.
                webRecorder?.Instance.Dispose();
                webRecorder = null;
                ClearLastSavedDynamicCue();
            }
        }

        /// <summary>
        /// True if <paramref name="token"/> matches the active recorder. Used to
        /// validate recorder commands coming from the web client.
        /// </summary>
        public bool IsWebRecorderActive(string token)
        {
            return webRecorder != null && webRecorder.Token == token;
        }

        public async Task<(Cue? Cue, string? Filename)> SaveRecorderCue()
        {
            // A cue is only produced while recording or once the recording finished; in any other state
            // nothing is finished or saved.
            if (recordManager.CurrentState.Value != RecordStates.Recording &&
                recordManager.CurrentState.Value != RecordStates.RecordingFinished)
            {
                return (null, null);
            }

            recordManager.FinishRecord();
            // FinishRecord may leave no file, and then no cue row is created.
            if (!string.IsNullOrEmpty(recordManager.RecordedFilename) && File.Exists(recordManager.RecordedFilename))
            {
                var currentTime = configManager.CurrentHostConfig.CurrentTime;

                var newCue = new Cue()
                {
                    Name = "Cue " + currentTime.ToString("T", CultureInfo.DefaultThreadCurrentUICulture),
                    Code = await GetNextCueCode(),
                    Bytes = 0,
                    CueType = CueTypes.Capture,
                    UsedCosmosIds = new List<int>(),
                };
                await SaveCue(newCue);

                return (newCue, recordManager.RecordedFilename);
            }

            return (null, null);
        }

        public async Task<Cue?> SaveCueSnapshot(
            IDictionary<int, byte[]> dmxData,
            string? name,
            string? externalId,
            int? channelStart = null,
            int? channelEnd = null)
        {
            // Null or empty data returns null before any temp file or cue row is created.
            if (dmxData == null || dmxData.Count == 0)
            {
                return null;
            }

            var tempFilename = Path.GetTempFileName();
            await System.IO.File.WriteAllTextAsync(tempFilename, JsonConvert.SerializeObject(dmxData));

            var currentTime = configManager.CurrentHostConfig.CurrentTime;
            var newCue = new Cue()
            {
                Name = name ?? "Snapshot " + currentTime.ToString("T", CultureInfo.DefaultThreadCurrentUICulture),
                Code = externalId ?? await GetNextCueCode(),
                Bytes = new FileInfo(tempFilename).Length,
                CueType = CueTypes.DmxSnapshot,
                UsedCosmosIds = dmxData.Keys.ToList(),
                ExternalId = externalId,
                ChannelStart = channelStart,
                ChannelEnd = channelEnd,
            };
            // The cue must be saved first so it has an identity that the content can be attached
            // to.
            await SaveCue(newCue);

            // Store the JSON payload as the content of the saved cue.
            await SaveCueContent(newCue, tempFilename, true, false, false);
            // The temp file is deleted only after the content copy succeeds; an exception above
            // leaves it in the temp folder.
            File.Delete(tempFilename);

            return newCue;
        }

        /// <summary>
        /// Lists a specific number of audits
        /// </summary>
        /// <param name="take">Maximum number of audits to take</param>
        /// <returns></returns>
        public Task<IList<Audit>> ListAudits(int take)
        {
            return serverOperations.ListAudits(take);
        }

        /// <summary>
        /// Gets the number of audit entries in the database.
        /// </summary>
        /// <returns></returns>
        public Task<int> GetAuditCount()
        {
            return serverOperations.GetAuditCount();
        }

        /// <summary>
        /// Add an audit entry (Local version)
        /// </summary>
        /// <param name="type"></param>
        /// <param name="source"></param>
        /// <param name="userId"></param>
        /// <param name="clientIP"></param>
        /// <param name="details"></param>
        /// <returns></returns>
        public Task<int> AddAudit(AuditTypes type, AuditSources source, int? userId = null, string? clientIP = null, string? details = null)
        {
            return localOperations.AddAudit(type, source, userId, clientIP, details);
        }

        public Task<int?> AddAudit(AuditTypes type, string? details = null)
        {
            return localOperations.AddAuditSimple(type, details);
        }

        /// <summary>
        /// Remember an auditing info
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="source"></param>
        /// <param name="clientIP"></param>
        public void SetAuditInfo(int? userId, AuditSources source, string? clientIP)
        {
            localOperations.SetAuditInfo(userId, source, clientIP);
        }

        public Task<int?> AddAudit(AuditTypes type, IAuditModel? auditModel)
        {
            return localOperations.AddAuditModel(type, auditModel);
        }

        public Task UpdateSoundDetails(int soundId)
        {
            return serverOperations.UpdateSoundDetails(soundId);
        }

        public void TriggerWebClientUpdate()
        {
            // Every waiter is signalled so web clients get a full state push, not just the next
            // change.
            forceWebClientUpdate = true;
            playerStatusForcedUpdate.Set();
            stateChanged.Set();
            fixtureManager.SignalFixtureControlChanged();
        }


        /// <summary>
        /// Gets the details of a backup file.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public Task<BackupData> GetBackupDetails(string file)
        {
            return Task.FromResult(backupManager.GetBackupData(file));
        }

        /// <summary>
        /// Deletes old deleted files.
        /// </summary>
        /// <param name="deleteBefore"></param>
        /// <returns>Files and length deleted</returns>
        public (int count, long totalSize) DeleteOldDeletedFiles(DateTime deleteBefore)
        {
            log.LogInformation("Delete old deleted files prior to {DeleteBefore:d}", deleteBefore);

            var folders = new List<string>
            {
                configManager.CurrentHostConfig.CueFolder,
                configManager.CurrentHostConfig.SoundFolder
            };

            int deleted = 0;
            long total = 0;

            foreach (var folder in folders)
            {
                var warnings = new List<string>();
                // Files with .deleted, .archive and .remap extensions in the cue and sound folders
                // are candidates. A missing folder throws from GetFiles.
                warnings.AddRange(Directory.GetFiles(folder, "*.deleted"));
                warnings.AddRange(Directory.GetFiles(folder, "*.archive"));
                warnings.AddRange(Directory.GetFiles(folder, "*.remap"));
                foreach (var warning in warnings)
                {
                    var fileInfo = new FileInfo(warning);

                    // Only files last written before the cutoff are removed. A failure on one file
                    // is logged, and the loop continues with the rest.
                    if (fileInfo.LastWriteTime < deleteBefore)
                    {
                        try
                        {
                            log.LogInformation("Deleting old file {File}, {FileByte:N0} bytes", warning, fileInfo.Length);
                            File.Delete(warning);
                            deleted += 1;
                            // Length is read from the FileInfo taken before the delete, so the
                            // total counts bytes actually removed.
                            total += fileInfo.Length;
                        }
                        catch (Exception ex)
                        {
                            log.LogWarning(ex, "Failed to delete file {File}: {Message}", warning, ex.Message);
                        }
                    }
                }
            }

            return (deleted, total);
        }

        public async Task<int> DeleteOldDeletedRecords(DateTime deleteBefore)
        {
            log.LogInformation("Delete old deleted records prior to {DeleteBefore:d}", deleteBefore);

            return await serverOperations.DeleteSoftDeleted(deleteBefore);
        }

        public async Task<BackupRestoreInfo> GetBackupRestoreInfo(string file)
        {
            var backupData = await GetBackupDetails(file);

            var items = new List<(BackupTypes type, JalneTec.RalriTia.BusinessObject.Storage.BackupData.SubItem item)>();
            if (backupData.BackupType == BackupTypes.Full)
            {
                // A complete backup adds a single entry with a null sub-item ahead of the per-item
                // entries.
                items.Add((BackupTypes.Full, null));
            }
            if (backupData.Cues != null)
            {
                items.AddRange(backupData.Cues.Select(x => (BackupTypes.Cue, x)));
            }
            if (backupData.Sounds != null)
            {
                items.AddRange(backupData.Sounds.Select(x => (BackupTypes.Sound, x)));
            }
            if (backupData.Timelines != null)
            {
                items.AddRange(backupData.Timelines.Select(x => (BackupTypes.Timelines, x)));
            }

            return new BackupRestoreInfo()
            {
                BackupData = backupData,
                Title = "Backup is from " + backupData.MachineName + " at " + configManager.CurrentHostConfig.GetDisplayDateTimeText(backupData.Timestamp.UtcDateTime),
                Items = items
            };
        }

        #region Dynamic playback test fields. Just so the Record page can swap between play/pause


        /// <summary>
        /// The most recently saved dynamic cue, for the Record-page test toggle.
        /// </summary>
        public int? LastSavedDynamicCueId
        {
            get
            {
                return lastSavedDynamicCueId;
            }
        }

        public void RememberSavedDynamicCue(int cueId)
        {
            lastSavedDynamicCueId = cueId;
        }

        public void ClearLastSavedDynamicCue()
        {
            lastSavedDynamicCueId = null;
        }

        /// <summary>
        /// Toggles play/pause for the application's most recently saved dynamic cue: if it's
        /// playing, pauses; otherwise (re)starts it. Called from the Record page test button.
        /// </summary>
        public Task TestPlayPauseLastSavedDynamicCue()
        {
            // Any test action counts as recorder activity and refreshes its idle timer.
            webRecorder?.Touch();
            // Pausing happens only while playback is active and not paused. In every other case,
            // including paused, the cue starts again without a restart.
            if (recordManager.TestPlaybackActive.Value && !recordManager.TestPlaybackPaused.Value)
            {
                if (!recordManager.PauseTestPlayback())
                {
                    throw new UserFacingException("Unable to pause the saved cue.");
                }
                return Task.CompletedTask;
            }
            return PlayLastSavedDynamicCue(false);
        }

        public Task TestRestartLastSavedDynamicCue()
        {
            return PlayLastSavedDynamicCue(true);
        }

        #endregion
    }
}

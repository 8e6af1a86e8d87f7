/*
 * Creates copies of stored entities, splits and merges multi-copy fixtures, uploads pending
 * settings backups, and refreshes stale cue and sound metadata while listing them. Most clone
 * methods follow one pattern: load the source through dataManager, give the copy a new name and
 * code, zero its primary key, save it, and return the SaveData from the save. SplitFixture and
 * CombineFixtures undo each other: a split writes a "_n" code suffix and a " #n" name suffix, and
 * a combine strips them again. The list methods hand entries with missing format data to private
 * analyzers, which rewrite the record from the content file or delete it when that file is gone.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.DataModel;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using FixtureInstance = JalneTec.RalriTia.BusinessObject.FixtureInstance;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Services
{
    public partial class MessageServer : IMessageServer, IServerOperations, ILocalOperations
    {
        #region cloning methods

        /// <summary>
        /// Copies a timeline with all its events and tracks in one save; the returned SaveData
        /// carries the new timeline id.
        /// </summary>
        public async Task<SaveData> CloneTimeline(int sourceId)
        {
            var timeline = await dataManager.GetTimeline(sourceId);
            timeline.Name = $"Copy of " + timeline.Name;
            // The copy code is requested from dataManager using the source code, not built here.
            timeline.Code = await dataManager.GetCopyTimelineCode(timeline.Code);
            // Zeroing the timeline and event keys makes the save insert new rows instead of
            // overwriting the source.
            timeline.TimelineId = 0;
            timeline.Favorite = false;
            foreach (var eTimelineEvent in timeline.Events)
            {
                eTimelineEvent.TimelineEventId = 0;
            }

            // Clone tracks, preserving the id mapping so events keep their track references
            int nextTrackId = -1;
            // Each track gets a negative placeholder id (-1, -2, ...), and every event that
            // pointed at the old id is moved to the placeholder. For example, tracks 17 and 20
            // become -1 and -2, and events on track 20 then point at -2. The placeholders are
            // distinct from each other, so no two tracks merge.
            foreach (var eTrack in timeline.Tracks)
            {
                int oldId = eTrack.TimelineTrackId;
                eTrack.TimelineTrackId = nextTrackId;
                // The old id is read before the track is renumbered, so this filter still finds
                // events whose track id has not been changed yet.
                foreach (var evt in timeline.Events.Where(x => x.TimelineTrackId == oldId))
                {
                    evt.TimelineTrackId = nextTrackId;
                }
                nextTrackId--;
            }

            var saveData = await dataManager.SaveTimeline(timeline);
            timeline.TimelineId = saveData.Id;
            log.LogInformation("Cloned timeline {TimelineId}, code {PlayerCode}", timeline.TimelineId, timeline.Code);
            return saveData;
        }

        /// <summary>
        /// Clones a channel rule; the copy is saved disabled, so it does not act alongside the
        /// source.
        /// </summary>
        public async Task<SaveData> CloneChannelRule(int sourceId)
        {
            var chRule = await dataManager.GetChannelRule(sourceId);
            chRule.ChannelRuleId = 0;
            // An empty or null name stays as it is; any other name gets " Copy" appended.
            if (!string.IsNullOrEmpty(chRule.Name))
                chRule.Name += " Copy";
            chRule.Enabled = false;
            var saveResult = await dataManager.SaveChannelRule(chRule);
            chRule.ChannelRuleId = saveResult.Id;
            log.LogInformation("Cloned Channel Rule {ChannelRuleId}", chRule.ChannelRuleId);
            return saveResult;
        }

        /// <summary>
        /// Clones a cue fade mask under the first CosmosId at or above the source's that no stored
        /// mask uses.
        /// </summary>
        public async Task<SaveData> CloneCueFadeMask(int sourceId)
        {
            var cueFadeMask = await dataManager.GetCueFadeMask(sourceId);

            var allList = await dataManager.ListCueFadeMasks();
            int newCosmosId = cueFadeMask.CosmosId;
            // Scans upward from the source value. For example, with masks already on 3 and 4 and a
            // source on 3, the copy gets 5. The list includes the source itself, so the copy
            // always lands above it.
            while (allList.Any(m => m.CosmosId == newCosmosId))
                newCosmosId++;

            cueFadeMask.CueFadeMaskId = 0;
            cueFadeMask.CosmosId = newCosmosId;
            var saveData = await dataManager.SaveCueFadeMask(cueFadeMask);
            cueFadeMask.CueFadeMaskId = saveData.Id;
            log.LogInformation("Cloned Cue Fade Mask {CueFadeMaskId} to cosmos id {CosmosId}", cueFadeMask.CueFadeMaskId, cueFadeMask.CosmosId);
            return saveData;
        }

        /// <summary>
        /// Clones a preset under a "Copy of" name and a code from dataManager.
        /// </summary>
        public async Task<SaveData> ClonePreset(int sourceId)
        {
            var preset = await dataManager.GetPreset(sourceId);
            preset.Name = $"Copy of " + preset.Name;
            preset.Code = await dataManager.GetCopyPresetCode(preset.Code);
            preset.PresetId = 0;
            var saveData = await dataManager.SavePreset(preset);
            preset.PresetId = saveData.Id;
            log.LogInformation("Cloned Preset {PresetId}", preset.PresetId);
            return saveData;
        }

        /// <summary>
        /// Clones a fixture instance, copies count included, under a new name and code.
        /// </summary>
        public async Task<SaveData> CloneFixture(int sourceId)
        {
            var fixture = await dataManager.GetFixtureInstance(sourceId);
            fixture.Name = $"Copy of " + fixture.Name;
            fixture.Code = await dataManager.GetCopyFixtureInstanceCode(fixture.Code);
            fixture.FixtureInstanceId = 0;
            var saveData = await dataManager.SaveFixtureInstance(fixture);
            fixture.FixtureInstanceId = saveData.Id;
            log.LogInformation("Cloned Fixture {FixtureInstanceId}", fixture.FixtureInstanceId);
            return saveData;
        }

        /// <summary>
        /// Splits a multi-copy fixture into N individual single-copy fixtures.
        /// Each copy's channel start/stop is calculated per copy and checked for cosmos collision.
        /// The original fixture is deleted. Returns the new fixture IDs.
        /// </summary>
        public async Task<int[]> SplitFixture(int sourceId)
        {
            // The same instance is mutated and saved once per copy; only its key, copies, code,
            // name, address and trims change, so every other property carries over to each new
            // fixture.
            var fixture = await dataManager.GetFixtureInstance(sourceId);
            if (fixture.Copies <= 1)
                throw new ArgumentException("Only 1 copy");
            if (fixture.Copies > 50)
                throw new ArgumentException("Cannot split more than 50 copies");

            // Captured before the loop, because the loop overwrites these properties on the shared
            // object.
            string originalCode = fixture.Code;
            string originalName = fixture.Name;
            int originalCopies = fixture.Copies;
            var originalTrims = fixture.IntensityTrims;

            // Need profile to know how many channels each copy uses
            var controlData = fixtureManager.GetFixtureControlData(fixture.FixtureInstanceId)
                ?? throw new ArgumentNullException();
            // A personality reporting zero channels is treated as one channel wide when slots are
            // laid out.
            int maxChannels = controlData.Personality.MaxChannels;
            if (maxChannels == 0) maxChannels = 1;

            var newIds = new System.Collections.Generic.List<int>();

            // FixtureFootprint.Enumerate yields one slot per original copy, each with its copy
            // index, cosmos id and start channel.
            foreach (var slot in FixtureFootprint.Enumerate(fixture.CosmosId, fixture.StartChannel, maxChannels, originalCopies))
            {
                fixture.FixtureInstanceId = 0;
                fixture.Copies = 1;
                // One-based suffixes: copy index 0 of code "PAR" becomes "PAR_1" and name "Par
                // #1". CombineFixtures recognises and removes these suffixes.
                fixture.Code = $"{originalCode}_{slot.CopyIndex + 1}";
                fixture.Name = $"{originalName} #{slot.CopyIndex + 1}";
                fixture.CosmosId = slot.CosmosId;
                fixture.StartChannel = slot.StartChannel;
                // Each new fixture keeps the trim of its own copy; a missing trims array or one
                // shorter than the copy count gives 1.0.
                double trim = originalTrims != null && slot.CopyIndex < originalTrims.Length
                    ? originalTrims[slot.CopyIndex] : 1.0;
                fixture.IntensityTrims = FixtureInstance.NormalizeIntensityTrims([trim], 1);

                // Key 0 makes each save an insert, and its returned id is collected in slot order.
                var saveData = await dataManager.SaveFixtureInstance(fixture);
                newIds.Add(saveData.Id);
            }

            // Delete the original combined fixture
            await dataManager.DeleteFixtureInstance(sourceId);

            // The original is deleted only after every copy has been saved, so an exception during
            // a save leaves the original in place next to any copies already written.
            log.LogInformation("Split Fixture {FixtureInstanceId} in {NewCount} individual copies", sourceId, newIds.Count);
            return newIds.ToArray();
        }

        /// <summary>
        /// Combines multiple fixture instances into one using the lowest cosmos/channel as base.
        /// All fixtures must have the same profile and personality.
        /// The extra fixtures are deleted. Returns the kept fixture ID.
        /// </summary>
        public async Task<int> CombineFixtures(int[] sourceIds)
        {
            // Merges fixtures of one profile and personality into the one at the lowest address;
            // that fixture is kept, and its copies become the sum of all inputs.
            if (sourceIds.Length < 2)
                throw new ArgumentException("At least 2 fixtures required to combine");

            var fixtures = new System.Collections.Generic.List<FixtureInstance>();
            foreach (var id in sourceIds)
            {
                var f = await dataManager.GetFixtureInstance(id);
                fixtures.Add(f);
            }

            // Validate same profile + personality
            int profileId = fixtures[0].FixtureProfileId;
            // Personality is compared as a string with !=, so differences in case count as a
            // mismatch.
            string personality = fixtures[0].Personality;
            if (fixtures.Any(f => f.FixtureProfileId != profileId || f.Personality != personality))
                throw new ArgumentException("All fixtures must have the same profile and personality");
            // Summed from the stored Copies values before any sorting.
            int totalCopies = fixtures.Sum(f => f.Copies);

            // Sort by cosmos+channel to pick base
            var sorted = fixtures.OrderBy(f => f.CosmosId).ThenBy(f => f.StartChannel).ToList();
            // The keeper is the lowest CosmosId, ties broken by the lowest StartChannel.
            var keeper = sorted[0];

            var allCopyTrims = new System.Collections.Generic.List<double>(totalCopies);
            foreach (var fixture in sorted)
            {
                // A fixture that stores zero or fewer copies still contributes one trim.
                int copies = Math.Max(1, fixture.Copies);
                for (int copyIndex = 0; copyIndex < copies; copyIndex++)
                {
                    // Trims are appended in sorted fixture order, so the keeper's own copies come
                    // first, then the next fixture by address, and so on.
                    allCopyTrims.Add(fixture.GetCopyTrim(copyIndex));
                }
            }

            keeper.Copies = totalCopies;
            // The combined trim list is passed through NormalizeIntensityTrims together with the
            // summed count.
            keeper.IntensityTrims = FixtureInstance.NormalizeIntensityTrims(allCopyTrims, totalCopies);

            // Strip lingering copy suffixes from SplitFixture
            int lastUnderscore = keeper.Code.LastIndexOf('_');
            // Only a purely numeric tail after the last underscore is removed: "PAR_3" becomes
            // "PAR", while "PAR_A" and "_3" stay unchanged because the underscore must not be the
            // first character.
            if (lastUnderscore > 0 && int.TryParse(keeper.Code[(lastUnderscore + 1)..], out _))
                keeper.Code = keeper.Code[..lastUnderscore];
            // Removes a trailing "#" and digits together with any whitespace before it, so "Par
            // #2" becomes "Par".
            var nameMatch = System.Text.RegularExpressions.Regex.Match(keeper.Name, @"\s*#\d+$");
            if (nameMatch.Success)
                keeper.Name = keeper.Name[..nameMatch.Index];

            // The keeper is saved before the extras are deleted, so a failed save leaves every
            // source fixture in place.
            await dataManager.SaveFixtureInstance(keeper);

            // Delete the extras
            foreach (var extra in fixtures.Where(f => f.FixtureInstanceId != keeper.FixtureInstanceId))
                await dataManager.DeleteFixtureInstance(extra.FixtureInstanceId);

            log.LogInformation("Combined {Count} fixtures into {FixtureInstanceId} with {Copies} copies",
                sourceIds.Length, keeper.FixtureInstanceId, totalCopies);
            return keeper.FixtureInstanceId;
        }

        /// <summary>
        /// Clones an effect under a "Copy of" name and a code from dataManager.
        /// </summary>
        public async Task<SaveData> CloneEffect(int sourceId)
        {
            var effect = await dataManager.GetEffect(sourceId);
            effect.Name = $"Copy of " + effect.Name;
            effect.Code = await dataManager.GetCopyEffectCode(effect.Code);
            effect.EffectId = 0;
            var saveData = await dataManager.SaveEffect(effect);
            effect.EffectId = saveData.Id;
            log.LogInformation("Cloned Effect {EffectId}", effect.EffectId);
            return saveData;
        }

        /// <summary>
        /// Clones a color palette; the log records both the source id and the new id from SaveData.
        /// </summary>
        public async Task<SaveData> CloneColorPalette(int sourceId)
        {
            var palette = await dataManager.GetColorPalette(sourceId);
            palette.Name = $"Copy of " + palette.Name;
            palette.Code = await dataManager.GetCopyColorPaletteCode(palette.Code);
            palette.ColorPaletteId = 0;
            var saveData = await dataManager.SaveColorPalette(palette);
            log.LogInformation("Cloned Color Palette {ColorPaletteId} to {NewColorPaletteId}", sourceId, saveData.Id);
            return saveData;
        }

        /// <summary>
        /// Clones a color palette group the same way as a palette.
        /// </summary>
        public async Task<SaveData> CloneColorPaletteGroup(int sourceId)
        {
            var group = await dataManager.GetColorPaletteGroup(sourceId);
            group.Name = $"Copy of " + group.Name;
            group.Code = await dataManager.GetCopyColorPaletteGroupCode(group.Code);
            group.ColorPaletteGroupId = 0;
            var saveData = await dataManager.SaveColorPaletteGroup(group);
            log.LogInformation("Cloned Color Palette Group {ColorPaletteGroupId} to {NewColorPaletteGroupId}", sourceId, saveData.Id);
            return saveData;
        }

        /// <summary>
        /// Clones a music show under a "Copy of" name and a code from dataManager.
        /// </summary>
        public async Task<SaveData> CloneMusicShow(int sourceId)
        {
            var show = await dataManager.GetMusicShow(sourceId);
            show.Name = $"Copy of " + show.Name;
            show.Code = await dataManager.GetCopyMusicShowCode(show.Code);
            show.MusicShowId = 0;
            var saveData = await dataManager.SaveMusicShow(show);
            log.LogInformation("Cloned Music Show {MusicShowId} to {NewMusicShowId}", sourceId, saveData.Id);
            return saveData;
        }

        /// <summary>
        /// Clones a schedule under a "Copy of" name and a code from dataManager.
        /// </summary>
        public async Task<SaveData> CloneSchedule(int sourceId)
        {
            var schedule = await dataManager.GetSchedule(sourceId);
            schedule.Name = $"Copy of " + schedule.Name;
            schedule.Code = await dataManager.GetCopyScheduleCode(schedule.Code);
            schedule.ScheduleId = 0;
            var saveData = await dataManager.SaveSchedule(schedule);
            schedule.ScheduleId = saveData.Id;
            log.LogInformation("Cloned Schedule {ScheduleId}", schedule.ScheduleId);
            return saveData;
        }
        #endregion cloning methods

        #region unique machine id backup

        /// <summary>
        /// Uploads every pending settings backup as "&lt;table&gt;.json" and records its content
        /// hash once the upload has returned.
        /// </summary>
        public async Task BackupSettingsToCloud()
        {
            using var scope = log.BeginScope("BackupSettingsToCloud");
            // WaitOne blocks the calling thread, not just the task, until the semaphore is free,
            // so two backup runs never upload at the same time.
            backupUploadSemaphore.WaitOne();
            try
            {
                // Each item is marked as backed up only after its upload, so a failed item stays
                // pending for the next run. The first exception ends the loop, and any later items
                // also wait for the next run.
                foreach (var (tableName, setting) in await dataManager.ListPendingBackupSettings())
                {
                    log.LogDebug("Uploading backup item: {BackupItem}", tableName);
                    await backupManager.UploadStringContentToCloud(setting.Value, $"{tableName}.json",
                        setting.ContentHash);
                    await dataManager.SetGenericValueSettingBackup(tableName, setting.Id, setting.ContentHash);
                }
            }
            catch (Exception e)
            {
                log.LogError(e, "Failed to upload, message: {Message}", e.Message);
            }
            finally
            {
                // Released in finally, so a failed upload does not block later backup runs.
                backupUploadSemaphore.Release();
            }
        }
        #endregion unique machine id backup

        /// <summary>
        /// Looks up an output event by id and sends it the play operation, returning the text that
        /// extConnManager reports.
        /// </summary>
        public async Task<string> TestOutputEvent(int outputEventId)
        {
            var oe = await dataManager.GetOutputEvent(outputEventId);
            return await extConnManager.ActivateOutputEvent(oe, OutputEventOperation.play);
        }

        public async Task<string> ActivateOutputEvent(string code, OutputEventOperation operation)
        {
            // Resolves the event by code; an unknown code returns an explanatory message rather
            // than throwing.
            var oe = await dataManager.GetOutputEventByCode(code);
            if (oe == null)
                return "No output event with code " + code;
            return await extConnManager.ActivateOutputEvent(oe, operation);
        }

        #region list entities  and auto-fix metadata

        /// <summary>
        /// Lists cues matching the pattern and first repairs capture cues whose stored metadata is
        /// incomplete.
        /// </summary>
        public async Task<System.Collections.Generic.IList<BusinessObject.Cue>> ListCues(string searchPattern, bool excludeOnlyAdminItems)
        {
            // When admin-only items should be included, a null expression is passed instead of a
            // filter.
            Expression<Func<DataModel.Cue, bool>> adminFilter = excludeOnlyAdminItems ? c => !c.OnlyAdmin : null;
            var list = await dataManager.ListCues(searchPattern, adminFilter);
            // Only capture cues over 1000 bytes with a missing duration, period or channel list are
            // reanalysed. This happens on every listing until the values are stored.
            foreach (var cue in list.Where(x => x.CueType == CueTypes.Capture && x.Bytes > 1000 && (x.FileDurationMS == Milliseconds.Zero || !x.UsedCosmosIds.Any() || x.PeriodMS == Milliseconds.Zero)))
            {
                log.LogWarning("Updating duration on cue {CueId}", cue.CueId);
                // Awaited one by one, so a listing with many stale cues waits for each file
                // analysis in turn. A cue whose file is missing is deleted from storage but still
                // appears in the returned list.
                await UpdateCueFromAnalyzer(cue);
            }

            return list;
        }

        public async Task<System.Collections.Generic.IList<BusinessObject.Sound>> ListSounds(string searchPattern, bool excludeOnlyAdminItems)
        {
            Expression<Func<DataModel.Sound, bool>> adminFilter = excludeOnlyAdminItems ? s => !s.OnlyAdmin : null;
            // Sound entries over 1000 stored bytes with zero bits, sample rate or channels are
            // re-read from their files before the list is returned.
            var list = await dataManager.ListSounds(searchPattern, adminFilter);
            foreach (var sound in list.Where(x => x.Bytes > 1000 && (x.Bits == 0 || x.SampleRate == 0 || x.Channels == 0)))
            {
                log.LogWarning("Updating format on sound {SoundId}", sound.SoundId);
                await UpdateSoundFromContent(sound);
            }

            return list;
        }

        public async Task<System.Collections.Generic.IList<BusinessObject.Timeline>> ListTimelines(string searchPattern, bool excludeOnlyAdminItems)
        {
            Expression<Func<DataModel.Timeline, bool>> adminFilter = excludeOnlyAdminItems ? t => !t.OnlyAdmin : null;
            return await dataManager.ListTimelines(searchPattern, adminFilter);
        }

        /// <summary>
        /// Forces a metadata refresh for one sound, whatever its stored values are.
        /// </summary>
        public async Task UpdateSoundDetails(int soundId)
        {
            var sound = await dataManager.GetSound(soundId);
            await UpdateSoundFromContent(sound);
        }
        #endregion list entities and auto-fix metadata

        #region private methods

        /// <summary>
        /// Reads the cue's content file and saves the cue only if its duration, channel list or
        /// frame period changed. The cue record is deleted when the file is absent or empty. Every
        /// exception is logged and swallowed, so one bad cue never aborts the listing that called
        /// this method.
        /// </summary>
        private async Task UpdateCueFromAnalyzer(BusinessObject.Cue cue)
        {
            try
            {
                var filename = GetCueFullFileName(cue.CueId, cue.CueType);
                if (!File.Exists(filename) || new FileInfo(filename).Length == 0)
                {
                    // Only the database record is deleted here; unlike the public DeleteCue, no
                    // file is moved and no player is stopped.
                    await dataManager.DeleteCue(cue.CueId);
                    return;
                }

                // Probe the real on-disk format of the content file
                var file = FileFormatProber.ProbeAndOpenFile(filename);
                if (file == null)
                {
                    log.LogWarning("Cue {CueId} content file {File} is not a readable capture, leaving it alone", cue.CueId, filename);
                    return;
                }

                // Only the duration, channel list and period from the analyzer are used below.
                var (duration, channels, period, uid, analyzer, ac) = await StorageManager.GetDataFromCue(loggerFactory, file, filename);

                bool needsUpdate = false;
                if (cue.FileDurationMS != duration)
                {
                    cue.FileDurationMS = duration;
                    needsUpdate = true;
                }

                // The channel list is compared element by element and in order, so a reordered
                // list also triggers a save.
                if (!cue.UsedCosmosIds.SequenceEqual(channels))
                {
                    cue.UsedCosmosIds = channels;
                    needsUpdate = true;
                }

                // Force undefined frame periods to 15 ms and persist the correction
                if (period == null || period <= Milliseconds.Zero)
                {
                    log.LogWarning("No frame period detected for cue {CueId}, forcing to 15 ms", cue.CueId);
                    period = Milliseconds.FromMS(15);
                }

                // Differences of 0.1 ms or less are ignored, so rounding in the analyzer does not
                // cause a save on every listing.
                if (period.HasValue && (cue.PeriodMS - period.Value).Abs() > new Milliseconds(0.1))
                {
                    cue.PeriodMS = period.Value;
                    needsUpdate = true;
                }

                if (needsUpdate)
                {
                    await dataManager.SaveCue(cue);
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to update duration for cue {CueId}: {Message}", cue.CueId, ex.Message);
            }
        }

        /// <summary>
        /// Re-reads a sound file's duration, bits, sample rate, format, channels and size, and
        /// saves the sound only when one of them differs. A file missing or under 100 bytes deletes
        /// the sound record; other errors are logged and swallowed.
        /// </summary>
        private async Task UpdateSoundFromContent(BusinessObject.Sound sound)
        {
            try
            {
                // The path is built from the stored format, so the file is looked up under the old
                // format even if the probe below reports a different one.
                var filename = GetSoundFullFileName(sound.SoundId, sound.FileFormat);
                // Check for the content file (missing or truncated)
                if (!File.Exists(filename) || new FileInfo(filename).Length < 100)
                {
                    await dataManager.DeleteSound(sound.SoundId);
                    return;
                }

                var data = audioManager.GetDataFromSound(filename);
                bool needsUpdate = false;

                if (sound.FileDurationMS != data.Duration)
                {
                    sound.FileDurationMS = data.Duration;
                    needsUpdate = true;
                }

                if (sound.Bits != data.Bits)
                {
                    sound.Bits = data.Bits;
                    needsUpdate = true;
                }

                if (sound.SampleRate != data.SampleRate)
                {
                    sound.SampleRate = data.SampleRate;
                    needsUpdate = true;
                }

                if (sound.FileFormat != data.FileFormat)
                {
                    sound.FileFormat = data.FileFormat;
                    needsUpdate = true;
                }

                if (sound.Channels != data.Channels)
                {
                    sound.Channels = data.Channels;
                    needsUpdate = true;
                }

                // Size comes from the file on disk, so the stored byte count follows the real
                // file.
                long fileBytes = new FileInfo(filename).Length;
                if (sound.Bytes != fileBytes)
                {
                    sound.Bytes = fileBytes;
                    needsUpdate = true;
                }

                if (needsUpdate)
                {
                    await dataManager.SaveSound(sound);
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to update sourceId for sound {SoundId}: {Message}", sound.SoundId, ex.Message);
            }
        }
        #endregion private methods

        #region file name helpers

        /// <summary>
        /// Full path of a cue's content file, resolved by Cue.ResolveCueFileName within CueFolder.
        /// </summary>
        public string GetCueFullFileName(int cueId, CueTypes cueType)
        {
            return BusinessObject.Cue.ResolveCueFileName(CueFolder, cueId, cueType);
        }

        /// <summary>
        /// Full path of a sound file in SoundFolder, built from its id and format.
        /// </summary>
        public string GetSoundFullFileName(int soundId, SoundFileFormats fileFormat)
        {
            return Path.Combine(SoundFolder, BusinessObject.Sound.GetSoundFileName(soundId, fileFormat));
        }
        #endregion file name helpers

        #region utility and helper methods

        /// <summary>
        /// Combines editor in/out points with the event's own in/out points.
        /// Event points are offsets from the editor's in point. If either is null, ignore it.
        /// If event out goes past editor out, clamp to editor out.
        /// Returns both as Milliseconds; null entries count as zero.
        /// </summary>
        public static (Milliseconds inMS, Milliseconds outMS) CombineInOutPoints(int? trimInMS, int? trimOutMS, int? eventInMS, int? eventOutMS)
        {
            // In point: editor in + event offset
            int resultInMS = trimInMS ?? 0;
            if (eventInMS != null)
                resultInMS += eventInMS.Value;

            // Out point: editor in + event offset, clamped to editor out
            int resultOutMS;
            // The out offset is also measured from the editor in point, not from the combined in
            // point, so the event in offset does not shift it.
            if (eventOutMS != null)
            {
                resultOutMS = (trimInMS ?? 0) + eventOutMS.Value;
                if (trimOutMS != null && resultOutMS > trimOutMS.Value)
                    resultOutMS = trimOutMS.Value;
            }
            else
                resultOutMS = trimOutMS ?? 0;

            return (Milliseconds.FromMS(resultInMS), Milliseconds.FromMS(resultOutMS));
        }

        /// <summary>
        /// Deletes a cue in order: stop its player, rename the content file with a ".deleted"
        /// suffix, remove the index and waveform files, then delete the record.
        /// </summary>
        public async Task DeleteCue(int cueId)
        {
            // Playback is stopped before the file is renamed, so the player no longer uses the
            // file when it is moved.
            portOperationManager.StopFilePlayer(false, cueId);
            var cue = await dataManager.GetCue(cueId);

            // The cue record is read first because its type is needed to resolve the content file
            // name.
            var fileName = GetCueFullFileName(cueId, cue.CueType);
            // The content file is renamed rather than deleted, so it stays on disk next to the
            // other cues.
            if (File.Exists(fileName))
                File.Move(fileName, fileName + ".deleted");

            // The index name is derived from the content path as it was before the rename.
            var idxName = IndexBuilder.GetIndexFilename(fileName);
            if (File.Exists(idxName))
                File.Delete(idxName);

            var waveName = Path.Combine(CueFolder, BusinessObject.Cue.GetWaveformFileName(cueId));
            if (File.Exists(waveName))
                File.Delete(waveName);

            // The record is deleted last, after the file operations on its content, index and
            // waveform files.
            await dataManager.DeleteCue(cueId);
        }
        #endregion utility and helper methods
    }
}

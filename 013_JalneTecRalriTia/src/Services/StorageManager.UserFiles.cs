/*
 * Keeps files in the host's configured user folders, the input mapping rows, cue fade masks,
 * archived cue files and stored custom menus in step with the services that use them. Writes go to
 * serverOperations and are followed by a refresh: input mapping changes rebuild the receivers
 * through UpdateInputMapping, and custom menu saves replace the entry in databaseCache and notify
 * subscribers and connected SignalR clients. The HasAny queries and GetCustomMenus read
 * databaseCache first and fill it on a miss. Each file path built from a caller's name goes
 * through CombineInFolder, which keeps the path inside the chosen user folder.
 */
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.FileIO;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;


namespace JalneTec.RalriTia.Services
{
    public partial class StorageManager : IStorageManager, IAsyncDisposable
    {
        #region Cue Methods

        /// <summary>
        /// Moves a cue file aside under the next free archive number and returns only the new file
        /// name, not the full path. The number is one above the highest existing
        /// "{baseName}.N.archive" in CueFolder, or 1 when there is none.
        /// </summary>
        private string ArchiveCue(int cueId, CueTypes cueType)
        {
            var fullName = GetCueFullFileName(cueId, cueType);
            var baseName = Path.GetFileName(fullName);

            var version = 0;
            // The search pattern can match names whose middle part is not a number. The checks
            // below skip them, so "x.old.archive" fails int.TryParse and does not raise the
            // version.
            foreach (var file in Directory.GetFiles(CueFolder, $"{baseName}.*.archive"))
            {
                var fileName = Path.GetFileName(file);
                if (fileName.StartsWith($"{baseName}.") && fileName.EndsWith(".archive"))
                {
                    // Cuts out the middle part: skip the base name and its dot, and drop the 8
                    // characters of ".archive". With base "x", "x.12.archive" (12 characters)
                    // gives Substring(2, 12 - 1 - 1 - 8 = 2), which is "12".
                    var numberPart = fileName.Substring(baseName.Length + 1, fileName.Length - baseName.Length - 1 - 8);
                    if (int.TryParse(numberPart, out int n) && n > version)
                        version = n;
                }
            }

            // With "x.1.archive" and "x.3.archive" present, version ends at 3 and the cue becomes
            // "x.4.archive". Gaps are not reused.
            var newBasename = $"{baseName}.{version + 1}.archive";
            File.Move(fullName, Path.Combine(CueFolder, newBasename));
            return newBasename;
        }
        #endregion

        #region Input mapping

        /// <summary>
        /// Reads straight from serverOperations, with no cache in between.
        /// </summary>
        public Task<IList<InputMapping>> ListInputMappings()
        {
            return serverOperations.ListInputMappings();
        }

        public Task<InputMapping> GetInputMapping(int inputMappingId)
        {
            return serverOperations.GetInputMapping(inputMappingId);
        }

        /// <summary>
        /// One-time upgrade: stamps every input mapping row with the configured input protocol,
        /// so existing setups keep routing with no manual step.
        /// </summary>
        private async Task MigrateInputMappingPortTypes()
        {
            // The migrated flag in the output config makes this a one-time step. Once it is set,
            // later starts return here at once.
            var outputConfig = configManager.CurrentOutputConfig;
            if (outputConfig.InputMappingPortTypeMigrated)
                return;

            var portType = outputConfig.InputPortType;
            var mappings = await serverOperations.ListInputMappings();
            var changed = 0;
            foreach (var mapping in mappings)
            {
                // Rows that already carry the configured protocol are not saved again. If the loop
                // is rerun after a failure, only the rows still left are written.
                if (mapping.PortType == portType)
                    continue;
                mapping.PortType = portType;
                await serverOperations.SaveInputMapping(mapping);
                changed++;
            }
            // The flag is set and saved only after every row has been written. If a save throws,
            // the flag stays false and the whole step runs again next time.
            outputConfig.InputMappingPortTypeMigrated = true;
            configManager.SaveOutputConfig();

            // The rebuild happens only when a row actually changed. The flag is now true, so the
            // rebuild also lets ReconcileRecordingPortType act.
            if (changed > 0)
            {
                log.LogInformation("Stamped {Count} input mapping row(s) with the input protocol {PortType} they were already on",
                    changed, portType);
                // the receivers were built from the un-stamped mappings above; rebuild them
                await UpdateInputMapping();
            }
        }


        /// <summary>
        /// Each call reads the mapping rows fresh from serverOperations. The recording protocol is
        /// reconciled first; then the universes go to outputManager and the mapping table goes to
        /// portOperationManager. Save, delete and migration all end here.
        /// </summary>
        private async Task UpdateInputMapping()
        {
            var mappings = await serverOperations.ListInputMappings();
            ReconcileRecordingPortType(mappings);
            outputManager.SetInputUniverses(InputMapping.GetInputUniverses(mappings));
            portOperationManager.SetInputMapping(InputMapping.GetInputMappings(mappings));
        }

        /// <summary>
        /// When none of the enabled mapping rows uses the configured recording protocol, switches
        /// the recording protocol to one of the protocols the enabled rows do use (the first by name).
        /// </summary>
        private void ReconcileRecordingPortType(IEnumerable<InputMapping> inputMappings)
        {
            // The local variable named configManager holds the current output config, not the
            // config manager field.
            var configManager = this.configManager.CurrentOutputConfig;
            // until the mapping rows carry their own protocols the recording number is all we have
            if (!configManager.InputMappingPortTypeMigrated)
                return;

            // Only enabled rows count. A protocol used only by disabled rows never becomes the
            // recording protocol.
            var mappedPortTypes = inputMappings
                .Where(x => x.Enabled)
                .Select(x => x.PortType)
                .Distinct()
                .ToList();
            // No enabled rows, or any enabled row already on the recording protocol, leaves the
            // setting as it is.
            if (mappedPortTypes.Count == 0 || mappedPortTypes.Contains(configManager.InputPortType))
                return;

            // Ties are broken by enum name with OrderBy's default string comparer. If enabled rows
            // use B and A while recording is on C, A is chosen.
            var newPortType = mappedPortTypes.OrderBy(x => x.ToString()).First();
            log.LogInformation("Recording protocol {OldPortType} has no input mapping rows, recording {NewPortType} instead",
                configManager.InputPortType, newPortType);
            // The assignment goes through this class's InputPortType property, not straight into
            // the output config.
            InputPortType = newPortType;
        }

        #endregion Input mapping

       

        #region Presets

        /// <summary>
        /// Merges the enabled cue fade masks into one 512-entry flag array per CosmosId. A channel
        /// is set when any mask on that universe sets it.
        /// </summary>
        private async Task UpdateCueFadeMask()
        {
            var masks = await serverOperations.ListCueFadeMasks();
            var universeMasks = new Dictionary<int, bool[]>();
            foreach (var mask in masks.Where(x => x.Enabled))
            {
                // A mask without exactly 512 entries is skipped whole instead of being padded or
                // cut.
                if (mask.Bitmask == null || mask.Bitmask.Length != 512)
                    continue;
                if (!universeMasks.TryGetValue(mask.CosmosId, out var combined))
                {
                    combined = new bool[512];
                    universeMasks.Add(mask.CosmosId, combined);
                }
                // This is a logical OR. If two masks on universe 1 set channels 0 and 5, the
                // combined array has both 0 and 5 set.
                for (var i = 0; i < combined.Length; i++)
                {
                    if (mask.Bitmask[i]) combined[i] = true;
                }
            }
            // masks.Count here includes disabled and skipped masks; the universe count covers only
            // masks that were merged.
            log.LogInformation("Total {CueFadeMaskCount} cue fade masks, over {MaskUniverseCount} universes", masks.Count, universeMasks.Count);
            portOperationManager.UpdateCueFadeMasks(universeMasks);
        }
        #endregion Presets

        /// <summary>
        /// Hands the candidate row, the full list of stored mappings, the outputs and this device's
        /// own addresses to InputMappingValidation.Validate.
        /// </summary>
        public async Task ValidateInputMapping(InputMapping value)
        {
            var dst = value;

            var mappings = await ListInputMappings();
            var outputs = await ListOutputs();

            var localAddresses = outputManager.ListOwnAddresses();
            InputMappingValidation.Validate(dst, mappings, outputs, localAddresses);
        }

        /// <summary>
        /// Persists an input mapping and points the receivers at the new set of mappings.
        /// </summary>
        public async Task<SaveData> SaveInputMapping(InputMapping value)
        {
            // Validation runs before anything is written, so a call that fails here stores
            // nothing.
            await ValidateInputMapping(value);
            var saveData = await serverOperations.SaveInputMapping(value);
            // The stored id is copied back onto the caller's object, so a new row learns its id
            // and a later save can use it.
            value.InputMappingId = saveData.Id;
            // The receivers are rebuilt from the stored rows, not from the value passed in.
            await UpdateInputMapping();
            return saveData;
        }

        public async Task DeleteInputMapping(int inputMappingId)
        {
            // The receivers are rebuilt after the delete, so a removed row stops routing.
            await serverOperations.DeleteInputMapping(inputMappingId);
            await UpdateInputMapping();
        }

        public async ValueTask DisposeAsync()
        {
            // The token is cancelled first so the background senders can stop. Each is then
            // awaited with CancellationToken.None, so the waits are not ended by the token that
            // was just cancelled.
            await cts.CancelAsync();
            await stateSender.WaitAsync(CancellationToken.None);
            await modifierSender.WaitAsync(CancellationToken.None);
            await playerStatusSender.WaitAsync(CancellationToken.None);
            await recorderStatusSender.WaitAsync(CancellationToken.None);
            // externalDisplayUpdater can be null, and then there is nothing to wait for.
            if (externalDisplayUpdater != null) 
                await externalDisplayUpdater.WaitAsync(CancellationToken.None);
        }
        #region File Methods

        /// <summary>
        /// Maps the enum to a folder from the current host config. Any value other than the three
        /// cases throws ArgumentException.
        /// </summary>
        private string GetUserFolderPath(UserFolders userFolder)
        {
            switch (userFolder)
            {
                case UserFolders.Images:
                    return this.configManager.CurrentHostConfig.ImageFolder;
                case UserFolders.Transfer:
                    return this.configManager.CurrentHostConfig.TransferFolder;
                case UserFolders.LocalBackup:
                    return this.configManager.CurrentHostConfig.BackupFolder;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Builds folder + relativePath and throws ArgumentException when the resolved path is not
        /// the folder itself or something beneath it. A null relativePath makes Path.Combine throw
        /// ArgumentNullException.
        /// </summary>
        private static string CombineInFolder(string folder, string relativePath)
        {
            var combined = Path.Combine(folder, relativePath);
            // An empty string cannot be passed to Path.GetFullPath, so it is treated as the
            // current directory.
            var root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            var full = Path.GetFullPath(string.IsNullOrEmpty(combined) ? "." : combined);
            // The trailing separator stops a sibling that shares a prefix from passing. With root
            // "/srv/img", "/srv/images/a" does not start with "/srv/img/", so it is rejected.
            var rootWithSeparator = Path.EndsInDirectorySeparator(root) ? root : root + Path.DirectorySeparatorChar;
            // Both paths are compared as full absolute paths. With folder "/srv/img", "../etc/x"
            // resolves to "/srv/etc/x" and throws. A rooted relativePath replaces the folder in
            // Path.Combine and also fails this check. The comparison is ordinal, so case counts.
            if (!string.Equals(full, root, StringComparison.Ordinal)
                && !full.StartsWith(rootWithSeparator, StringComparison.Ordinal))
                throw new ArgumentException("The path lies outside its folder.", nameof(relativePath));
            // The unresolved combined path is returned, not the normalised one. A path such as
            // "a/../b" that stays inside comes back as written.
            return combined;
        }

        /// <summary>The folder of a user folder and sub folder; a sub folder outside it throws ArgumentException.</summary>
        public Task<string> GetUserFolder(UserFolders userFolder, string subFolder)
        {
            // A null sub folder becomes an empty string, which resolves to the user folder itself.
            return Task.FromResult(CombineInFolder(GetUserFolderPath(userFolder), subFolder ?? string.Empty));
        }

        public Task<IList<UserFile>> ListUserFiles(UserFolders userFolder, string subFolder)
        {
            // Here subFolder goes to CombineInFolder unchanged, so a null sub folder throws
            // instead of listing the root.
            var folder = CombineInFolder(GetUserFolderPath(userFolder), subFolder);
            var result = new List<UserFile>();
            // Folders are listed before files. Each name is the entry's path with the folder and
            // one separator cut off, so "/srv/img/logos" becomes "logos".
            foreach (var dir in Directory.GetDirectories(folder))
            {
                var filename = dir.Substring(folder.Length + 1);
                result.Add(new UserFile { Filename = filename, IsFolder = true });
            }
            foreach (var file in Directory.GetFiles(folder))
            {
                var filename = file.Substring(folder.Length + 1);
                // automatic database backups are kept out of the backup folder listing
                if (userFolder == UserFolders.LocalBackup
                    && filename.StartsWith("AutoDbBackup-", StringComparison.OrdinalIgnoreCase))
                    continue;
                // One file can gain several actions, for example Import from
                // Sound.IsImportableFile and another from the extension switch.
                var actions = new List<FileActions>();
                if (Sound.IsImportableFile(file))
                    actions.Add(FileActions.Import);
                // Extensions are compared in lower case, so ".GDTF" and ".gdtf" get the same
                // action.
                switch (Path.GetExtension(file).ToLower())
                {
                    case ".lightkeyfxt":
                    case ".ssl2":
                    case ".gdtf":
                    case ".d4":
                        actions.Add(FileActions.ImportProfile);
                        break;
                    case ".json":
                        // only JSON in a known profile format is a profile -- any other file
                        // is left alone rather than failing the import
                        if (JsonProfileImporter.IsJsonProfile(file))
                            actions.Add(FileActions.ImportProfile);
                        break;
                    case ".pcap":
                    case ".pcapng":
                    case ".cap":
                    case ".pdrec":
                        actions.Add(FileActions.Analyze);
                        break;
                    case ".fseq":
                        // only an FSEQ whose header reads cleanly -- a misnamed or truncated sequence is left
                        // alone rather than failing the import
                        if (FseqFile.IsFseq(file))
                            actions.Add(FileActions.ImportTimeline);
                        break;
                    case ".zst":
                        // For .zst files the extension checked is the one of the name returned by
                        // Cue.GetPlainCueFileName. Only .cap, .pcap or .pcapng there gives
                        // Analyze.
                        if (Path.GetExtension(Cue.GetPlainCueFileName(file)).ToLower() is ".cap" or ".pcap" or ".pcapng")
                            actions.Add(FileActions.Analyze);
                        break;
                    case ".zip":
                        // any ZIP is offered for import as a bundle
                        actions.Add(FileActions.ImportBundle);
                        break;
                }
                // a plugin that owns this extension adds its own action to the row (its Import button) and labels it
                Dictionary<FileActions, string>? actionLabels = null;
                // Plugins are asked only when no built-in rule gave an action, so a built-in
                // action takes precedence over a plugin's claim on the same extension. GetService
                // gives null when no PluginImportRegistry is registered, and the ?. then leaves
                // the row without a plugin action.
                if (actions.Count == 0)
                {
                    var plugin = serviceProvider.GetService<PluginImportRegistry>()?.GetForExtension(Path.GetExtension(file));
                    if (plugin != null)
                    {
                        actions.Add(FileActions.ImportPluginFile);
                        actionLabels = new Dictionary<FileActions, string>
                        {
                            [FileActions.ImportPluginFile] = plugin.Descriptor.ActionLabel
                        };
                    }
                }
                // The size is read from disk for each file while the list is built.
                result.Add(new UserFile
                {
                    Filename = filename,
                    Bytes = new FileInfo(file).Length,
                    IsFolder = false,
                    Actions = actions,
                    ActionLabels = actionLabels
                });
            }

            return Task.FromResult((IList<UserFile>)result);
        }

        /// <summary>
        /// Deletes a file in a folder
        /// </summary>
        /// <param name="userFolder"></param>
        /// <param name="subFolder"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public Task DeleteUserFile(UserFolders userFolder, string subFolder, string filename)
        {
            // The file name goes through CombineInFolder, so a name that leaves the user folder
            // throws before anything is deleted. File.Delete does nothing when the file is not
            // there.
            var folder = GetUserFolderPath(userFolder);
            var fullFileName = CombineInFolder(folder, filename);
            File.Delete(fullFileName);
            // a deleted panel tile must stop being served at once, or its old pixels linger
            IconHelper.ClearImageCache(filename);
            NotifyPanelImagesChanged(userFolder, new[] { filename });
            return Task.CompletedTask;
        }

        public Task<string> GetUserFilePath(UserFolders userFolder, string subFolder, string filename)
        {
            // Only the confined path is returned; whether the file exists is not checked.
            var folder = GetUserFolderPath(userFolder);
            return Task.FromResult(CombineInFolder(folder, filename));
        }

        /// <summary>
        /// Renames a file in a folder
        /// </summary>
        /// <param name="userFolder"></param>
        /// <param name="subFolder"></param>
        /// <param name="filename"></param>
        /// <param name="newFilename"></param>
        public Task RenameUserFile(UserFolders userFolder, string subFolder, string filename, string newFilename)
        {
            // Both names are confined to the same folder before the move. File.Move without an
            // overwrite argument throws when newFilename already exists.
            var folder = GetUserFolderPath(userFolder);
            var oldFullFileName = CombineInFolder(folder, filename);
            var newFullFileName = CombineInFolder(folder, newFilename);
            File.Move(oldFullFileName, newFullFileName);
            // the cache is keyed by file name: clear both the old and the new name
            IconHelper.ClearImageCache(filename);
            IconHelper.ClearImageCache(newFilename);
            NotifyPanelImagesChanged(userFolder, new[] { filename, newFilename });
            return Task.CompletedTask;
        }

        public Task MoveUserFile(UserFolders userFolder, string subFolder, string filename, UserFolders newUserFolder)
        {
            // The file keeps its name and moves to the other user folder. Both ends are confined
            // to their own folders.
            var folder = GetUserFolderPath(userFolder);
            var newFolder = GetUserFolderPath(newUserFolder);
            var oldFullFileName = CombineInFolder(folder, filename);
            var newFullFileName = CombineInFolder(newFolder, filename);
            File.Move(oldFullFileName, newFullFileName);
            // at either end of the move the same-named file may be in the cache
            IconHelper.ClearImageCache(filename);
            // Both folders are notified, because the file leaves one listing and joins the other.
            NotifyPanelImagesChanged(userFolder, new[] { filename });
            NotifyPanelImagesChanged(newUserFolder, new[] { filename });
            return Task.CompletedTask;
        }

        /// <summary>
        /// Stores a file in a folder.
        /// </summary>
        /// <param name="userFolder"></param>
        /// <param name="subFolder"></param>
        /// <param name="fileName"></param>
        /// <param name="content"></param>
        /// <returns>The number of bytes stored</returns>
        public async Task<long> SaveUserFile(
            UserFolders userFolder,
            string subFolder,
            string fileName,
            Stream content)
        {
            // The requested name is confined first. FileUtility.GetAvailableFileName then gives
            // the path actually written, which is what gets logged, cached and notified, and it
            // can differ from fileName.
            var folder = GetUserFolderPath(userFolder);
            var fullFileName = CombineInFolder(folder, fileName);
            var newFilename = FileUtility.GetAvailableFileName(fullFileName);
            log.LogDebug("Storing file {FileName} to {NewFile}", fileName, newFilename);
            long contentLength;
            // On any failure while creating, copying or flushing, the partial file is deleted
            // before the exception is rethrown, so no half-written file is left under the new
            // name.
            try
            {
                await using var fs = File.Create(newFilename);
                await content.CopyToAsync(fs);
                await fs.FlushAsync();
                // The size comes from the written stream after the flush, and it is what the
                // caller gets back as the number of bytes stored.
                contentLength = fs.Length;
            }
            catch
            {
                if (File.Exists(newFilename))
                    File.Delete(newFilename);
                throw;
            }
            log.LogDebug("Clear image cache");
            IconHelper.ClearImageCache(newFilename);
            // Listeners get the bare name of the file that was actually written, not the requested
            // name.
            NotifyPanelImagesChanged(userFolder, new[] { Path.GetFileName(newFilename) });
            return contentLength;
        }
        #endregion

        #region Count

        /// <summary>
        /// Returns the number of entries for the database
        /// </summary>
        /// <returns></returns>
        public Task<int> GetPresetCount()
        {
            // Counts come from serverOperations each time, without a cache.
            return serverOperations.GetPresetCount();
        }

        /// <summary>
        /// Returns the number of entries for the database
        /// </summary>
        /// <returns></returns>
        public Task<int> GetInputTriggerCount()
        {
            return serverOperations.GetInputTriggerCount();
        }

        /// <summary>
        /// Returns the number of entries for the database
        /// </summary>
        /// <returns></returns>
        public Task<int> GetOutputEventCount()
        {
            return serverOperations.GetOutputEventCount();
        }

        /// <summary>
        /// Returns the number of entries for the database
        /// </summary>
        /// <returns></returns>
        public Task<int> GetCueCount()
        {
            return serverOperations.GetCueCount();
        }

        /// <summary>
        /// Returns the number of entries for the database
        /// </summary>
        /// <returns></returns>
        public Task<int> GetSoundCount()
        {
            return serverOperations.GetSoundCount();
        }

        /// <summary>
        /// Returns the number of entries for the database
        /// </summary>
        /// <returns></returns>
        public Task<int> GetTimelineCount()
        {
            return serverOperations.GetTimelineCount();
        }

        /// <summary>
        /// Returns the number of entries for the database
        /// </summary>
        /// <returns></returns>
        public Task<int> GetFixtureCount()
        {
            return serverOperations.GetFixtureCount();
        }

        /// <summary>
        /// Returns true if fixtures are created
        /// </summary>
        /// <returns></returns>
        public async Task<bool> HasAnyEnabledFixtures()
        {
            // A unit that does not route to a main unit answers from its own fixture player,
            // without a server round trip.
            if (!this.configManager.RoutesToMainUnit)
                return this.portOperationManager.FixturePlayer.HasAnyEnabledFixtures;
            try
            {
                return await serverOperations.HasAnyEnabledFixtures();
            }
            catch (CommunicationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true if any preset is stored for this device
        /// </summary>
        /// <returns></returns>
        public async Task<bool> HasAnyPresets()
        {
            // A null cache entry means the answer is not known yet. Once a result is stored, later
            // calls return it without asking the server.
            if (databaseCache.HasAnyPresets != null)
                return databaseCache.HasAnyPresets.Value;
            var result = await serverOperations.HasAnyPresets();
            databaseCache.HasAnyPresets= result;
            return result;
        }

        /// <summary>
        /// Returns true if any input trigger is stored for this device
        /// </summary>
        /// <returns></returns>
        public Task<bool> HasAnyInputTriggers()
        {
            return serverOperations.HasAnyInputTriggers();
        }

        /// <summary>
        /// Returns true if any output event is stored for this device
        /// </summary>
        /// <returns></returns>
        public Task<bool> HasAnyOutputEvents()
        {
            return serverOperations.HasAnyOutputEvents();
        }

        /// <summary>
        /// Returns true if any custom menu is stored for this device
        /// </summary>
        /// <returns></returns>
        public async Task<bool> HasAnyCustomMenus()
        {
            // On a miss, GetCustomMenus fills the custom menu cache, and the answer is read from
            // databaseCache afterwards. If it is still null, false is returned.
            if (databaseCache.HasCustomMenus != null)
                return databaseCache.HasCustomMenus.Value;
            await GetCustomMenus();
            return databaseCache.HasCustomMenus.GetValueOrDefault();
        }

        /// <summary>
        /// Returns true if any favorite playback is stored
        /// </summary>
        /// <returns></returns>
        public Task<bool> HasAnyFavorites()
        {
            return serverOperations.HasAnyFavorites();
        }

        /// <summary>
        /// Returns true if any cue is stored for this device
        /// </summary>
        /// <returns></returns>
        public async Task<bool> HasAnyCues()
        {
            // Same pattern as HasAnyPresets: the cached value is used once known, and the server
            // is asked only while it is null.
            if (this.databaseCache.HasAnyCues != null)
                return this.databaseCache.HasAnyCues.Value;
            var result = await serverOperations.HasAnyCues();
            this.databaseCache.HasAnyCues = result;
            return result;
        }
        #endregion

        #region Import
        public Task<GenericValueSetting> GetPluginSettingsValue(string pluginName)
        {
            return serverOperations.GetPluginSetting(pluginName);
        }
        #endregion Import

        #region CustomMenus


        public async Task<IList<CustomMenu>> GetCustomMenus()
        {
            // A cache hit returns the cached list object itself, so callers share the same menu
            // instances.
            if (databaseCache.CustomMenu != null)
                return databaseCache.CustomMenu;
            
            var storedData = await serverOperations.ListCustomMenuSettings();
            var result = new List<CustomMenu>();

            if (storedData != null)
            {
                foreach (var data in storedData)
                {
                    // Rows with blank JSON are dropped silently and do not appear in the result.
                    if (string.IsNullOrWhiteSpace(data.Value))
                        continue;

                    CustomMenu? menu = null;
                    try
                    {
                        // Stored values can be a single object or an array. An object "{...}" is
                        // wrapped to "[{...}]", so both shapes go through the upgrader and
                        // deserialiser the same way.
                        var json = data.Value.TrimStart().StartsWith('[') ? data.Value : "[" + data.Value + "]";
                        json = CustomMenuJsonUpgrader.UpgradeJson(json, jsonSettings);
                        // Only the first menu of the array is kept for each stored row.
                        menu = JsonConvert.DeserializeObject<List<CustomMenu>>(json, jsonSettings)?.FirstOrDefault();
                    }
                    catch (Exception e)
                    {
                        // A row that fails to upgrade or parse is logged and skipped, so one bad
                        // menu does not stop the others from loading.
                        log.LogWarning(e, "Failed to load custom menu {Id}: {Message}", data.Id, e.Message);
                    }

                    if (menu == null)
                        continue;

                    // The id, code, flags, timestamps and creator come from the stored row's own
                    // columns and overwrite whatever the JSON held. The five removed in
                    // SaveCustomMenus are kept only in columns.
                    menu.CustomMenuId = data.Id;
                    menu.Code = data.Code;
                    menu.Enabled = data.Enabled;
                    menu.OnlyAdmin = data.OnlyAdmin;
                    menu.AvailableToGuests = data.AvailableToGuests;
                    menu.Created = data.Created;
                    menu.LastModified = data.LastModified;
                    menu.CreatedUserId = data.CreatedUserId;
                    menu.IsSaved = true;
                    result.Add(menu);
                }
            }

            // menus stored without a code get one and are saved again
            if (result.Any(x => string.IsNullOrEmpty(x.Code)))
            {
                // Codes are assigned one at a time over the whole result, so each call to
                // GetNextCode already sees the codes given just before it.
                foreach (var menu in result.Where(x => string.IsNullOrEmpty(x.Code)))
                    menu.Code = CustomMenu.GetNextCode(result);
                // This path leaves the cache to SaveCustomMenus, which sets it, raises the update
                // notice and broadcasts the change.
                await SaveCustomMenus(result);
                return result;
            }

            databaseCache.CustomMenu= result;
            return result;
        }

        public async Task<bool> SaveCustomMenus(IList<CustomMenu> value)
        {
            // A null list is saved as an empty list of settings.
            if (value == null)
                value = new List<CustomMenu>();

            var settings = new List<CustomMenuSettingData>();
            foreach (var menu in value)
            {
                if (string.IsNullOrEmpty(menu.Code))
                    menu.Code = CustomMenu.GetNextCode(value);
                // The menu is serialised and parsed back as a JObject, so the properties stored in
                // columns of their own can be removed from the JSON value before it is written.
                var serialized = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(menu, jsonSettings));
                serialized.Remove(nameof(JalneTec.RalriTia.BusinessObject.CustomMenu.CustomMenuId));
                serialized.Remove(nameof(JalneTec.RalriTia.BusinessObject.CustomMenu.Code));
                serialized.Remove(nameof(JalneTec.RalriTia.BusinessObject.CustomMenu.Enabled));
                serialized.Remove(nameof(JalneTec.RalriTia.BusinessObject.CustomMenu.OnlyAdmin));
                serialized.Remove(nameof(JalneTec.RalriTia.BusinessObject.CustomMenu.AvailableToGuests));
                settings.Add(new CustomMenuSettingData
                {
                    Id = menu.CustomMenuId,
                    Code = menu.Code,
                    Value = serialized.ToString(Newtonsoft.Json.Formatting.None),
                    Enabled = menu.Enabled,
                    OnlyAdmin = menu.OnlyAdmin,
                    AvailableToGuests = menu.AvailableToGuests,
                    CreatedUserId = menu.CreatedUserId
                });
            }

            var ids = await serverOperations.SaveCustomMenuSettings(settings);
            // Ids and timestamps are copied back by position, and only when the server returns
            // exactly one entry per menu. On any other count, the menus keep their previous ids
            // and saved state.
            if (ids != null && ids.Count == value.Count)
            {
                for (var i = 0; i < value.Count; i++)
                {
                    value[i].CustomMenuId = ids[i].Id;
                    value[i].Created = ids[i].Created;
                    value[i].LastModified = ids[i].LastModified;
                    value[i].IsSaved = true;
                }
            }

            // The old cached list is kept so the broadcast can compare it with the new one; it has
            // to be read before the cache is overwritten.
            var previous = databaseCache.CustomMenu;
            databaseCache.CustomMenu= value;
            customMenuUpdatedSubject.OnNext(true);
            await BroadcastCustomMenuUpdated(previous, value);
            // The result is read from databaseCache.HasCustomMenus, and null is reported as false.
            return databaseCache.HasCustomMenus.GetValueOrDefault();
        }

        // Tells every connected client which custom menus changed or were removed.
        private async Task BroadcastCustomMenuUpdated(IList<CustomMenu>? previous, IList<CustomMenu> current)
        {
            // ids whose name or content changed
            var previousById = (previous ?? new List<CustomMenu>())
                .GroupBy(x => x.CustomMenuId)
                .ToDictionary(x => x.Key, x => CustomMenuSignature.Of(x.First()));
            // Menus are compared by id. With previous ids {1, 2} and current {2 with new content,
            // 3}, ChangedIds is [2, 3] and RemovedIds is [1]. A new id counts as changed because
            // it has no earlier signature.
            var model = new CustomMenuUpdatedModel
            {
                ChangedIds = current
                    .Where(x => !previousById.TryGetValue(x.CustomMenuId, out var before) || before != CustomMenuSignature.Of(x))
                    .Select(x => x.CustomMenuId)
                    .ToList(),
                RemovedIds = previousById.Keys.Except(current.Select(x => x.CustomMenuId)).ToList()
            };
            // When nothing changed, no message is sent.
            if (model.ChangedIds.Count == 0 && model.RemovedIds.Count == 0)
                return;
            try
            {
                await hubContext.Clients.All.SendAsync("CustomMenuUpdated", model);
            }
            catch (Exception e)
            {
                // A failed send is only logged at debug level and not rethrown, so the save that
                // led to it still succeeds.
                log.LogDebug(e, "Failed to broadcast CustomMenuUpdated: {Message}", e.Message);
            }
        }
        #endregion
    }
}

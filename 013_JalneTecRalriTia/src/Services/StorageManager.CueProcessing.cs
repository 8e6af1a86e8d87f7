/*
 * Processes and plays cues for the storage manager. Effect, playback and stop calls are passed on
 * to the server operations object, and cue, sound and timeline playback return null when no
 * lighting license is configured. ProcessCue is the entry point for content changes. It stops the
 * cue if it is playing and sends compress and decompress requests to ChangeCueContentForm. It
 * tries an in-place slot remap through RemapCueCosmosIds, and otherwise rewrites capture files
 * through an analyzer and a WelvaLio process command, or rewrites DMX snapshot JSON directly.
 * Every path that replaces a cue file writes a temporary file first, moves it over the cue's name,
 * updates the cue's size, slot id and hash fields, and saves the cue, while ThrowIfCueFileInUse
 * refuses files another handle holds open.
 */
using JalneTec.RalriTia.BusinessObject;
using static JalneTec.RalriTia.BusinessObject.EffectGenerator;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.FileIO;
using JalneTec.WelvaLio.Process;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Services
{
    public partial class StorageManager : IStorageManager, IAsyncDisposable
    {
        /// <summary>
        /// Looks up a preset by its code and fades to it with a zero-millisecond fade, scaling
        /// dimmers by dimmerScale.
        /// </summary>
        public async Task ApplyFlashAfterTouch(string presetCode, double dimmerScale)
        {
            // A null or empty code and an unknown code both return quietly, so no exception
            // reaches the caller.
            if (string.IsNullOrEmpty(presetCode))
                return;

            // Resolve the preset code first
            Preset? preset = await serverOperations.GetPresetByCode(presetCode);
            if (preset == null)
                return;

            // Fade over immediately
            await FadeToPreset(preset.PresetId, Milliseconds.FromMS(0), false, dimmerScale, null);
        }

        /// <summary>
        /// Sets or clears the global effect by generator type; a null effect is passed on unchanged
        /// to the server operations.
        /// </summary>
        public Task SetGlobalEffect(GeneratorType? effect)
        {
            return serverOperations.SetGlobalEffect(effect);
        }

        /// <summary>
        /// Same as the global variant but limited to one zone; this only forwards to the server
        /// operations.
        /// </summary>
        public Task SetZoneEffect(int zoneId, GeneratorType? effect)
        {
            return serverOperations.SetZoneEffect(zoneId, effect);
        }

        /// <summary>
        /// Overload that selects the global effect by its stored effect id instead of a generator
        /// type.
        /// </summary>
        public Task SetGlobalEffect(int effectId)
        {
            return serverOperations.SetGlobalEffectById(effectId);
        }

        public Task SetZoneEffect(int zoneId, int effectId)
        {
            return serverOperations.SetZoneEffectById(zoneId, effectId);
        }

        /// <summary>
        /// Starts a cue on the server and returns the id the server hands back, or null without
        /// contacting the server when the lighting license is missing.
        /// </summary>
        public Task<int?> PlayCue(int cueId, int? loop = null, Milliseconds? fadeInDuration = null, Milliseconds? fadeOutDuration = null,
            int channelOffset = 0, bool isToggle = false, Milliseconds? startPos = null, double? faderLevel = null)
        {
            if (!configManager.HasLightingLicense)
                return Task.FromResult<int?>(null);

            // Unset loop and fade values are replaced by the cue defaults. GetMilliseconds
            // receives the optional value together with its default, so an unset fade-in uses
            // DefaultCueFadeInDurationMS.
            return serverOperations.PlayCue(
                cueId,
                loop ?? DefaultCueLoop,
                GetMilliseconds(fadeInDuration, DefaultCueFadeInDurationMS),
                GetMilliseconds(fadeOutDuration, DefaultCueFadeOutDurationMS),
                channelOffset,
                startPos,
                isToggle,
                faderLevel);
        }

        /// <summary>
        /// Sound playback is also gated on the lighting license, not on a separate sound check, and
        /// returns null without it.
        /// </summary>
        public Task<int?> PlaySound(int soundId, int? loop = null, Milliseconds? fadeInDuration = null, Milliseconds? fadeOutDuration = null,
            Speakers? speakers = null, bool isToggle = false, Milliseconds? startPos = null, double? faderLevel = null)
        {
            if (!configManager.HasLightingLicense)
                return Task.FromResult<int?>(null);

            // Sound defaults come from the Sound constants rather than the Cue ones; speakers and
            // start position are passed through as given.
            return serverOperations.PlaySound(
                soundId,
                loop ?? DefaultSoundLoop,
                GetMilliseconds(fadeInDuration, DefaultSoundFadeInDurationMS),
                GetMilliseconds(fadeOutDuration, DefaultSoundFadeOutDurationMS),
                speakers,
                startPos,
                isToggle,
                faderLevel);
        }

        /// <summary>
        /// Timeline playback follows the same license gate; options and start position are passed
        /// to the server without defaults.
        /// </summary>
        public Task<int?> PlayTimeline(int timelineId, Milliseconds? startPos = null, TimelinePlayOptions? options = null)
        {
            if (!configManager.HasLightingLicense)
                return Task.FromResult<int?>(null);

            return serverOperations.PlayTimeline(timelineId, startPos, options);
        }

        /// <summary>
        /// The stop calls below are not license-gated, so playback can be stopped even without the
        /// lighting license.
        /// </summary>
        public Task StopFilePlayback(bool forceSendBlackout)
        {
            return serverOperations.StopFilePlayback(forceSendBlackout);
        }

        public Task StopAll()
        {
            return serverOperations.StopAll();
        }

        public Task StopAllTimelines()
        {
            return serverOperations.StopAllTimelines();
        }

        public Task StopSoundPlayback()
        {
            return serverOperations.StopSoundPlayback();
        }

        /// <summary>
        /// Runs one processing step on a cue's content file and returns a step-specific result: the
        /// cue itself for form changes and in-place remaps, an analysis or mask object for the
        /// read-only steps, or the context's result object. Playback of the cue is stopped first
        /// for every process type, including the read-only ones.
        /// </summary>
        public async Task<object?> ProcessCue(Cue cue,
            CueProcessTypes cueProcessType, object? requestObject = null)
        {
            // stop the cue if it is currently playing
            if (portOperationManager.OperationStatus.Value.IsPlaying(PlayingDataTypes.Cue, cue.CueId))
                portOperationManager.StopFilePlayer(false);

            // The full path is derived from the cue id and type; for captures the name also tells
            // whether the file is stored compressed.
            string filename = GetCueFullFileName(cue.CueId, cue.CueType);

            // change the content form and store the result under its own name, the original stays as is until it is replaced
            if (cueProcessType is CueProcessTypes.CompressContent or CueProcessTypes.DecompressContent)
            {
                // The in-use check runs before the form change, so a file held open by a loaded
                // timeline is never transcoded.
                ThrowIfCueFileInUse(filename);
                return await ChangeCueContentForm(cue, filename, cueProcessType == CueProcessTypes.CompressContent);
            }

            // change the slot ids in place where the file supports it
            bool remapHandled = cueProcessType == CueProcessTypes.RemapCosmosIds && await RemapCueCosmosIds(cue, filename, requestObject as string);
            if (remapHandled)
                return cue;

            // content is about to be changed, nothing using the file may be playing or loaded
            if (cueProcessType is CueProcessTypes.NormalizeCosmosIds or CueProcessTypes.TrimBlack or CueProcessTypes.QuantizeTiming or CueProcessTypes.RemapCosmosIds)
            {
                // Remaining steps that rewrite content refuse a file still held open. Analyze,
                // GetLoopPoints, BuildIndex and BuildCueFadeMask skip this check.
                ThrowIfCueFileInUse(filename);
            }

            // Stays empty for snapshot cues that are not rewritten; otherwise it is set to a fresh
            // temp path.
            string tempRecorderFilename = "";
            if (cue.CueType == CueTypes.Capture)
            {
                // dynamic cues are DMX streams
                IFileReader? fileReader = FileFormatProber.ProbeAndOpenFile(filename);

                // A file no reader format recognises is rejected before any temp file is created.
                if (fileReader == null)
                    throw new ArgumentException("Unknown file format");

                IFileWriter? dataWriter = null;

                // Path.GetTempFileName creates an empty file in the system temp folder; the data
                // writer later writes into this path.
                tempRecorderFilename = Path.GetTempFileName();
                // The context carries the log, source name and request object to the process
                // command; its ResultObject is what this branch returns.
                var context = new ProcessorContext
                {
                    Log = log,
                    SourceFilename = filename,
                    RequestObject = requestObject,
                };

                var inputReader = new InputReader(loggerFactory.CreateLogger<InputReader>(), fileReader, null, null, 40, true);
                try
                {
                    // The analysis pass reads through the input, so the reader is rewound before
                    // it and again before the command runs.
                    inputReader.Rewind(true, false, 1);
                    Analyzer analyzer = new Analyzer(loggerFactory);
                    await analyzer.Analyze(inputReader);

                    // Collects universes, sync frames, frequencies, timestamp and sequence errors
                    // that the remap, the command and the Analyze result below rely on.
                    log.LogTrace("Cue has {MisalignedTimestamps} misaligned timestamps", analyzer.MisalignedTimestamps);

                    // Only sACN and Art-Net packet captures can be written back. Any other reader
                    // format throws here even for Analyze, which writes nothing.
                    FileOutputOptions options = fileReader.FileFormat switch
                    {
                        FileFormats.PCapAcn => FileOutputOptions.PCapAcn,
                        FileFormats.PCapArtNet => FileOutputOptions.PCapArtNet,
                        _ => throw new ArgumentException("Unsupported file format"),
                    };

                    // Stays null for steps that keep slot ids, so the output writer copies
                    // universes unchanged.
                    Dictionary<int, int>? universeRemap = null;

                    if (cueProcessType == CueProcessTypes.NormalizeCosmosIds)
                    {
                        // Set universes based on how many universes are in use
                        int minUniverseId = analyzer.Universes.Min(x => x.UniverseId);
                        universeRemap = new Dictionary<int, int>();
                        foreach (UniverseKey universeKey in analyzer.Universes)
                        {
                            universeRemap[universeKey.UniverseId] = universeKey.UniverseId + 1 - minUniverseId;
                        }
                    }
                    // Remap cosmos ids based on the mapping text in requestObject
                    else if (cueProcessType == CueProcessTypes.RemapCosmosIds)
                    {
                        // Duplicate universe ids from the analyzer are removed so ToDictionary
                        // below does not see the same key twice.
                        var usedIds = analyzer.Universes.Select(x => x.UniverseId).Distinct().ToList();
                        var remap = CueSlotRemap.BuildMapping(CueSlotRemap.Parse(requestObject as string), usedIds);
                        // Ids the mapping text does not mention map to themselves. Example: used
                        // ids 1, 2, 3 with rule 1→10 give {1→10, 2→2, 3→3}.
                        universeRemap = usedIds.ToDictionary(x => x, x => remap.GetValueOrDefault(x, x));
                    }

                    // Sync details are copied into the context before the output writer is built,
                    // since the writer reads HasSyncFrames.
                    context.FirstSyncTimestampMS = analyzer.FirstSyncTimestampMS;
                    context.HasSyncFrames = analyzer.SyncFrameDetected;

                    var outputWriter = new OutputWriter(null, null, !context.HasSyncFrames, universeRemap, analyzer);

                    // Stays null for Analyze, which needs no command. No data writer is then
                    // created and the file is left as it is.
                    IProcessCommand? processCommand = null;
                    switch (cueProcessType)
                    {
                        // Both slot id steps use the same conversion; they differ only in the
                        // universeRemap built above.
                        case CueProcessTypes.NormalizeCosmosIds:
                        case CueProcessTypes.RemapCosmosIds:
                            // Uses universe remap dictionary created above
                            processCommand = new JalneTec.WelvaLio.Process.Convert();
                            break;
                        case CueProcessTypes.TrimBlack:
                            processCommand = new TrimBlack(false);
                            break;
                        case CueProcessTypes.GetLoopPoints:
                            processCommand = new FindLoop(false, false);
                            break;
                        case CueProcessTypes.QuantizeTiming:
                            processCommand = new QuantizeTiming(analyzer);
                            break;
                        case CueProcessTypes.Analyze:
                            // The analysis result is built straight from the analyzer. The update
                            // frequency prefers the adjusted frequency and falls back to the
                            // shortest one seen.
                            context.ResultObject = new AnalyzeCueResult
                            {
                                FileFormat = fileReader.FileFormat,
                                HasSync = analyzer.SyncFrameDetected,
                                UpdateFrequency = analyzer.AdjustedFrequency ?? analyzer.ShortestFrequency,
                                UsedUniverseIds = analyzer.Universes.Select(x => x.UniverseId).Distinct().OrderBy(x => x).ToList(),
                                MisalignedTimestamps = analyzer.MisalignedTimestamps,
                                SequenceErrors = analyzer.SequenceErrors,
                            };
                            break;
                        case CueProcessTypes.BuildCueFadeMask:
                            processCommand = new BuildCueFadeMasks();
                            break;
                        case CueProcessTypes.BuildIndex:
                            processCommand = new BuildIndex();
                            break;
                    }

                    // A data writer is created only for commands that produce output. Its presence
                    // later decides whether the cue file gets replaced, so read-only commands
                    // never touch the stored file.
                    if (processCommand is IProcessCommandOutput or IProcessCommandInputOutput)
                    {
                        // The writer gets the host's ACN source id and name, so rewritten packets
                        // carry this host's source identity.
                        dataWriter = OutputProcessor.CreateDataWriter(options, tempRecorderFilename
                            , configManager.CurrentHostConfig.AcnSourceId, configManager.FullAcnSourceName);
                        outputWriter.FileWriter = dataWriter;
                    }

                    inputReader.Rewind(true, false, 1);

                    // Input-output commands are checked first, before the output-only and
                    // input-only cases.
                    if (processCommand is IProcessCommandInputOutput processCommandInputOutput)
                    {
                        await processCommandInputOutput.Execute(context, inputReader, outputWriter);
                    }
                    else if (processCommand is IProcessCommandOutput processCommandOutput)
                    {
                        await processCommandOutput.Execute(context, outputWriter);
                    }
                    else if (processCommand is IProcessCommandInput processCommandInput)
                    {
                        await processCommandInput.Execute(context, inputReader);
                    }

                    // Runs for every step, including Analyze and other read-only commands that
                    // have no file writer attached.
                    await outputWriter.WriteOutput();

                    // The writer is closed here, before the temp file is compressed or moved
                    // below.
                    if (dataWriter is IDisposable disposableWriter)
                        disposableWriter.Dispose();
                }
                finally
                {
                    // The reader wrapper is released even when analysis or the command throws; the
                    // exception still propagates after this.
                    if (inputReader != null)
                    {
                        inputReader.Dispose();
                    }
                }

                // The probed file reader is released separately from the InputReader that wrapped
                // it.
                if (fileReader is IDisposable disposableReader)
                    disposableReader.Dispose();

                // Only steps that wrote output replace the cue file; the rest return their result
                // object without saving the cue.
                if (dataWriter != null)
                {
                    // remember if the file is stored compressed
                    bool compressed = BusinessObject.Cue.IsCompressedCueFileName(filename);

                    // Archive the current file before it is replaced with the temp recorder file
                    ArchiveCue(cue.CueId, cue.CueType);

                    // Example: a compressed capture normalized by this step is written plain into
                    // the temp file, then compressed into temp path plus ".zst", and the plain
                    // temp file is deleted.
                    if (compressed)
                    {
                        // the converted content was written plain into the temp file, it is compressed
                        // into the seekable format here and replaces the original
                        string compressedTempFilename = tempRecorderFilename + ".zst";
                        CaptureCompression.CompressToSeekableFile(tempRecorderFilename, compressedTempFilename);
                        File.Delete(tempRecorderFilename);
                        tempRecorderFilename = compressedTempFilename;
                    }

                    // File.Move without the overwrite flag throws if a file is still present under
                    // the cue's name after archiving.
                    File.Move(tempRecorderFilename, filename);
                    // StoredBytes is the size on disk; Bytes is the content size, read from the
                    // compressed file when compressed, so the two differ only then.
                    cue.StoredBytes = CueContent.GetStoredLength(filename);
                    cue.Bytes = compressed ? CueContent.GetPlainLength(filename) : cue.StoredBytes;

                    (Milliseconds durationMS, List<int>? usedCosmosIds, Milliseconds? firstSync, string hash, Analyzer analyzer, string tempIndexFilename) = await GetDataFromCue(loggerFactory, ProbeFileReader(filename), filename);

                    cue.FileDurationMS = durationMS;
                    cue.UsedCosmosIds = usedCosmosIds;
                    // The hash is recalculated from the new file rather than taken from the
                    // analysis tuple.
                    cue.ContentHash = CueContent.CalculateContentHash(filename);

                    // Replace file with temp index file
                    if (File.Exists(tempIndexFilename))
                    {
                        // The index built during re-analysis overwrites any existing index next to
                        // the cue file.
                        File.Move(tempIndexFilename, IndexBuilder.GetIndexFilename(filename), true);
                    }

                    log.LogInformation("Cue {CueId} has {Bytes} bytes and duration {Duration:N1} ms", cue.CueId, cue.Bytes, cue.FileDurationMS);

                    await serverOperations.SaveCue(cue);
                }
                return context.ResultObject;
            }
            // Sound cues sound files
            else if (cue.CueType == CueTypes.DmxSnapshot)
            {
                // sound cues are JSON DMX
                string text = await File.ReadAllTextAsync(filename);

                // Snapshot content is a JSON map from universe id to channel bytes; empty or null
                // JSON ends processing with no result.
                var dmxData = JsonConvert.DeserializeObject<Dictionary<int, byte[]>>(text);
                if (dmxData == null)
                    return null;

                Dictionary<int, byte[]>? newDmxData = null;

                if (cueProcessType == CueProcessTypes.NormalizeCosmosIds)
                {
                    // Set universes based on how many universes are in use
                    int minUniverseId = dmxData.Min(x => x.Key);
                    newDmxData = new Dictionary<int, byte[]>();
                    foreach (var item in dmxData)
                    {
                        newDmxData.Add(item.Key + 1 - minUniverseId, item.Value);
                    }

                }
                // extract which channels used channels from dmx data
                else if (cueProcessType == CueProcessTypes.BuildCueFadeMask)
                {
                    // Result maps universe id to a 512-entry flag array. Universes whose first 512
                    // bytes are all zero get no entry.
                    var masks = new Dictionary<int, bool[]>();
                    foreach (var item in dmxData)
                    {
                        bool[]? channels = null;
                        // Bytes past 512 are ignored, and shorter arrays only flag the channels
                        // they contain.
                        for (int i = 0; i < Math.Min(item.Value.Length, 512); i++)
                        {
                            // non zero channel values will actually cause a cue to react to output
                            if (item.Value[i] > 0)
                            {
                                // The array for a universe is looked up or created once, on its
                                // first non-zero byte. Example: bytes [0, 255, 0] flag channel
                                // index 1 only.
                                if (channels == null)
                                {
                                    if (!masks.TryGetValue(item.Key, out channels))
                                    {
                                        channels = new bool[512];
                                        masks.Add(item.Key, channels);
                                    }
                                }
                                channels[i] = true;
                            }
                        }
                    }
                    // Returned without touching the file or the cue, so mask building never saves
                    // anything.
                    return masks;
                }

                // Only normalization fills newDmxData. Other steps on a snapshot, such as
                // TrimBlack or Analyze, end with null and no change.
                if (newDmxData != null)
                {
                    tempRecorderFilename = Path.GetTempFileName();
                    await File.WriteAllTextAsync(tempRecorderFilename, JsonConvert.SerializeObject(newDmxData));

                    // Archive the current file, then replace it with our new json file
                    ArchiveCue(cue.CueId, cue.CueType);
                    // No overwrite flag, so the move throws if the cue's file still exists after
                    // archiving.
                    System.IO.File.Move(tempRecorderFilename, filename);
                    cue.Bytes = new System.IO.FileInfo(filename).Length;
                    // Snapshots are stored plain, so stored and content sizes are the same.
                    cue.StoredBytes = cue.Bytes;
                    cue.UsedCosmosIds = newDmxData.Keys.ToList();
                    cue.ContentHash = FileUtility.CalculateSHA256FromFile(filename);
                    log.LogInformation("Cue {CueId} has {Bytes} bytes", cue.CueId, cue.Bytes);
                    await serverOperations.SaveCue(cue);
                }
                return null;
            }
            // Cue types other than captures and snapshots reach this point only after the
            // form-change and remap branches have passed them by.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Changes the storage form of a dynamic cue between plain and compressed. The content is written to
        /// a new name and only a successful conversion replaces the file under its own name.
        /// </summary>
        private async Task<object?> ChangeCueContentForm(Cue cue, string filename, bool compress)
        {
            // Only captures have a compressed form; snapshots are rejected before any file access.
            if (cue.CueType != CueTypes.Capture)
                throw new InvalidOperationException("Only dynamic cues (captures) can change their storage form");

            if (!File.Exists(filename))
                throw new FileNotFoundException("The cue content file is missing", filename);

            // Example: compress requested for a file whose name already marks it compressed
            // returns the cue unchanged, without saving it.
            if (BusinessObject.Cue.IsCompressedCueFileName(filename) == compress)
            {
                log.LogInformation("Cue {CueId} is already stored {Form}", cue.CueId, compress ? "compressed" : "plain");
                return cue;
            }

            // decompression is checked for space here, compression only shrinks the file
            if (!compress)
            {
                // Decompression needs the full content size plus 200 MiB of headroom. Example:
                // 1,000,000,000 content bytes need 1,209,715,200 bytes free.
                long freeBytes = new DriveInfo(CueFolder).AvailableFreeSpace;
                if (freeBytes < cue.Bytes + 200 * 1024 * 1024)
                    throw new InvalidOperationException($"Not enough free space to store the plain capture: {cue.Bytes:N0} bytes needed, {freeBytes:N0} bytes free");
            }

            // the destination name already says which form the content is written in
            string targetFilename = Path.Combine(CueFolder, JalneTec.RalriTia.BusinessObject.Cue.GetCueFileName(cue.CueId, cue.CueType, compress));
            // The temp file sits next to the target, so the later move stays in the same folder.
            string tempFilename = targetFilename + ".transcode";

            log.LogInformation("{Action} cue {CueId} content {File} ({StoredBytes:N0} bytes on disk)",
                compress ? "Compressing" : "Decompressing", cue.CueId, filename, CueContent.GetStoredLength(filename));

            try
            {
                // the result comes back as the hash of its plain content, which the stored hash is
                // checked against
                string hash = System.Convert.ToHexStringLower(compress
                    ? CaptureCompression.CompressToSeekableFile(filename, tempFilename)
                    : CaptureCompression.DecompressToFile(filename, tempFilename));

                // A mismatch only logs a warning; the new hash replaces the stored one either way.
                if (!string.IsNullOrEmpty(cue.ContentHash) && cue.ContentHash != hash)
                    log.LogWarning("Cue {CueId} content hash {StoredHash} differs from its content {ActualHash}, updating", cue.CueId, cue.ContentHash, hash);

                // The old file is archived before the move. RemoveOtherCueContentForm then deletes
                // the file in the form being left, since the target has a different name from the
                // source.
                ArchiveCue(cue.CueId, cue.CueType);
                File.Move(tempFilename, targetFilename, true);
                RemoveOtherCueContentForm(cue.CueId, cue.CueType, compress);

                cue.StoredBytes = CueContent.GetStoredLength(targetFilename);
                // Content size for a compressed target is read from the file; for a plain target
                // it equals the size on disk.
                cue.Bytes = compress ? CueContent.GetPlainLength(targetFilename) : cue.StoredBytes;
                cue.ContentHash = hash;
            }
            catch
            {
                // the partial output never ends up under the cue's name
                if (File.Exists(tempFilename))
                    File.Delete(tempFilename);
                // The original exception is rethrown after cleanup, so the cue record is never
                // saved on failure.
                throw;
            }

            log.LogInformation("Cue {CueId} is now stored {Form}: {StoredBytes:N0} bytes on disk for {Bytes:N0} bytes of content",
                cue.CueId, compress ? "compressed" : "plain", cue.StoredBytes, cue.Bytes);

            await serverOperations.SaveCue(cue);
            // Clients are notified only after the cue is saved with its new sizes and hash.
            TriggerWebClientUpdate();

            return cue;
        }

        /// <summary>
        /// Changes the cosmos slot ids of a cue in place. The original file stays untouched
        /// until the converted content is in place.
        /// </summary>
        /// <returns>False if the cue file can not be remapped, the caller then builds the new file as before</returns>
        private async Task<bool> RemapCueCosmosIds(Cue cue, string filename, string? mappingText)
        {
            if (!File.Exists(filename))
                throw new FileNotFoundException("The cue content file is missing", filename);

            // The mapping text is parsed before any lock or file work, so a bad mapping throws
            // without touching the file.
            IReadOnlyList<CueSlotRemapRule> rules = CueSlotRemap.Parse(mappingText);

            // only capture formats the in place remapper supports are remapped here
            if (cue.CueType == CueTypes.Capture && !CaptureUniverseRemapper.IsSupported(filename))
                return false;

            // a second remap of the same cue while one is running would have its temp file thrown away
            if (!cueRemapsInProgress.TryAdd(cue.CueId, true))
                throw new UserFacingException("The slot ids of this cue are already being remapped");

            // The temp file sits next to the cue file and is moved over it only after the
            // conversion succeeds.
            string tempFilename = filename + CueRemapTempExtension;

            try
            {
                log.LogInformation("Remapping the slot ids of cue {CueId} ({File}): {Mapping}",
                    cue.CueId, filename, CueSlotRemap.Format(rules));

                // the file may not be overwritten while it is loaded or playing
                ThrowIfCueFileInUse(filename);

                // Snapshots are remapped by rewriting their JSON keys; every other type goes
                // through the capture remapper.
                if (cue.CueType == CueTypes.DmxSnapshot)
                {
                    var text = await File.ReadAllTextAsync(filename);
                    var dmxData = JsonConvert.DeserializeObject<Dictionary<int, byte[]>>(text);
                    if (dmxData == null)
                        throw new UserFacingException("The cue has no content");

                    Dictionary<int, int> mapping = CueSlotRemap.BuildMapping(rules, dmxData.Keys);
                    // Keys without a rule keep their id. If two keys map to the same id,
                    // ToDictionary throws before anything is written.
                    var newDmxData = dmxData.ToDictionary(x => mapping.GetValueOrDefault(x.Key, x.Key), x => x.Value);

                    await File.WriteAllTextAsync(tempFilename, JsonConvert.SerializeObject(newDmxData));
                    File.Move(tempFilename, filename, true);

                    cue.Bytes = new FileInfo(filename).Length;
                    cue.StoredBytes = cue.Bytes;
                    cue.UsedCosmosIds = newDmxData.Keys.ToList();
                    cue.ContentHash = FileUtility.CalculateSHA256FromFile(filename);
                }
                else
                {
                    // The capture mapping is built from the slot ids stored on the cue, or from an
                    // empty list when none are stored.
                    Dictionary<int, int> fileMapping = CueSlotRemap.BuildMapping(rules, cue.UsedCosmosIds ?? new List<int>());

                    // check for free space before the conversion
                    long storedBytes = CueContent.GetStoredLength(filename);
                    long freeBytes = new DriveInfo(CueFolder).AvailableFreeSpace;
                    // Needs the stored size plus 200 MiB free. Example: 500,000,000 stored bytes
                    // need 709,715,200 bytes free.
                    if (freeBytes < storedBytes + 200 * 1024 * 1024)
                        throw new UserFacingException($"Not enough free space to remap the slot ids: {storedBytes + 200 * 1024 * 1024:N0} bytes needed, {freeBytes:N0} bytes free");

                    // The remapped file is written in the same storage form as the current one, so
                    // the name stays correct.
                    bool compressed = BusinessObject.Cue.IsCompressedCueFileName(filename);

                    CaptureRemapResult result;
                    try
                    {
                        // The synchronous remap runs on the thread pool so the caller's thread is
                        // not blocked for the whole file.
                        result = await Task.Run(() => CaptureUniverseRemapper.Remap(
                            filename,
                            tempFilename,
                            universeMapping: fileMapping,
                            compress: compressed));
                    }
                    catch (Exception ex) when (ex is InvalidOperationException or ArgumentOutOfRangeException)
                    {
                        // Only these two exception types become user-facing errors; any other
                        // failure propagates unchanged and is still cleaned up by the outer catch.
                        throw new UserFacingException("Slot id mapping: " + ex.Message, ex);
                    }

                    File.Move(tempFilename, filename, true);

                    // Sizes, slot ids and hash come from the remap result, except the size on
                    // disk, which is read from the moved file.
                    cue.Bytes = result.PlainLength;
                    cue.StoredBytes = CueContent.GetStoredLength(filename);
                    cue.UsedCosmosIds = result.UniverseIds.ToList();
                    cue.ContentHash = System.Convert.ToHexStringLower(result.ContentHash);
                    log.LogInformation("Cue {CueId}: {Packets:N0} packets moved, {StoredBytes:N0} bytes on disk", cue.CueId, result.RemappedPackets, cue.StoredBytes);
                }
            }
            catch
            {
                if (File.Exists(tempFilename))
                    File.Delete(tempFilename);
                throw;
            }
            finally
            {
                // Runs on success and failure alike, so a later remap of the same cue is allowed
                // again.
                cueRemapsInProgress.TryRemove(cue.CueId, out _);
            }

            await serverOperations.SaveCue(cue);
            TriggerWebClientUpdate();

            return true;
        }

        /// <summary>
        /// Checks that nothing else has the cue file open.
        /// </summary>
        private static void ThrowIfCueFileInUse(string filename)
        {
            // A missing file counts as not in use, so the check passes and the later file access
            // reports the missing file instead.
            if (File.Exists(filename) && IsFileInUse(filename))
                throw new UserFacingException("The cue is in use, most likely by a timeline that is playing or loaded. Stop it and try again.");
        }

        private static bool IsFileInUse(string filename)
        {
            try
            {
                // An exclusive read-write open succeeds only when no other handle has the file;
                // the stream is closed immediately.
                using var stream = new FileStream(filename, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                return false;
            }
            catch (IOException)
            {
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                // Access denied is also reported as in use, so a read-only or locked file blocks
                // processing the same way.
                return true;
            }
        }
    }
}

using System.Reactive.Subjects;
using System.Text.RegularExpressions;
using JalneTec.RalriTia.BusinessLogic.Services;
using JalneTec.RalriTia.BusinessLogic.Services.MainUnit;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Controllers;
using Microsoft.Extensions.Configuration;
using JalneTec.RalriTia.Hubs;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Panels;
using JalneTec.RalriTia.Services.LinkedUnits;
using JalneTec.RalriTia.Services.MainUnit;
using JalneTec.RalriTia.Services.Ofl;
using JalneTec.RalriTia.Services.Updates;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.RouterData.MessageBlocks;
using JalneTec.WelvaLio.FileIO;
using Iot.Device.Arduino.Sequences;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using BO = JalneTec.RalriTia.BusinessObject;
using BusinessObject;
using ControlInput = JalneTec.RalriTia.BusinessObject.ControlInput;
using System.Text;
using TimelineModels = JalneTec.RalriTia.BusinessObject.TimelineModels;
using Newtonsoft.Json;
using JalneTec.RalriTia.Backup;
using System.Xml.Serialization;
using Utils = JalneTec.WelvaLio.Utils;
using JalneTec.WelvaLio.Contract.Enums;

namespace JalneTec.RalriTia.Services;

public partial class StorageManager : IStorageManager, IAsyncDisposable
{
    /// <summary>
    /// Returns the audio data when it is null or in a writeable format; otherwise null.
    /// </summary>
    internal static byte[]? ExportableOrLiveAudio(byte[]? data) =>
        data is null || Contract.Audio.AudioFormatGuard.IsWriteableFormat(data) ? data : null;

    /// <summary>
    /// Analyses a freshly written capture dump: the recorded length, the scene channels,
    /// the end of the last transmitted output frame, the referenced timeline entries and
    /// the referenced scene banks. Blocks until the analysis completes.
    /// </summary>
    internal static (Milliseconds Duration,
        List<int> SceneChannels,
        Milliseconds? LastOutputFrameTransmitted,
        string SceneTimelineEntriesJson,
        Analyzer? Analyzer,
        string? ReferencedSceneBankIds) AnalyzeWrittenCapture(
        ILoggerFactory loggerFactory, IFileReader fileReader, string filename)
        => AnalyzeWrittenCaptureAsync(loggerFactory, fileReader, filename).GetAwaiter().GetResult();

    /// <summary>
    /// Analyses a freshly written capture dump. Returns a duration of 0 and no analyzer
    /// when the dump cannot be read.
    /// </summary>
    internal static async System.Threading.Tasks.Task<(Milliseconds Duration,
        List<int> SceneChannels,
        Milliseconds? LastOutputFrameTransmitted,
        string SceneTimelineEntriesJson,
        Analyzer? Analyzer,
        string? ReferencedSceneBankIds)> AnalyzeWrittenCaptureAsync(
        ILoggerFactory loggerFactory, IFileReader fileReader, string filename)
    {
        Milliseconds lastOutputFrameTransmitted = 0;
        var sceneBankIds = new List<int>();           // banks referenced (local ids)
        string sceneTimelineEntriesJson = string.Empty; // referenced {fileId,base64} timeline blobs (local file ids)
        try
        {
            var reader = new InputReader(loggerFactory, filename, fileReader);
            var indexBuilder = new IndexBuilder(loggerFactory, fileReader);
            var analyzer = new Analyzer(loggerFactory);

            async System.Threading.Tasks.Task ReadColorAudioInputAsync(IDataBlock datablock)
            {
                if (datablock is InputDataBlock inputDataBlock)
                {
                    switch (inputDataBlock.DataType)
                    {
                        case (int)DataTypes.OutputColorBankReference:
                            {
                                if (inputDataBlock.Data is int bankId)
                                {
                                    // Bank ids are kept once each, in first-seen order, which is
                                    // the order they appear in the comma-joined result.
                                    if (!sceneBankIds.Contains(bankId))
                                        sceneBankIds.Add(bankId);
                                }
                                return;
                            }
                        case (int)DataTypes.TimelineBlobRefJson:
                            {
                                if (inputDataBlock.Data is string blobJson && !string.IsNullOrEmpty(blobJson))
                                    sceneTimelineEntriesJson = MergeTimelineEntries(sceneTimelineEntriesJson, blobJson);
                                return;
                            }
                        case (int)DataTypes.Audio:
                            {
                                if (inputDataBlock.Data is AudioData2 ai)
                                {
                                    // An audio block moves the mark to its own start time only
                                    // when that is later, so it never drops below an earlier
                                    // frame's stop time.
                                    if (lastOutputFrameTransmitted < inputDataBlock.Time)
                                        lastOutputFrameTransmitted = inputDataBlock.Time;
                                    // The analyzer receives the audio block's end time, its start
                                    // time plus its decoded length in milliseconds.
                                    analyzer.AnalyzedAudio(inputDataBlock.Time
                                        + (Milliseconds)ai.MsLength(out _));
                                }
                                return;
                            }
                        default:
                            return;
                    }
                }
                if (datablock is FrameDataBlock frame)
                {
                    analyzer.AnalyzedFrameDataBlock(frame);
                    if (frame.DataTypeOfPort == DataTypes.DMX ||
                        frame.DataTypeOfPort == DataTypes.Art)
                    {
                        // The frame ends after its last output slot is transmitted, so its stop
                        // time is the frame time plus the DMX transmission time of that slot.
                        var fStop = frame.Time + ((OutputFrameData)frame[-1]).DataAsDmx.TransmissionFrameTime();

                        // Frames can arrive out of order relative to their transmission end, so
                        // only a later stop time moves the mark forward.
                        if (lastOutputFrameTransmitted < fStop)
                            lastOutputFrameTransmitted = fStop;
                    }
                }
            }

            // Every block of the capture is passed through the local callback while the index is
            // built, so the captured lists are complete only after this await returns.
            await indexBuilder.IndexCaptureDocumentAsync(reader, ReadColorAudioInputAsync);

            // An empty bank list is returned as null rather than as an empty string.
            return (indexBuilder.RecordedLenght, indexBuilder.SceneChannels, lastOutputFrameTransmitted,
                sceneTimelineEntriesJson, analyzer, sceneBankIds.Count > 0 ? string.Join(',', sceneBankIds) : null);
        }
        catch (Exception)
        {
            // Any failure during reading or indexing yields a zero duration and no analyzer, while
            // keeping whatever output mark and timeline entries were gathered before the failure.
            return (0, new List<int>(), lastOutputFrameTransmitted,
                sceneTimelineEntriesJson, null, null);
        }
    }

    /// <summary>
    /// Writes a capture through the export builder, copies it to a staging file, remaps the
    /// ids into the staging copy and then replaces the destination with it. The staging file
    /// is deleted when any step fails.
    /// </summary>
    /// <returns>The builder's counter and blob entries plus the remap outcome.</returns>
    private async System.Threading.Tasks.Task<(Dictionary<int, int> CountersEntries,
        Dictionary<long, CaptureUniverseRemapper.BlobRewrite> BlobEntries,
        CaptureRemapResult Remap)> BackupCaptureWithRemapAsync(
            string filename, byte[] blob,
            Dictionary<int, int> mapping, bool compressed, bool truncate,
            IProgress<long>? progress = null, ProgressContext? context = null,
            CancellationToken cancellationToken = default)
    {
        var sourceStorage = (IAsyncStorageAccess)Storages.First();
        // The staging file sits in the destination's directory with a unique name, so the final
        // move stays in one directory and concurrent backups do not collide.
        var tempFilename = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filename) ?? "",
                                                  Guid.NewGuid().ToString() + ".tmp");
        // The builder writes the destination first; the staging copy below is taken from that
        // freshly written file.
        var builder = await CaptureExportBuilder.WriteViaBuilderAsync(
            filename, blob, sourceStorage, mode: CaptureExportMode.Capture,
            cancellationToken: cancellationToken, truncate: truncate);
        CaptureRemapResult remap = CaptureRemapResult.None;
        try
        {
            var copy = new StreamCopyOperation(filename, tempFilename, new() { "BILD" });
            await (progress is null ? copy.CopyFileAsync()
                                    : copy.CopyFileAsync(progress, context, cancellationToken));
            // Remapping reads the written destination and rewrites ids into the staging copy, and
            // it runs on the thread pool to keep the caller's context free.
            remap = await System.Threading.Tasks.Task.Run(
                () => CaptureUniverseRemapper.Remap(filename, tempFilename, mapping, compressed),
                cancellationToken);
            var directory = System.IO.Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
            // The staging copy replaces the destination only after the copy and the remap have
            // both succeeded.
            System.IO.File.Move(tempFilename, filename, overwrite: true);
            return (builder.CountersEntries, builder.BlobEntries, remap);
        }
        catch
        {
            // Any failure deletes the staging file and rethrows; the destination keeps the
            // builder's unremapped output.
            try { System.IO.File.Delete(tempFilename); } catch { /* an orphaned staging file is harmless */ }
            throw;
        }
    }

    /// <summary>
    /// Converts a parsed JSON list (<c>[id,base64]</c> pairs) to its
    /// compact-JSON text form.
    /// </summary>
    public static string BuildListText(List<List<string>> list) =>
        JsonConvert.SerializeObject(list, Formatting.None);

    /// <summary>
    /// Compiles a list of {id, base64} pairs into its compact-JSON text form,
    /// writing both values of each pair as JSON strings.
    /// </summary>
    public static string BuildControlsListText(List<List<object>> entries)
    {
        var buf = new StringBuilder("[");
        for (int i = 0; i < entries.Count; i++)
        {
            if (i > 0)
                buf.Append(',');
            buf.Append('[');
            // Both values are written as JSON strings, so an integer id becomes "5", and a null
            // value becomes the JSON null literal.
            buf.Append(JsonConvert.ToString(entries[i][0]?.ToString()));
            buf.Append(',');
            buf.Append(JsonConvert.ToString(entries[i][1]?.ToString()));
            buf.Append(']');
        }
        buf.Append(']');
        return buf.ToString();
    }

    /// <summary>
    /// Merges JSON arrays of <c>[fileId,base64]</c> pairs. Existing
    /// entries win for duplicate ids.
    /// </summary>
    private static string MergeTimelineEntries(string existing, string incoming)
    {
        var byId = new Dictionary<string, string>();
        // An empty string or "[]" contributes no pairs, so the first merge simply reproduces the
        // incoming list.
        if (!string.IsNullOrEmpty(existing) && existing != "[]")
        {
            foreach (var p in JsonToListOfListString(existing))
                byId[p[0]] = p[1];
        }
        // Incoming pairs only fill ids not already present, so the first blob seen for a file id
        // is kept. For example, existing [["3","A"]] merged with [["3","B"],["4","C"]] yields
        // [["3","A"],["4","C"]].
        foreach (var p in JsonToListOfListString(incoming))
            if (!byId.ContainsKey(p[0]))
                byId[p[0]] = p[1];
        // Entries come out in dictionary enumeration order; nothing here sorts them by id.
        var sorted = new List<List<string>>();
        foreach (var kv in byId)
            sorted.Add(new List<string> { kv.Key, kv.Value });
        return BuildListText(sorted);
    }
}

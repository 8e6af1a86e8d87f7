/*
 * Turns a sequence file into a stored cue by mapping its flat channel frames onto DMX universes
 * and writing them into a capture file. The channel map is built either from one contiguous manual
 * range or from the networks file plus any extra universe placements, and is then bound to the
 * file to give a frame layout. GetInfo uses the same map and layout to report figures and warnings
 * without writing anything. ImportAsync writes a temporary capture, hands it to the storage
 * manager, then saves the cue and always removes the temporary file. Errors from reading the
 * sequence or networks file are rethrown as UserFacingException with the file's name.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio.FileIO;
using JalneTec.PluginSdk;
using Microsoft.Extensions.Logging;
using Cue = JalneTec.RalriTia.BusinessObject.Cue;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Converts an <c>.fseq</c> sequence file made by xLights into a DMX Core cue.
///
/// The channel layout comes from the show's <c>xlights_networks.xml</c> beside the sequence,
/// or from one contiguous manual range.
///
/// Universes that carry no light can be left out of the stored cue (see
/// <see cref="FseqImportOptions.SkipEmptyUniverses"/>).
/// </summary>
public class FseqCueImportService
{
    private readonly ILogger<FseqCueImportService> log;
    private readonly IStorageManager storageManager;

    /// <summary>
    /// Added once per universe to its slot count in GetInfo's per-frame byte estimate.
    /// </summary>
    private const int PacketOverheadBytes = 184;

    /// <summary>
    /// Added once per frame, on top of the per-universe totals, in the byte estimate.
    /// </summary>
    private const int SyncPacketBytes = 107;
    /// <summary>
    /// A step of 25 ms gives 40 Hz, which is not above this, so 800 universes are allowed; a step
    /// of 20 ms gives 50 Hz, so only 600 are.
    /// </summary>
    private const double RatedLowFrameRate = 40.5;     // above this the higher-rate rating applies
    private const int RatedUniversesAtLowFrameRate = 800;
    private const int RatedUniversesAtHighFrameRate = 600;

    public const string DefaultNetworksFileName = "xlights_networks.xml";

    /// <summary>170 pixels * 3 colours.</summary>
    private const int DefaultChannelsPerUniverse = 170 * 3;

    public FseqCueImportService(ILogger<FseqCueImportService> logger, IStorageManager storageManager)
    {
        this.log = logger;
        this.storageManager = storageManager;
    }

    /// <summary>
    /// Looks for the networks file beside <paramref name="fseqPath"/> and suggests a universe range
    /// for each active output in it that has no universe of its own.
    /// </summary>
    public JalneTec.RalriTia.Models.FseqImportOptions SuggestOptions(string fseqPath)
    {
        // Inactive outputs are left out, matching the false passed to FromXLightsNetworks below.
        JalneTec.RalriTia.Models.FseqImportOptions o = new FseqImportOptions() { IncludeInactive = false };
        // The networks file is looked for in the sequence's own folder. If it is absent, the
        // options carry no networks file and no placements, so the import falls back to the manual
        // range.
        string nm = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(fseqPath)),

            DefaultNetworksFileName);
        if (!File.Exists(nm))
            return o;
        // Only the bare name is stored; ResolveNetworksPath later joins it to the sequence's
        // folder again.
        o.NetworksFile = DefaultNetworksFileName;
        FseqChannelMap m;
        try
        {
            m = FseqChannelMap.FromXLightsNetworks(nm, false);
        }
        catch (InvalidDataException ex)
        {
            // Only InvalidDataException is turned into a user message; any other exception
            // propagates unchanged.
            throw new UserFacingException($"Cannot read {DefaultNetworksFileName}: {ex.Message}", ex);
        }

        // New universes start just past the highest one already in use, or at 1 when none are. For
        // example, existing universes up to 12 make the first suggestion start at 13.
        int nu = (m.Segments.Count == 0) ? 1 :
            m.Segments.Max(x => x.UniverseId) + 1;
        for (int i = 0; i < m.Blocks.Count; i++)
        {
            FseqMapBlock b = m.Blocks[i];
            // Only active outputs that have no universe and are not of type NULL get a suggestion.
            if (b.UniverseId.HasValue || !b.Active || b.NetworkType == "NULL")
                continue;
            // This is a ceiling division. For example, (1200 + 509) / 510 = 3 universes for 1200
            // channels.
            int n = (b.ChannelCount + DefaultChannelsPerUniverse - 1) / DefaultChannelsPerUniverse;
            // The loop stops at the first output that would run past universe 63999, so no later
            // output gets a suggestion even if it is smaller. For example, nu = 63998 and n = 3
            // ends at 64000, which stops the loop.
            if (nu + n - 1 > 63999)
                break;
            o.Placements.Add(new JalneTec.RalriTia.Models.FseqBlockPlacement()
            {
                Block = i,
                StartUniverse = nu,
                ChannelsPerUniverse = DefaultChannelsPerUniverse
            });
            // The next output's universes start straight after this one's.
            nu += n;
        }
        return o;
    }

    /// <summary>The networks file named in <paramref name="options"/>, beside the sequence.</summary>
    static public string ResolveNetworksPath(string folder, JalneTec.RalriTia.Models.FseqImportOptions options)
    {
        // A null result makes BuildMap use the manual range.
        if (string.IsNullOrWhiteSpace(options.NetworksFile))
            return null;
        // Any folder in the option is stripped, so only a file in the given folder can match.
        string p = Path.Combine(folder, Path.GetFileName(options.NetworksFile));
        return File.Exists(p) ? p : throw new UserFacingException(Path.GetFileName(options.NetworksFile) + " is not in the same folder as the sequence");
    }

    public FseqImportInfo GetInfo(string fseqPath, string networksPath, FseqImportOptions options = null)
    {
        if (options == null)
            options = new FseqImportOptions();
        using (FseqFile f = OpenSequence(fseqPath))
        {
            FseqChannelMap m = BuildMap(f, networksPath, options);
            FseqFrameLayout layout = m.Bind(f);
            // Sparse files count from their lowest range start to their highest range end. For
            // example, ranges 100+50 and 300+20 give zero 100 and last 320, which are reported as
            // channels 101 to 320.
            int zero = f.IsSparse ? f.SparseRanges.Min(x => x.StartChannel) : 0;
            int last = f.IsSparse ? f.SparseRanges.Max(x => x.StartChannel + x.ChannelCount) : f.ChannelCount;
            // The byte count is summed as long. For example, two 512-slot universes give 2 × (512
            // + 184) + 107 = 1499 bytes per frame, which is multiplied by FrameCount in
            // EstimatedBytes.
            long wire = layout.Universes.Sum(x => x.SlotCount + (long)PacketOverheadBytes) + SyncPacketBytes;

            List<string> warn = new List<string>(layout.Warnings);
            // The mismatch warning applies only with a networks file and a non-sparse sequence,
            // and only when the two channel counts differ by more than 3.
            if (networksPath != null && !f.IsSparse && Math.Abs(m.TotalChannels - f.ChannelCount) > 3)
                warn.Add($"{Path.GetFileName(networksPath)} describes " +
                    $"{m.TotalChannels:N0} channels and the sequence has {f.ChannelCount:N0}. " +
                    "It may be from another show, or from before the setup changed.");
            double rate = 1000d / f.StepTimeMS;
            // Rates above RatedLowFrameRate are checked against the lower 600-universe rating.
            int rated = rate > RatedLowFrameRate ? RatedUniversesAtHighFrameRate : RatedUniversesAtLowFrameRate;
            if (layout.Universes.Count > rated)
                warn.Add($"{layout.Universes.Count:N0} universes at {Math.Round(rate)} Hz" +
                    $" is more than a DMX Core 100 is rated to play " +
                    $"({RatedUniversesAtLowFrameRate} at 40 Hz, {RatedUniversesAtHighFrameRate} at 60 Hz).");

            // Channels in the map are 0-based; the info reports them 1-based. The first and last
            // universe come from the ends of the layout's list and are null when it is empty.
            return new FseqImportInfo
            {
                Version = $"{f.MajorVersion}.{f.MinorVersion}",
                Compression = f.Compression.ToString(),
                ChannelCount = f.ChannelCount,
                FrameCount = f.FrameCount,
                StepTimeMS = f.StepTimeMS,
                FrameRate = Math.Round(1000d / f.StepTimeMS, 2),
                DurationMS = (long)f.FrameCount * f.StepTimeMS,
                Producer = f.Producer,
                MediaFile = GetMediaFileName(f.MediaFilename),
                Sparse = f.IsSparse,
                FirstChannel = zero + 1,
                LastChannel = last,
                NetworksFile = networksPath == null ? null : Path.GetFileName(networksPath),
                Blocks = m.Blocks.Select((b, i) => new FseqImportBlock
                {
                    Index = i,
                    Controller = string.IsNullOrEmpty(b.Controller) ? null : b.Controller,
                    NetworkType = b.NetworkType,
                    StartChannel = b.StartChannel + 1,
                    ChannelCount = b.ChannelCount,
                    Active = b.Active,
                    UniverseId = b.UniverseId
                }).ToList(),
                UniverseCount = layout.Universes.Count,
                FirstUniverse = layout.Universes.Count == 0 ? null : layout.Universes[0].UniverseId,
                LastUniverse = layout.Universes.Count == 0 ? null : layout.Universes[^1].UniverseId,
                MappedChannels = layout.MappedChannels,
                UnmappedChannels = layout.UnmappedChannels,
                MissingChannels = layout.MissingChannels,
                Warnings = warn,
                EstimatedBytes = wire * f.FrameCount
            };
        }
    }

    /// <summary>
    /// Stores the sequence as a cue.
    /// With empty universes skipped it reads the sequence twice: once to find which universes have
    /// any light in them, once to write them.
    /// For the read-only look at whether a sequence will map, use <see cref="GetInfo"/>.
    /// </summary>
    public async System.Threading.Tasks.Task<Cue>
        ImportAsync(string fseqPath, string networksPath, FseqImportOptions options,
            string sourceFileName = null, bool deleteSourceFile = false,
            CancellationToken cancellationToken = default)
    {
        // Unlike GetInfo, options are required here.
        ArgumentNullException.ThrowIfNull(options);
        // A caller may pass a different display name. It is used for the default cue name and for
        // messages, while fseqPath is still what is read and deleted.
        sourceFileName ??= Path.GetFileName(fseqPath);
        // A trimmed options.Name wins; otherwise the source name without its extension is used.
        string name = !string.IsNullOrWhiteSpace(options.Name) ? options.Name.Trim()
            : Path.GetFileNameWithoutExtension(sourceFileName);
        // A unique name keeps concurrent imports from sharing a capture file. The finally block
        // removes this file.
        string tempCapFilename = Path.Combine(Path.GetTempPath(), $"fseq-import-{Guid.NewGuid():N}.cap");
        try
        {
            string producer;
            string media;

            FseqConvertResult result;
            using (FseqFile f = OpenSequence(fseqPath))
            {
                FseqChannelMap channels = BuildMap(f, networksPath, options);
                FseqFrameLayout layout = channels.Bind(f);
                // The import refuses to go on if the map places no channel of the sequence on a
                // universe.
                if (layout.MappedChannels == 0)
                    throw new UserFacingException("None of the channels in the sequence are placed on a universe");
                log.LogInformation(
                    "Importing {File} as cue: FSEQ {Major}.{Minor} {Compression}, {Channels:N0} channels, {Frames:N0} frames at {StepTimeMS} ms, {Universes} universes, {Unmapped:N0} channels without a universe",
                    sourceFileName, f.MajorVersion, f.MinorVersion, f.Compression, f.ChannelCount, f.FrameCount,
                    f.StepTimeMS, layout.Universes.Count, layout.UnmappedChannels);
                // Producer and media are copied out because the sequence file is disposed before
                // the description is built.
                producer = f.Producer;
                media = GetMediaFileName(f.MediaFilename);

                try
                {
                    // Read errors hit while decoding frames become user messages; cancellation
                    // propagates unchanged.
                    result = await ConvertAsync(f, layout, options.SkipEmptyUniverses, tempCapFilename, name, cancellationToken);
                }
                catch (InvalidDataException ex)
                {
                    throw new UserFacingException($"Cannot read {sourceFileName}: {ex.Message}", ex);
                }
            }

            // The capture is imported only after the sequence file has been closed.
            Cue cue = await storageManager.ImportCue(tempCapFilename, name, null, null, null, null, true);
            // Null parts are dropped, so this gives "FSEQ sequence from X, made for song.mp3", or
            // just "FSEQ sequence".
            cue.Description = string.Join(", ", new[] {
                string.IsNullOrEmpty(producer) ? "FSEQ sequence" : "FSEQ sequence from " + producer,
                media == null ? null : "made for " + media }.Where(x => x != null));
            await storageManager.SaveCue(cue);
            log.LogInformation(
                "Imported {File} as cue {CueCode}: {FrameCount:N0} frames, {UniverseCount} universes ({SkippedUniverses} empty ones left out)",
                sourceFileName, cue.Code, result.FrameCount, result.UniverseIds.Count, result.SkippedUniverses);
            // The source is deleted only after the cue has been saved; any earlier failure leaves
            // it in place.
            if (deleteSourceFile)
                File.Delete(fseqPath);
            return cue;
        }
        finally
        {
            // The temporary capture is removed on both success and failure.
            if (File.Exists(tempCapFilename))
                File.Delete(tempCapFilename);
        }
    }

    static FseqFile OpenSequence(string fseqPath)
    {
        try
        {
            // Only InvalidDataException and NotSupportedException from the constructor are
            // wrapped; other exceptions pass through.
            return new FseqFile(fseqPath);
        }
        catch (Exception ex) when (ex is InvalidDataException or NotSupportedException)
        {
            throw new UserFacingException($"Cannot read {Path.GetFileName(fseqPath)}: {ex.Message}", ex);
        }
    }

    internal static FseqChannelMap BuildMap(FseqFile f, string networksPath, FseqImportOptions options)
    {
        try
        {
            if (networksPath == null) // Manual selection
            {
                // The manual map covers from the first used channel to the end of the last one,
                // starting at options.StartUniverse. The offset zero shifts sparse channels down
                // onto it.
                int zero = f.IsSparse ? f.SparseRanges.Min(x => x.StartChannel) : 0;
                return FseqChannelMap.Manual((f.IsSparse ? f.SparseRanges.Max(x => x.StartChannel + x.ChannelCount) : f.ChannelCount) - zero,
                    options.StartUniverse, options.ChannelsPerUniverse, zero);
            }

            FseqChannelMap m = FseqChannelMap.FromXLightsNetworks(networksPath, options.IncludeInactive);
            // Placement indices are 0-based, while messages show them 1-based. Each placement
            // splits one output across consecutive universes.
            foreach (FseqBlockPlacement p in options.Placements)
            {
                if (p.Block < 0 || p.Block >= m.Blocks.Count)
                    throw new UserFacingException($"The networks file has no output {p.Block + 1}");
                FseqMapBlock b = m.Blocks[p.Block];
                // An output that already has a universe from the networks file cannot be placed
                // again.
                if (b.UniverseId != null)
                    throw new UserFacingException($"Output {p.Block + 1} ({b.NetworkType}) already has universe {b.UniverseId}");
                m.AddSplit(b.StartChannel, b.ChannelCount, p.StartUniverse,
                    p.ChannelsPerUniverse, null);
            }
            return m;
        }
        catch (ArgumentOutOfRangeException ex)
        {
            // Only the first line of the message is kept, dropping the parameter-name line that
            // .NET appends.
            throw new UserFacingException(ex.Message.Split('\r', '\n')[0],
                ex);
        }
        catch (InvalidDataException ex)
        {
            throw new UserFacingException($"Cannot read {Path.GetFileName(networksPath)}: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// Writes <paramref name="f"/> as the capture of a cue. When <paramref name="skipEmptyUniverses"/>
    /// is set, the universes the sequence never lights up are found in a first pass and left out.
    /// </summary>
    internal static async System.Threading.Tasks.Task<FseqConvertResult> ConvertAsync(FseqFile f, FseqFrameLayout layout, bool skipEmptyUniverses, string capFilename, string sourceName, CancellationToken cancellationToken = default)
    {
        byte[] frame = new byte[f.ChannelCount];
        // Buffers follow the order of layout.Universes. Split refills the same arrays for every
        // frame.
        byte[][] buffers = layout.CreateBuffers();
        bool[] keep = new bool[buffers.Length];

        if (skipEmptyUniverses)
        {
            int kept = 0;
            f.Rewind();
            // The scan ends early once every universe has been seen lit, or when the frames run
            // out.
            while (kept < keep.Length && f.ReadFrame(frame))
            {
                cancellationToken.ThrowIfCancellationRequested();
                layout.Split(frame, buffers);
                for (int i = 0; i < buffers.Length; i++)
                {
                    // A universe is kept as soon as any of its bytes is nonzero in any frame.
                    if (!keep[i] && buffers[i].AsSpan().ContainsAnyExcept((byte)0))
                    {
                        keep[i] = true;
                        kept++;
                    }
                }
            }
            // This check happens only when empty universes are skipped. An all-zero sequence
            // imported without skipping is still written.
            if (kept == 0)
                throw new UserFacingException("The sequence has no light in it: every channel is 0 in every frame");
        }
        else
            System.Array.Fill(keep, true);

        var universes = new List<PluginDmxFrame>();
        for (int i = 0; i < buffers.Length; i++)
        {
            if (keep[i])
                universes.Add(new PluginDmxFrame { UniverseId = layout.Universes[i].UniverseId, Data = buffers[i] });
        }

        // The file has to be rewound because the first pass may have stopped partway or reached
        // the end.
        f.Rewind();
        int frameCount = 0;
        using (var sink = new PluginCueImportService.CueFrameSink(capFilename, "FSEQ: " + sourceName))
        {
            while (f.ReadFrame(frame))
            {
                cancellationToken.ThrowIfCancellationRequested();
                layout.Split(frame, buffers);
                // The timestamp is the frame index times the step. For example, frame 3 at 25 ms
                // is written at 75 ms.
                await sink.WriteFrameAsync((double)frameCount * f.StepTimeMS, universes, cancellationToken);
                frameCount++;
            }
        }
        // This throws after the sink is disposed; ImportAsync's finally block then deletes the
        // capture it created.
        if (frameCount == 0)
            throw new UserFacingException("The sequence contains no frames");
        // The skipped count is the layout's universes minus those written.
        return new FseqConvertResult(frameCount, (from x in universes select x.UniverseId).ToArray(), buffers.Length - universes.Count);
    }

    /// <summary>The file name of the sequence's media, without its folder.</summary>
    internal static string GetMediaFileName(string mediaPath)
    {
        if (string.IsNullOrWhiteSpace(mediaPath))
            return null;
        // Paths written on Windows separate directories with a backslash.
        string n = mediaPath[(mediaPath.LastIndexOfAny(['/', '\\']) + 1) ..].Trim();

        // For example, "C:\show\song.mp3" gives "song.mp3", while a path ending in a separator
        // leaves an empty name and returns null.
        return n.Length == 0 ? null : n;
    }
}

/// <summary>
/// The outcome of converting an .fseq file into a cue capture file with PluginCueImportService.CueFrameSink.
/// </summary>
/// <param name="FrameCount">The number of frames written.</param>
/// <param name="UniverseIds">The universes the cue holds.</param>
/// <param name="SkippedUniverses">Universes that were in the map but left out of the cue because the sequence never lights them up.</param>
internal sealed record FseqConvertResult(int FrameCount, IReadOnlyList<int> UniverseIds, int SkippedUniverses);

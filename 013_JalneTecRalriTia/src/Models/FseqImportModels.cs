namespace JalneTec.RalriTia.Models;

/// <summary>Controls an FSEQ import: where networks come from, which networks exist, and how file blocks map onto them.</summary>
public class FseqImportOptions
{
    /// <summary>Path to an xLights networks file.</summary>
    public string NetworksFile { get; set; }

    /// <summary>Name for the generated networks.</summary>
    public string Name { get; set; }

    /// <summary>
    /// True by default, so inactive network rows are taken unless a caller opts out.
    /// </summary>
    public bool IncludeInactive { get; set; } = true;

    /// <summary>First universe used to auto-place file blocks with no placement.</summary>
    public int StartUniverse { get; set; } = 1;

    /// <summary>Channels per universe when auto-placing blocks.</summary>
    public int ChannelsPerUniverse { get; set; } = 510;

    /// <summary>Per-block placements.</summary>
    public List<FseqBlockPlacement> Placements { get; set; } = new();

    /// <summary>Drop universes with no programming (everything zero).</summary>
    public bool SkipEmptyUniverses { get; set; } = true;
}

/// <summary>Places one FSEQ block on actual universes.</summary>
public class FseqBlockPlacement
{
    /// <summary>Zero-based block index within the file.</summary>
    public int Block { get; set; }

    /// <summary>Universe the block starts at.</summary>
    public int StartUniverse { get; set; }

    /// <summary>Channels per universe for this block.</summary>
    public int ChannelsPerUniverse { get; set; } = 510;
}

/// <summary>What an FSEQ file contains and how it maps, for preview before importing.</summary>
public class FseqImportInfo
{
    public string Version { get; set; } = string.Empty;
    public string Compression { get; set; } = string.Empty;
    /// <summary>
    /// Total channels declared by the file header.
    /// </summary>
    public int ChannelCount { get; set; }
    public int FrameCount { get; set; }
    public int StepTimeMS { get; set; }
    /// <summary>Frames per second.</summary>
    public double FrameRate { get; set; }
    /// <summary>Play length.</summary>
    public long DurationMS { get; set; }
    public string Producer { get; set; }
    public string MediaFile { get; set; }
    public bool Sparse { get; set; }
    /// <summary>
    /// First and last channel the file's blocks cover.
    /// </summary>
    public int FirstChannel { get; set; }
    public int LastChannel { get; set; }

    /// <summary>Network file mapped from, if any.</summary>
    public string NetworksFile { get; set; }

    /// <summary>Distinct universes the file lands on.</summary>
    public int UniverseCount { get; set; }

    /// <summary>
    /// Null when no block maps to a universe.
    /// </summary>
    public int? FirstUniverse { get; set; }
    public int? LastUniverse { get; set; }

    /// <summary>Channels on known controllers.</summary>
    public int MappedChannels { get; set; }

    /// <summary>Channels not on a known controller.</summary>
    public int UnmappedChannels { get; set; }

    /// <summary>Channels covered by no file block.</summary>
    public int MissingChannels { get; set; }

    /// <summary>Raw frame data size (uncompressed).</summary>
    public long EstimatedBytes { get; set; }

    public List<FseqImportBlock> Blocks { get; set; } = new();
    public List<string> Warnings { get; set; } = new();
}

/// <summary>One file block with its network match.</summary>
public class FseqImportBlock
{
    /// <summary>Zero-based block index in the file.</summary>
    public int Index { get; set; }

    /// <summary>Controller description from the file.</summary>
    public string Controller { get; set; }

    /// <summary>Absolute start channel from the block header.</summary>
    public int StartChannel { get; set; }

    /// <summary>
    /// Number of channels the block spans from its start channel.
    /// </summary>
    public int ChannelCount { get; set; }

    // Filled from the networks file.

    /// <summary>Network type; empty when not mapped.</summary>
    public string NetworkType { get; set; } = string.Empty;

    /// <summary>
    /// Whether the matched network row is active; stays false when not mapped.
    /// </summary>
    public bool Active { get; set; }

    /// <summary>First universe on the matched network row; null when not mapped.</summary>
    public int? UniverseId { get; set; }
}

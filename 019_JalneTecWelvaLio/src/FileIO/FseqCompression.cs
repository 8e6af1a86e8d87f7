namespace JalneTec.WelvaLio.FileIO;

/// <summary>The compression scheme applied to each frame of an <see cref="Fseq" /> file</summary>
public enum FseqCompression
{
    /// <summary>Frames are stored uncompressed</summary>
    None = 0,

    /// <summary>Frames are compressed with zstd</summary>
    Zstd = 1,

    /// <summary>Frames are compressed with zlib</summary>
    Zlib = 2,
}

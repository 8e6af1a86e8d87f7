using System.Buffers.Binary;
using System.IO.Compression;
using System.Text;
using ZstdSharp;

namespace JalneTec.WelvaLio.FileIO;

/// <summary>A run of channels a sparse file stores, in frame order.</summary>
public sealed record FseqSparseRange( int StartChannel, int ChannelCount );

/// <summary>
/// Reader of .fseq sequence files (version 1 and 2): the header, the sparse ranges, the variable
/// headers (media file and producer) and the frames, one <see cref="ChannelCount"/>-byte frame per
/// <see cref="StepTimeMS"/>. Version 2 frames may be compressed in blocks with zstd or zlib.
/// </summary>
public sealed class FseqFile : IDisposable
{
    private const int MinHeaderSize = 28;

    private readonly FileStream stream;
    private readonly List<(int FirstFrame, long Offset, int Length)> blocks = new();
    private readonly List<FseqSparseRange> sparseRanges = new();
    private readonly int dataOffset;
    private byte[]? block;
    private int blockIndex = -1;
    private int blockFirstFrame;
    private int frameIndex;

    public FseqFile( string path )
    {
        stream = new FileStream( path, FileMode.Open, FileAccess.Read, FileShare.Read );
        try
        {
            var header = new byte[MinHeaderSize];
            stream.ReadExactly( header );
            if ( !IsMagic( header ) )
                throw new InvalidDataException( "Not an FSEQ file" );

            dataOffset   = BinaryPrimitives.ReadUInt16LittleEndian( header.AsSpan( 4 ) );
            MinorVersion = header[6];
            MajorVersion = header[7];
            int variableOffset = BinaryPrimitives.ReadUInt16LittleEndian( header.AsSpan( 8 ) );
            ChannelCount = (int) BinaryPrimitives.ReadUInt32LittleEndian( header.AsSpan( 10 ) );
            FrameCount   = (int) BinaryPrimitives.ReadUInt32LittleEndian( header.AsSpan( 14 ) );
            StepTimeMS   = header[18];

            if ( MajorVersion < 1 || MajorVersion > 2 || StepTimeMS == 0 || dataOffset < variableOffset )
                throw new InvalidDataException( "Unsupported FSEQ header" );

            var rest = new byte[dataOffset - MinHeaderSize];
            stream.ReadExactly( rest );
            var all = header.Concat( rest ).ToArray();

            if ( MajorVersion == 2 )
            {
                Compression = (FseqCompression) ( all[20] & 0x0F );
                int blockCount = all[21] | ( ( all[20] & 0xF0 ) << 4 );
                int rangeCount = all[22];
                int pos        = 32;
                long offset    = dataOffset;

                for ( var i = 0; i < blockCount; i++, pos += 8 )
                {
                    int firstFrame = (int) BinaryPrimitives.ReadUInt32LittleEndian( all.AsSpan( pos ) );
                    int length     = (int) BinaryPrimitives.ReadUInt32LittleEndian( all.AsSpan( pos + 4 ) );
                    // Writers reserve more index entries than they fill; the unused ones are zero.
                    if ( length > 0 )
                        blocks.Add( ( firstFrame, offset, length ) );
                    offset += length;
                }

                for ( var i = 0; i < rangeCount; i++, pos += 6 )
                    sparseRanges.Add( new FseqSparseRange( ReadUInt24( all, pos ), ReadUInt24( all, pos + 3 ) ) );
            }

            ReadVariableHeaders( all, variableOffset );

            if ( Compression != FseqCompression.None && blocks.Count == 0 )
                throw new InvalidDataException( "Compressed FSEQ without blocks" );
        }
        catch
        {
            stream.Dispose();
            throw;
        }
    }

    public int MajorVersion { get; }
    public int MinorVersion { get; }

    /// <summary>Bytes in each frame: with sparse ranges, the channels of all ranges together.</summary>
    public int ChannelCount { get; }
    public int FrameCount { get; }
    public int StepTimeMS { get; }
    public FseqCompression Compression { get; }
    public bool IsSparse => sparseRanges.Count > 0;
    public IReadOnlyList<FseqSparseRange> SparseRanges => sparseRanges;

    /// <summary>The media file named in the 'mf' header, or null.</summary>
    public string? MediaFilename { get; private set; }

    /// <summary>The program that wrote the file, from the 'sp' header, or null.</summary>
    public string? Producer { get; private set; }

    /// <summary>True when the file starts with an FSEQ header this reader can open.</summary>
    public static bool IsFseq( string path )
    {
        try
        {
            using var file = new FseqFile( path );
            return true;
        }
        catch ( Exception ex ) when ( ex is IOException or InvalidDataException or UnauthorizedAccessException )
        {
            return false;
        }
    }

    /// <summary>Back to the first frame.</summary>
    public void Rewind()
    {
        frameIndex = 0;
    }

    /// <summary>
    /// Reads the next frame into <paramref name="frame"/>, which holds at least
    /// <see cref="ChannelCount"/> bytes. False after the last frame.
    /// </summary>
    public bool ReadFrame( byte[] frame )
    {
        if ( frameIndex >= FrameCount )
            return false;

        if ( Compression == FseqCompression.None )
        {
            stream.Position = dataOffset + (long) frameIndex * ChannelCount;
            if ( stream.ReadAtLeast( frame.AsSpan( 0, ChannelCount ), ChannelCount, false ) < ChannelCount )
                return false;
        }
        else
        {
            if ( !LoadBlock( frameIndex ) )
                return false;
            var start = ( frameIndex - blockFirstFrame ) * ChannelCount;
            if ( start + ChannelCount > block!.Length )
                return false;
            block.AsSpan( start, ChannelCount ).CopyTo( frame );
        }

        frameIndex++;
        return true;
    }

    private bool LoadBlock( int frame )
    {
        var index = blocks.FindLastIndex( x => x.FirstFrame <= frame );
        if ( index < 0 )
            return false;
        if ( index == blockIndex )
            return true;

        var ( firstFrame, offset, length ) = blocks[index];
        var compressed = new byte[length];
        stream.Position = offset;
        stream.ReadExactly( compressed );

        if ( Compression == FseqCompression.Zstd )
        {
            using var decompressor = new Decompressor();
            block = decompressor.Unwrap( compressed ).ToArray();
        }
        else
        {
            using var zlib   = new ZLibStream( new MemoryStream( compressed ), CompressionMode.Decompress );
            using var output = new MemoryStream();
            zlib.CopyTo( output );
            block = output.ToArray();
        }

        blockIndex      = index;
        blockFirstFrame = firstFrame;
        return true;
    }

    private void ReadVariableHeaders( byte[] header, int offset )
    {
        // Each entry: length (2 bytes, including these 4), a two letter code, then its text.
        while ( offset + 4 <= header.Length )
        {
            int length = BinaryPrimitives.ReadUInt16LittleEndian( header.AsSpan( offset ) );
            if ( length <= 4 || offset + length > header.Length )
                break;

            var code  = Encoding.ASCII.GetString( header, offset + 2, 2 );
            var value = Encoding.UTF8.GetString( header, offset + 4, length - 4 ).TrimEnd( '\0' );
            if ( code == "mf" )
                MediaFilename = value;
            else if ( code == "sp" )
                Producer = value;

            offset += length;
        }
    }

    private static bool IsMagic( byte[] header ) =>
        header[1] == 'S' && header[2] == 'E' && header[3] == 'Q' && ( header[0] == 'P' || header[0] == 'F' );

    private static int ReadUInt24( byte[] data, int offset ) => data[offset] | ( data[offset + 1] << 8 ) | ( data[offset + 2] << 16 );

    public void Dispose() => stream.Dispose();
}

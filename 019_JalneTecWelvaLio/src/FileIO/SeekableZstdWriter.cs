using ZstdSharp;

namespace JalneTec.WelvaLio.FileIO;

/// <summary>
/// Write-only stream that compresses into independent zstd frames of at most frameSize
/// uncompressed bytes each, and appends the seek table when disposed, so the result can be read
/// from any position (<see cref="SeekableZstdStream"/>) as well as by any zstd decompressor.
/// </summary>
public sealed class SeekableZstdWriter : Stream
{
    private readonly Stream target;
    private readonly Compressor compressor;
    private readonly byte[] frameBuffer;
    private readonly bool leaveOpen;
    private readonly SeekableZstdTable table = new();
    private int buffered;
    private long written;
    private bool disposed;

    public SeekableZstdWriter(Stream target, int level, int frameSize = SeekableZstdFormat.DefaultFrameSize, bool leaveOpen = false)
    {
        this.target = target;
        this.leaveOpen = leaveOpen;
        compressor = new Compressor(level);
        frameBuffer = new byte[frameSize];
    }

    public override bool CanRead => false;
    public override bool CanSeek => false;
    public override bool CanWrite => !disposed;
    public override long Length => written;
    public override long Position { get => written; set => throw new NotSupportedException(); }

    public override void Write(byte[] buffer, int offset, int count) => Write(buffer.AsSpan(offset, count));

    public override void Write(ReadOnlySpan<byte> buffer)
    {
        ObjectDisposedException.ThrowIf(disposed, this);
        while (buffer.Length > 0)
        {
            int n = Math.Min(buffer.Length, frameBuffer.Length - buffered);
            buffer[..n].CopyTo(frameBuffer.AsSpan(buffered));
            buffered += n;
            written += n;
            buffer = buffer[n..];
            if (buffered == frameBuffer.Length)
                EndFrame();
        }
    }

    /// <summary>
    /// Ends the current frame, so everything written so far is in the file.
    /// </summary>
    public override void Flush()
    {
        if (disposed)
            return;
        EndFrame();
        target.Flush();
    }

    private void EndFrame()
    {
        if (buffered == 0)
            return;
        var compressed = compressor.Wrap(frameBuffer.AsSpan(0, buffered));
        target.Write(compressed);
        table.Add(compressed.Length, buffered);
        buffered = 0;
    }

    protected override void Dispose(bool disposing)
    {
        if (!disposed && disposing)
        {
            EndFrame();
            table.Write(target);
            target.Flush();
            disposed = true;
            compressor.Dispose();
            if (!leaveOpen)
                target.Dispose();
        }
        base.Dispose(disposing);
    }

    public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
    public override void SetLength(long value) => throw new NotSupportedException();
}

using System.Buffers;
using System.Collections.Concurrent;

namespace JalneTec.WelvaLio;

/// <summary>
/// A memory pool whose buffers all have one size, so universes can be rented and returned without
/// allocating on every frame. A returned buffer is cleared, so a rented one always starts black.
/// </summary>
public sealed class FixedSizeMemoryPool : MemoryPool<byte>
{
    /// <summary>
    /// The shared pool of one-universe (512 slot) buffers.
    /// </summary>
    public static FixedSizeMemoryPool DmxBuffers { get; } = new FixedSizeMemoryPool(DmxConstants.DMX_MAX_CHANNEL_COUNT);

    private readonly ConcurrentBag<byte[]> free = new();
    private readonly int bufferSize;

    public FixedSizeMemoryPool(int bufferSize)
    {
        this.bufferSize = bufferSize;
    }

    public override int MaxBufferSize => this.bufferSize;

    public override IMemoryOwner<byte> Rent(int minBufferSize = -1)
    {
        if (minBufferSize > this.bufferSize)
            throw new ArgumentOutOfRangeException(nameof(minBufferSize));

        if (!this.free.TryTake(out var buffer))
            buffer = new byte[this.bufferSize];

        return new Owner(this, buffer);
    }

    protected override void Dispose(bool disposing)
    {
        this.free.Clear();
    }

    private sealed class Owner(FixedSizeMemoryPool pool, byte[] buffer) : IMemoryOwner<byte>
    {
        private byte[]? buffer = buffer;

        public Memory<byte> Memory => this.buffer ?? throw new ObjectDisposedException(nameof(Owner));

        public void Dispose()
        {
            var returned = Interlocked.Exchange(ref this.buffer, null);
            if (returned == null)
                return;

            Array.Clear(returned);
            pool.free.Add(returned);
        }
    }
}

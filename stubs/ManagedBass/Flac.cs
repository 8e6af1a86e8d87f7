// FLAC for the ManagedBass stand-in (the BASS audio engine is not rebuilt here), written from the
// FLAC format: the decoder that the bassflac plug-in gives BASS (every subframe kind: constant,
// verbatim, fixed and LPC prediction with Rice-coded residuals, the stereo decorrelations), and
// the encoder of BassEnc_Flac (16-bit samples, blocks of 4096 frames, the best fixed predictor of
// each subframe). Checksums are written, not checked on reading; the MD5 of STREAMINFO is left 0,
// which the format reads as unknown.
namespace ManagedBass;

internal sealed class FlacDecoder : Decoder
{
    private static readonly int[][] FixedCoefficients = [[], [1], [2, -1], [3, -3, 1], [4, -6, 4, -1]];

    private readonly FileStream file;
    private readonly BitReader bits;
    private readonly long firstFrame;
    private float[] block = [];
    private long blockStart;
    private int blockIndex;

    public FlacDecoder(string path)
    {
        file = File.OpenRead(path);
        bits = new BitReader(file);
        bits.Read(32);
        // The metadata blocks: STREAMINFO tells the stream, the others are passed over.
        var last = false;
        while (!last)
        {
            last = bits.Read(1) == 1;
            var type = bits.Read(7);
            var length = (int)bits.Read(24);
            if (type == 0)
            {
                bits.Read(32);
                bits.Read(24);
                bits.Read(24);
                Frequency = (int)bits.Read(20);
                Channels = (int)bits.Read(3) + 1;
                Bits = (int)bits.Read(5) + 1;
                Frames = bits.Read(4) << 32 | bits.Read(32);
                length -= 18;
            }
            while (length-- > 0)
                bits.Read(8);
        }
        firstFrame = file.Position - bits.Buffered;
        Type = ChannelType.FLAC;
        if (Frequency <= 0)
        {
            file.Dispose();
            throw new InvalidDataException("No FLAC STREAMINFO");
        }
    }

    protected override void Seek(long frame)
    {
        if (frame < blockStart)
        {
            bits.MoveTo(firstFrame);
            block = [];
            blockStart = blockIndex = 0;
        }
        // The blocks before the one that holds the frame are decoded and passed over.
        while (frame >= blockStart + block.Length / Channels && NextBlock())
        {
        }
        blockIndex = (int)Math.Min(frame - blockStart, block.Length / Channels);
    }

    protected override int ReadFrames(Span<float> buffer)
    {
        if (blockIndex * Channels == block.Length && !NextBlock())
            return 0;

        var frames = Math.Min(buffer.Length / Channels, block.Length / Channels - blockIndex);
        block.AsSpan(blockIndex * Channels, frames * Channels).CopyTo(buffer);
        blockIndex += frames;
        return frames;
    }

    /// <summary>Decodes the next frame of the file into the block; false at the end</summary>
    private bool NextBlock()
    {
        blockStart += block.Length / Channels;
        blockIndex = 0;
        block = [];
        if (!bits.More() || bits.Read(14) != 0x3FFE)
            return false;

        bits.Read(2);
        var sizeCode = (int)bits.Read(4);
        var rateCode = bits.Read(4);
        var assignment = (int)bits.Read(4);
        var sampleSize = (int)bits.Read(3) switch { 1 => 8, 2 => 12, 4 => 16, 5 => 20, 6 => 24, 7 => 32, _ => Bits };
        bits.Read(1);
        // The frame or sample number, coded as UTF-8 is: the leading ones of the first byte count
        // the bytes.
        var first = (int)bits.Read(8);
        for (var more = first < 0x80 ? 0 : int.LeadingZeroCount(~first << 24) - 1; more > 0; more--)
            bits.Read(8);
        var size = sizeCode switch
        {
            1 => 192,
            >= 2 and <= 5 => 576 << (sizeCode - 2),
            6 => (int)bits.Read(8) + 1,
            7 => (int)bits.Read(16) + 1,
            _ => 256 << (sizeCode - 8)
        };
        if (rateCode == 12)
            bits.Read(8);
        else if (rateCode is 13 or 14)
            bits.Read(16);
        bits.Read(8);

        var channels = assignment < 8 ? assignment + 1 : 2;
        var samples = new long[channels][];
        for (var c = 0; c < channels; c++)
        {
            // The side channel has one bit more: the second of left/side and mid/side, the first
            // of side/right.
            var side = (assignment is 8 or 10 && c == 1) || (assignment == 9 && c == 0);
            samples[c] = Subframe(size, sampleSize + (side ? 1 : 0));
        }
        bits.Align();
        bits.Read(16);

        for (var i = 0; i < size && channels == 2; i++)
        {
            long a = samples[0][i], b = samples[1][i];
            (samples[0][i], samples[1][i]) = assignment switch
            {
                8 => (a, a - b),
                9 => (a + b, b),
                10 => (((a << 1) | (b & 1)) + b >> 1, ((a << 1) | (b & 1)) - b >> 1),
                _ => (a, b)
            };
        }

        var scale = 1f / (1L << (sampleSize - 1));
        block = new float[size * channels];
        for (var i = 0; i < size; i++)
            for (var c = 0; c < channels; c++)
                block[i * channels + c] = samples[c][i] * scale;
        return true;
    }

    private long[] Subframe(int size, int sampleBits)
    {
        bits.Read(1);
        var type = (int)bits.Read(6);
        var wasted = bits.Read(1) == 1 ? bits.Unary() + 1 : 0;
        sampleBits -= wasted;
        var samples = new long[size];
        if (type == 0)
            Array.Fill(samples, bits.Signed(sampleBits));
        else if (type == 1)
        {
            for (var i = 0; i < size; i++)
                samples[i] = bits.Signed(sampleBits);
        }
        else if (type is >= 8 and <= 12)
            Predict(samples, FixedCoefficients[type - 8], 0, sampleBits);
        else if (type >= 32)
        {
            var order = type - 31;
            var warmUp = new long[order];
            for (var i = 0; i < order; i++)
                warmUp[i] = bits.Signed(sampleBits);
            var precision = (int)bits.Read(4) + 1;
            var shift = (int)bits.Signed(5);
            var coefficients = new int[order];
            for (var i = 0; i < order; i++)
                coefficients[i] = (int)bits.Signed(precision);
            warmUp.CopyTo(samples, 0);
            Predict(samples, coefficients, shift, sampleBits, order);
        }
        else
            throw new InvalidDataException($"FLAC subframe type {type}");

        if (wasted > 0)
            for (var i = 0; i < size; i++)
                samples[i] <<= wasted;
        return samples;
    }

    /// <summary>Reads the warm-up samples (unless given) and the residual, and adds the prediction</summary>
    private void Predict(long[] samples, int[] coefficients, int shift, int sampleBits, int warmedUp = 0)
    {
        var order = coefficients.Length;
        for (var i = warmedUp; i < order; i++)
            samples[i] = bits.Signed(sampleBits);

        // The residual: Rice partitions with 4-bit (method 0) or 5-bit parameters; the highest
        // parameter is an escape to plain signed numbers of 5-bit given width.
        var parameterBits = bits.Read(2) == 0 ? 4 : 5;
        var escape = (1 << parameterBits) - 1;
        var partitionOrder = (int)bits.Read(4);
        var index = order;
        for (var p = 0; p < 1 << partitionOrder; p++)
        {
            var count = (samples.Length >> partitionOrder) - (p == 0 ? order : 0);
            var parameter = (int)bits.Read(parameterBits);
            var width = parameter == escape ? (int)bits.Read(5) : 0;
            for (var i = 0; i < count; i++)
            {
                if (parameter == escape)
                    samples[index++] = width == 0 ? 0 : bits.Signed(width);
                else
                {
                    var value = (long)bits.Unary() << parameter | bits.Read(parameter);
                    samples[index++] = (value >> 1) ^ -(value & 1);
                }
            }
        }

        for (var i = order; i < samples.Length; i++)
        {
            long prediction = 0;
            for (var j = 0; j < order; j++)
                prediction += coefficients[j] * samples[i - 1 - j];
            samples[i] += prediction >> shift;
        }
    }

    public override void Dispose() => file.Dispose();
}

/// <summary>Writes a FLAC file of 16-bit samples; STREAMINFO is completed at the end</summary>
internal sealed class FlacEncoder : Encoder
{
    private const int BlockSize = 4096;

    private readonly FileStream file;
    private readonly int channels;
    private readonly int frequency;
    private readonly List<float> pending = new();
    private long frames;
    private long blocks;
    private int minFrameSize = int.MaxValue;
    private int maxFrameSize;

    public FlacEncoder(string path, int channels, int frequency)
    {
        file = File.Create(path);
        this.channels = channels;
        this.frequency = frequency;
        file.Write("fLaC"u8);
        WriteStreamInfo();
    }

    public override void Write(float[] samples)
    {
        pending.AddRange(samples);
        while (pending.Count >= BlockSize * channels)
            WriteBlock(BlockSize);
    }

    public override void Finish()
    {
        if (pending.Count > 0)
            WriteBlock(pending.Count / channels);
        file.Position = 4;
        WriteStreamInfo();
        file.Dispose();
    }

    /// <summary>The last metadata block: STREAMINFO, with the sizes and length known so far</summary>
    private void WriteStreamInfo()
    {
        var bits = new BitWriter();
        bits.Write(1, 1);
        bits.Write(0, 7);
        bits.Write(34, 24);
        bits.Write(BlockSize, 16);
        bits.Write(BlockSize, 16);
        bits.Write(maxFrameSize == 0 ? 0 : minFrameSize, 24);
        bits.Write(maxFrameSize, 24);
        bits.Write(frequency, 20);
        bits.Write(channels - 1, 3);
        bits.Write(15, 5);
        bits.Write(frames >> 32, 4);
        bits.Write(frames, 32);
        for (var i = 0; i < 4; i++)
            bits.Write(0, 32);
        file.Write(bits.ToArray());
    }

    private void WriteBlock(int size)
    {
        var bits = new BitWriter();
        // Frame header: sync, fixed block sizes, the block size (coded 12 for 4096, else given in
        // 16 bits), the rate of STREAMINFO, independent channels, 16-bit samples, the frame number.
        bits.Write(0xFFF8, 16);
        bits.Write(size == BlockSize ? 12 : 7, 4);
        bits.Write(0, 4);
        bits.Write(channels - 1, 4);
        bits.Write(4, 3);
        bits.Write(0, 1);
        WriteUtf8(bits, blocks);
        if (size != BlockSize)
            bits.Write(size - 1, 16);
        bits.Write(Crc(bits.ToArray(), 8, 0x07), 8);

        for (var c = 0; c < channels; c++)
        {
            var samples = new int[size];
            for (var i = 0; i < size; i++)
                samples[i] = Bass.ToShort(pending[i * channels + c]);
            WriteSubframe(bits, samples);
        }
        bits.Align();
        var frame = bits.ToArray();
        bits.Write(Crc(frame, 16, 0x8005), 16);
        frame = bits.ToArray();
        file.Write(frame);

        pending.RemoveRange(0, size * channels);
        frames += size;
        blocks++;
        minFrameSize = Math.Min(minFrameSize, frame.Length);
        maxFrameSize = Math.Max(maxFrameSize, frame.Length);
    }

    /// <summary>A fixed-predictor subframe of the order with the smallest residual, Rice coded</summary>
    private static void WriteSubframe(BitWriter bits, int[] samples)
    {
        int[] residual = [];
        var order = 0;
        for (var o = 0; o <= Math.Min(4, samples.Length - 1); o++)
        {
            var candidate = new int[samples.Length - o];
            for (var i = o; i < samples.Length; i++)
            {
                candidate[i - o] = o switch
                {
                    0 => samples[i],
                    1 => samples[i] - samples[i - 1],
                    2 => samples[i] - 2 * samples[i - 1] + samples[i - 2],
                    3 => samples[i] - 3 * samples[i - 1] + 3 * samples[i - 2] - samples[i - 3],
                    _ => samples[i] - 4 * samples[i - 1] + 6 * samples[i - 2] - 4 * samples[i - 3] + samples[i - 4]
                };
            }
            if (o == 0 || candidate.Sum(v => (long)Math.Abs(v)) < residual.Sum(v => (long)Math.Abs(v)))
                (residual, order) = (candidate, o);
        }

        bits.Write(0, 1);
        bits.Write(8 + order, 6);
        bits.Write(0, 1);
        for (var i = 0; i < order; i++)
            bits.Write(samples[i], 16);

        // One partition, with the Rice parameter of 0 to 14 that takes the fewest bits.
        var zigzag = residual.Select(v => (uint)((v << 1) ^ (v >> 31))).ToArray();
        var parameter = Enumerable.Range(0, 15).MinBy(k => zigzag.Sum(u => (long)(u >> k) + 1 + k));
        bits.Write(0, 2);
        bits.Write(0, 4);
        bits.Write(parameter, 4);
        foreach (var u in zigzag)
        {
            for (var q = u >> parameter; q > 0; q--)
                bits.Write(0, 1);
            bits.Write(1, 1);
            bits.Write(u, parameter);
        }
    }

    private static void WriteUtf8(BitWriter bits, long value)
    {
        if (value < 0x80)
        {
            bits.Write(value, 8);
            return;
        }
        // The first byte holds as many leading ones as bytes and the highest bits; each further
        // byte 10 and six bits.
        var more = 1;
        while (value >= 1L << (6 * more + 6 - more))
            more++;
        bits.Write((0xFF00 >> (more + 1) & 0xFF) | value >> (6 * more), 8);
        for (var i = more - 1; i >= 0; i--)
            bits.Write(0x80 | (value >> (6 * i) & 0x3F), 8);
    }

    /// <summary>The CRC-8 or CRC-16 of FLAC frames: MSB first, no initial value</summary>
    private static int Crc(byte[] data, int width, int polynomial)
    {
        var crc = 0;
        var top = 1 << (width - 1);
        foreach (var b in data)
        {
            crc ^= b << (width - 8);
            for (var i = 0; i < 8; i++)
                crc = (crc & top) != 0 ? (crc << 1) ^ polynomial : crc << 1;
        }
        return crc & ((1 << width) - 1);
    }
}

internal sealed class BitReader(Stream stream)
{
    private readonly byte[] buffer = new byte[65536];
    private int length;
    private int index;
    private ulong cache;
    private int cached;

    /// <summary>Bytes read from the stream and not yet used</summary>
    public int Buffered => length - index + cached / 8;

    public bool More()
    {
        if (index == length && cached < 8)
        {
            length = stream.Read(buffer);
            index = 0;
        }
        return index < length || cached >= 8;
    }

    public long Read(int count)
    {
        if (count == 0)
            return 0;
        while (cached < count)
        {
            if (index == length)
            {
                length = stream.Read(buffer);
                index = 0;
                if (length == 0)
                    throw new EndOfStreamException();
            }
            cache = cache << 8 | buffer[index++];
            cached += 8;
        }
        cached -= count;
        return (long)(cache >> cached) & ((1L << count) - 1);
    }

    public long Signed(int count) => count == 0 ? 0 : Read(count) << (64 - count) >> (64 - count);

    /// <summary>The zeros before the next one</summary>
    public int Unary()
    {
        var zeros = 0;
        while (Read(1) == 0)
            zeros++;
        return zeros;
    }

    public void Align() => cached -= cached % 8;

    public void MoveTo(long position)
    {
        stream.Position = position;
        length = index = cached = 0;
    }
}

internal sealed class BitWriter
{
    private readonly List<byte> bytes = new();
    private int current;
    private int used;

    public void Write(long value, int count)
    {
        for (var i = count - 1; i >= 0; i--)
        {
            current = current << 1 | (int)(value >> i & 1);
            if (++used == 8)
            {
                bytes.Add((byte)current);
                current = used = 0;
            }
        }
    }

    public void Align()
    {
        if (used > 0)
            Write(0, 8 - used);
    }

    public byte[] ToArray() => bytes.ToArray();
}

// The file decoders of the ManagedBass stand-in (the BASS audio engine is not rebuilt here): a
// file is known by its first bytes and decoded to interleaved float samples. WAV (PCM of 8 to 32
// bits, float of 32 or 64 bits) and uncompressed AIFF (PCM of 8 to 32 bits) are read here; MPEG
// audio (MP1, MP2, MP3) is handed on to NLayer, Ogg Vorbis to NVorbis, and FLAC to the decoder in
// Flac.cs. Any other file is refused with FileFormat, a file that can't be read with FileOpen.
using System.Buffers.Binary;
using NLayer;
using NVorbis;

namespace ManagedBass;

internal abstract class Decoder : IDisposable
{
    private long position;

    public int Frequency { get; protected set; }

    public int Channels { get; protected set; }

    /// <summary>Bits of the source samples, 0 for a compressed source</summary>
    public int Bits { get; protected set; }

    public long Frames { get; protected set; }

    public ChannelType Type { get; protected set; }

    /// <summary>Opens the file with the decoder its first bytes call for, or gives the error</summary>
    public static Decoder? Open(string file, bool flac, out Errors error)
    {
        var head = new byte[16];
        try
        {
            using (var stream = File.OpenRead(file))
            {
                stream.ReadAtLeast(head, head.Length, false);
                // An ID3v2 tag before MPEG audio is skipped: 10 bytes of header and a 28-bit size.
                if (head.AsSpan(0, 3).SequenceEqual("ID3"u8))
                {
                    stream.Position = 10 + (head[6] << 21 | head[7] << 14 | head[8] << 7 | head[9]);
                    Array.Clear(head);
                    stream.ReadAtLeast(head, head.Length, false);
                }
            }
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or ArgumentException)
        {
            error = Errors.FileOpen;
            return null;
        }

        error = Errors.FileFormat;
        try
        {
            if (head.AsSpan(0, 4).SequenceEqual("RIFF"u8) && head.AsSpan(8, 4).SequenceEqual("WAVE"u8))
                return new WavDecoder(file);
            if (head.AsSpan(0, 4).SequenceEqual("FORM"u8) && head.AsSpan(8, 4).SequenceEqual("AIFF"u8))
                return new WavDecoder(file, true);
            if (head.AsSpan(0, 4).SequenceEqual("OggS"u8))
                return new VorbisDecoder(file);
            if (flac && head.AsSpan(0, 4).SequenceEqual("fLaC"u8))
                return new FlacDecoder(file);
            // MPEG audio frame sync, with a layer set: 01 is layer III, 10 layer II, 11 layer I.
            var layer = (head[1] >> 1) & 3;
            if (head[0] == 0xFF && (head[1] & 0xE0) == 0xE0 && layer != 0)
                return new MpegDecoder(file, layer == 1 ? ChannelType.MP3 : layer == 2 ? ChannelType.MP2 : ChannelType.MP1);
        }
        catch (Exception)
        {
            // What the decoder can't read is not a file of its format.
        }
        return null;
    }

    /// <summary>Up to the number of frames from the frame given, interleaved</summary>
    public float[] Read(long frame, int frames)
    {
        frames = (int)Math.Clamp(Frames - frame, 0, frames);
        var samples = new float[frames * Channels];
        if (frames == 0)
            return samples;

        if (frame != position)
            Seek(frame);
        var read = 0;
        while (read < frames)
        {
            var count = ReadFrames(samples.AsSpan(read * Channels));
            if (count <= 0)
                break;
            read += count;
        }
        position = frame + read;
        return read == frames ? samples : samples[..(read * Channels)];
    }

    /// <summary>Moves the decoder to the frame; the next ReadFrames starts there</summary>
    protected abstract void Seek(long frame);

    /// <summary>Reads frames into the buffer (a whole number of frames long); gives the frames read</summary>
    protected abstract int ReadFrames(Span<float> buffer);

    public abstract void Dispose();
}

/// <summary>WAV, or with aiff set uncompressed AIFF: the same frames, big-endian</summary>
internal sealed class WavDecoder : Decoder
{
    private readonly FileStream file;
    private readonly long data;
    private readonly int blockAlign;
    private readonly bool isFloat;
    private readonly bool aiff;
    private byte[] raw = [];

    public WavDecoder(string path, bool aiff = false)
    {
        this.aiff = aiff;
        file = File.OpenRead(path);
        var reader = new BinaryReader(file);
        file.Position = 12;
        var format = 0;
        // The chunks after "RIFF", the size and "WAVE": "fmt " tells the format, "data" holds the
        // frames; others are passed over (a chunk of odd size is followed by a pad byte). AIFF
        // has "FORM", "AIFF", and "COMM" and "SSND" for them, with sizes big-endian.
        while (data == 0 && file.Position + 8 <= file.Length)
        {
            var id = reader.ReadBytes(4);
            var size = aiff ? BinaryPrimitives.ReverseEndianness(reader.ReadUInt32()) : reader.ReadUInt32();
            var next = file.Position + size + (size & 1);
            if (id.AsSpan().SequenceEqual("fmt "u8))
            {
                format = reader.ReadUInt16();
                Channels = reader.ReadUInt16();
                Frequency = reader.ReadInt32();
                reader.ReadInt32();
                blockAlign = reader.ReadUInt16();
                Bits = reader.ReadUInt16();
                // WAVE_FORMAT_EXTENSIBLE: the format is the first two bytes of the sub-format.
                if (format == 0xFFFE && size >= 40)
                {
                    reader.ReadBytes(8);
                    format = reader.ReadUInt16();
                }
            }
            else if (id.AsSpan().SequenceEqual("data"u8))
            {
                data = file.Position;
                Frames = blockAlign == 0 ? 0 : Math.Min(size, file.Length - data) / blockAlign;
            }
            else if (aiff && id.AsSpan().SequenceEqual("COMM"u8))
            {
                // Channels, frames (passed over: the data tells them), bits, and the rate as an
                // 80-bit extended float: a 15-bit exponent and a 64-bit mantissa.
                var comm = reader.ReadBytes(18);
                format = 1;
                Channels = BinaryPrimitives.ReadInt16BigEndian(comm);
                Bits = BinaryPrimitives.ReadInt16BigEndian(comm.AsSpan(6));
                var exponent = (BinaryPrimitives.ReadUInt16BigEndian(comm.AsSpan(8)) & 0x7FFF) - 16383 - 63;
                Frequency = (int)Math.ScaleB(BinaryPrimitives.ReadUInt64BigEndian(comm.AsSpan(10)), exponent);
                blockAlign = Channels * Bits / 8;
            }
            else if (aiff && id.AsSpan().SequenceEqual("SSND"u8))
            {
                // The frames start after the offset and block size, and the offset's bytes.
                var offset = BinaryPrimitives.ReverseEndianness(reader.ReadUInt32());
                data = file.Position + 4 + offset;
                Frames = blockAlign == 0 ? 0 : Math.Min(size - 8 - offset, file.Length - data) / blockAlign;
            }
            file.Position = next;
        }

        isFloat = format == 3;
        var pcm = format == 1 && Bits is 8 or 16 or 24 or 32;
        if (data == 0 || Channels == 0 || Frequency <= 0 || !(pcm || (isFloat && Bits is 32 or 64)) || blockAlign != Channels * Bits / 8)
        {
            file.Dispose();
            throw new InvalidDataException("Not a PCM or float WAV file");
        }
        file.Position = data;
        Type = aiff ? ChannelType.AIFF : isFloat ? ChannelType.WaveFloat : ChannelType.WavePCM;
    }

    protected override void Seek(long frame) => file.Position = data + frame * blockAlign;

    protected override int ReadFrames(Span<float> buffer)
    {
        var frames = buffer.Length / Channels;
        if (raw.Length < frames * blockAlign)
            raw = new byte[frames * blockAlign];
        var bytes = file.ReadAtLeast(raw.AsSpan(0, frames * blockAlign), frames * blockAlign, false);
        var size = Bits / 8;
        for (var i = 0; i < bytes / size; i++)
        {
            var s = raw.AsSpan(i * size, size);
            // An AIFF sample is big-endian, and signed at 8 bits: turned into its WAV form.
            if (aiff)
            {
                s.Reverse();
                if (size == 1)
                    s[0] ^= 0x80;
            }
            buffer[i] = (Bits, isFloat) switch
            {
                (32, true) => BinaryPrimitives.ReadSingleLittleEndian(s),
                (64, true) => (float)BinaryPrimitives.ReadDoubleLittleEndian(s),
                (8, _) => (s[0] - 128) / 128f,
                (16, _) => BinaryPrimitives.ReadInt16LittleEndian(s) / 32768f,
                (24, _) => (s[0] << 8 | s[1] << 16 | s[2] << 24) / 2147483648f,
                _ => BinaryPrimitives.ReadInt32LittleEndian(s) / 2147483648f
            };
        }
        return bytes / blockAlign;
    }

    public override void Dispose() => file.Dispose();
}

/// <summary>MPEG audio through NLayer, whose position counts bytes of float samples</summary>
internal sealed class MpegDecoder : Decoder
{
    private readonly MpegFile file;

    public MpegDecoder(string path, ChannelType type)
    {
        file = new MpegFile(path);
        Frequency = file.SampleRate;
        Channels = file.Channels;
        Frames = file.Length / sizeof(float) / Channels;
        Type = type;
        if (Frames == 0)
        {
            file.Dispose();
            throw new InvalidDataException("No MPEG audio frame");
        }
    }

    protected override void Seek(long frame)
    {
        // NLayer moves to the start of the MPEG frame that holds the position; the rest is read over.
        file.Position = frame * Channels * sizeof(float);
        var skip = new float[(frame - file.Position / sizeof(float) / Channels) * Channels];
        file.ReadSamples(skip, 0, skip.Length);
    }

    protected override int ReadFrames(Span<float> buffer) => file.ReadSamples(buffer) / Channels;

    public override void Dispose() => file.Dispose();
}

internal sealed class VorbisDecoder : Decoder
{
    private readonly VorbisReader reader;

    public VorbisDecoder(string path)
    {
        reader = new VorbisReader(path);
        Frequency = reader.SampleRate;
        Channels = reader.Channels;
        Frames = reader.TotalSamples;
        Type = ChannelType.OGG;
    }

    protected override void Seek(long frame) => reader.SamplePosition = frame;

    protected override int ReadFrames(Span<float> buffer) => reader.ReadSamples(buffer) / Channels;

    public override void Dispose() => reader.Dispose();
}

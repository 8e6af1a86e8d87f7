// Stand-in for ManagedBass.Enc, the encoder add-on of the BASS audio engine (not rebuilt here): an
// encoder set on a decoding stream writes the data that is read from the stream to a file, and the
// file is completed when the stream is freed. EncodeStart writes plain PCM (EncodeFlags.PCM) as a
// WAV file, float for a float stream and 16-bit otherwise; an encoder program on a command line is
// not run. BassEnc_Flac writes FLAC (Flac.cs).
using System.Buffers.Binary;

namespace ManagedBass.Enc;

public static class BassEnc
{
    public static int EncodeStart(int handle, string commandLine, EncodeFlags flags, EncodeProcedure? procedure, IntPtr user = default) =>
        (flags & EncodeFlags.PCM) != 0
            ? Encoder.Start(handle, channel => new WavEncoder(commandLine, channel.Channels, channel.Frequency, channel.IsFloat))
            : Encoder.Refuse(Errors.NotAvailable);
}

public static class BassEnc_Flac
{
    public static int Start(int handle, string? options, EncodeFlags flags, string fileName) =>
        Encoder.Start(handle, channel => new FlacEncoder(fileName, channel.Channels, channel.Frequency));
}

public delegate void EncodeProcedure(int handle, int channel, IntPtr buffer, int length, IntPtr user);

[Flags]
public enum EncodeFlags
{
    Default = 0,
    PCM = 0x40,
    AutoFree = 0x40000
}

/// <summary>Writes a WAV file; its sizes are completed at the end</summary>
internal sealed class WavEncoder : ManagedBass.Encoder
{
    private readonly FileStream file;
    private readonly bool isFloat;

    public WavEncoder(string path, int channels, int frequency, bool isFloat)
    {
        file = File.Create(path);
        this.isFloat = isFloat;
        var size = isFloat ? 4 : 2;
        var writer = new BinaryWriter(file);
        writer.Write("RIFF"u8);
        writer.Write(0);
        writer.Write("WAVEfmt "u8);
        writer.Write(16);
        writer.Write((short)(isFloat ? 3 : 1));
        writer.Write((short)channels);
        writer.Write(frequency);
        writer.Write(frequency * channels * size);
        writer.Write((short)(channels * size));
        writer.Write((short)(size * 8));
        writer.Write("data"u8);
        writer.Write(0);
        writer.Flush();
    }

    public override void Write(float[] samples)
    {
        var bytes = new byte[samples.Length * (isFloat ? 4 : 2)];
        for (var i = 0; i < samples.Length; i++)
        {
            if (isFloat)
                BinaryPrimitives.WriteSingleLittleEndian(bytes.AsSpan(i * 4), samples[i]);
            else
                BinaryPrimitives.WriteInt16LittleEndian(bytes.AsSpan(i * 2), Bass.ToShort(samples[i]));
        }
        file.Write(bytes);
    }

    public override void Finish()
    {
        var writer = new BinaryWriter(file);
        var length = (int)file.Length;
        file.Position = 4;
        writer.Write(length - 8);
        file.Position = 40;
        writer.Write(length - 44);
        file.Dispose();
    }
}

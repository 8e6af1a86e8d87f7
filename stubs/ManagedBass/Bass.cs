// Stand-in for ManagedBass, the .NET binding of the BASS audio engine (a native device host, not
// rebuilt here). It lists device 0 ("No sound"), device 1 ("Default") and one output device, a plain
// stand-in for a stereo sound card that plays silently; there are no recording devices. Files open
// as streams and are decoded (Decoders.cs: WAV and AIFF in its own code, MP3 through NLayer, Ogg
// Vorbis through NVorbis, FLAC of the bassflac plug-in in Flac.cs); length, info and sample data
// come from the decoded file. Channels play on the device silently and in real time: the position
// runs with the clock, Position and End syncs fire as playback passes them, slides end on time,
// and pause, stop and moving the position work. Settings made with Configure are kept and read
// back by GetConfig.
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ManagedBass;

public static class Bass
{
    private static readonly ConcurrentDictionary<Configuration, int> configuration = new();
    private static bool initialized;

    /// <summary>The error of the last call on this thread</summary>
    [ThreadStatic]
    private static Errors lastError;

    public static Errors LastError => lastError;

    /// <summary>"No sound", "Default" and the silent stand-in output device</summary>
    private static readonly string[] DeviceNames = ["No sound", "Default", "Silent output"];

    /// <summary>The speakers of each device: none on "No sound", two (stereo) on the others</summary>
    private static readonly int[] DeviceSpeakers = [0, 2, 2];

    public static int DeviceCount => DeviceNames.Length;

    /// <summary>The device started by Init, and the sample rate it was started with</summary>
    private static int startedDevice, startedFrequency;

    public static int CurrentRecordingDevice { get; set; } = -1;

    private static bool Fail(Errors error)
    {
        lastError = error;
        return false;
    }

    private static bool Succeed()
    {
        lastError = Errors.OK;
        return true;
    }

    /// <summary>The channel of the handle; null, with the Handle error set, when there is none</summary>
    private static Channel? Find(int handle)
    {
        if (Channels.TryGetValue(handle, out var channel))
            return channel;
        lastError = Errors.Handle;
        return null;
    }

    /// <summary>Sets the error of the call; true for OK</summary>
    internal static bool Report(Errors error)
    {
        lastError = error;
        return error == Errors.OK;
    }

    public static bool Init(int device = -1, int frequency = 44100, DeviceInitFlags flags = DeviceInitFlags.Default, IntPtr win = default, IntPtr clsid = default)
    {
        if (device < -1 || device >= DeviceCount)
            return Fail(Errors.Device);

        if (initialized && (flags & (DeviceInitFlags)128) == 0)
            return Fail(Errors.Already);

        initialized = true;
        // -1 is the default device.
        startedDevice = device == -1 ? 1 : device;
        startedFrequency = frequency;
        return Succeed();
    }

    public static bool Free()
    {
        if (!initialized)
            return Fail(Errors.Init);

        initialized = false;
        // Freeing the device frees its streams.
        int[] handles;
        lock (Gate)
            handles = Channels.Keys.ToArray();
        foreach (var handle in handles)
            StreamFree(handle);
        return Succeed();
    }

    public static bool Start() => initialized ? Succeed() : Fail(Errors.Init);

    public static bool Configure(Configuration option, int value)
    {
        configuration[option] = value;
        return Succeed();
    }

    public static bool Configure(Configuration option, bool value) => Configure(option, value ? 1 : 0);

    public static int GetConfig(Configuration option)
    {
        lastError = Errors.OK;
        return configuration.TryGetValue(option, out var value) ? value : 0;
    }

    /// <summary>The started device's speakers and sample rate; nothing is buffered ahead, so no latency</summary>
    public static bool GetInfo(out BassInfo info)
    {
        info = default;
        if (!initialized)
            return Fail(Errors.Init);

        info = new BassInfo { SampleRate = startedFrequency, SpeakerCount = DeviceSpeakers[startedDevice] };
        return Succeed();
    }

    public static DeviceInfo GetDeviceInfo(int device)
    {
        GetDeviceInfo(device, out var info);
        return info;
    }

    public static bool GetDeviceInfo(int device, out DeviceInfo info)
    {
        info = default;

        if (device < 0 || device >= DeviceCount)
            return Fail(Errors.Device);

        info = new DeviceInfo { Name = DeviceNames[device], Driver = null, IsEnabled = true, IsInitialized = initialized };
        return Succeed();
    }

    /// <summary>The FLAC plug-in, bassflac, is built in; no other plug-in is present</summary>
    public static int PluginLoad(string fileName)
    {
        if (Path.GetFileNameWithoutExtension(fileName) != "bassflac")
        {
            lastError = Errors.FileOpen;
            return 0;
        }

        lastError = Errors.OK;
        return flacPlugin = FlacPluginHandle;
    }

    public static bool PluginFree(int handle)
    {
        if (handle != flacPlugin || handle == 0)
            return Fail(Errors.Handle);

        flacPlugin = 0;
        return Succeed();
    }

    private const int FlacPluginHandle = 0x7000;
    private static int flacPlugin;

    public static bool RecordGetDeviceInfo(int device, out DeviceInfo info)
    {
        info = default;
        return Fail(Errors.Device);
    }

    public static bool RecordInit(int device = -1) => Fail(Errors.Device);

    public static bool RecordFree() => Fail(Errors.Init);

    public static bool RecordGetInfo(ref RecordInfo info) => Fail(Errors.Init);

    public static int RecordStart(int frequency, int channels, BassFlags flags, int period, RecordProcedure? procedure, IntPtr user = default)
    {
        lastError = Errors.Init;
        return 0;
    }

    /// <summary>
    /// Opens a file as a stream: WAV, AIFF, MP3 (and MP1, MP2), Ogg Vorbis, and FLAC once the
    /// bassflac plug-in is loaded. Other files are refused with FileFormat.
    /// </summary>
    public static int CreateStream(string file, long offset = 0, long length = 0, BassFlags flags = BassFlags.Default)
    {
        if (!initialized)
        {
            lastError = Errors.Init;
            return 0;
        }

        var decoder = Decoder.Open(file, flacPlugin != 0, out var error);
        if (decoder == null)
        {
            lastError = error;
            return 0;
        }

        return Add(new Channel { Decoder = decoder, Frequency = decoder.Frequency, Channels = decoder.Channels, Flags = flags, Frames = decoder.Frames });
    }

    public static bool StreamFree(int handle)
    {
        Channel channel;
        lock (Gate)
        {
            if (!Channels.Remove(handle, out channel))
                return Fail(Errors.Handle);

            if (channel.Mixer != null)
                channel.Mixer.Source = null;
            if (channel.Source != null)
                channel.Source.Mixer = null;
            channel.Decoder?.Dispose();
        }

        // Encoders set on the stream end with it.
        foreach (var encoder in channel.Encoders)
            encoder.Finish();
        return Succeed();
    }

    public static ChannelInfo ChannelGetInfo(int handle)
    {
        ChannelGetInfo(handle, out var info);
        return info;
    }

    public static bool ChannelGetInfo(int handle, out ChannelInfo info)
    {
        info = default;
        lock (Gate)
        {
            if (Find(handle) is not { } channel)
                return false;

            info = new ChannelInfo
            {
                Frequency = channel.Frequency,
                Channels = channel.Channels,
                Flags = channel.Flags,
                ChannelType = channel.Decoder?.Type ?? default,
                OriginalResolution = channel.Decoder?.Bits ?? 0,
                Resolution = channel.IsFloat ? Resolution.Float : Resolution.Short
            };
        }
        return Succeed();
    }

    public static PlaybackState ChannelIsActive(int handle)
    {
        lock (Gate)
        {
            if (Find(handle) is not { } channel)
                return PlaybackState.Stopped;

            lastError = Errors.OK;
            // A decoding channel is active while it has data left; a played one until its end.
            if (channel.IsDecode)
                return Position(channel) < channel.Frames ? PlaybackState.Playing : PlaybackState.Stopped;
            return channel.State == PlaybackState.Playing && Position(channel) >= channel.Frames ? PlaybackState.Stopped : channel.State;
        }
    }

    /// <summary>Plays the channel on the device: its position runs with the clock</summary>
    public static bool ChannelPlay(int handle, bool restart = false)
    {
        lock (Gate)
        {
            if (Find(handle) is not { } channel)
                return false;
            if (channel.IsDecode)
                return Fail(Errors.Decode);

            var position = Position(channel);
            // A channel that has ended plays again from the start.
            if (restart || position >= channel.Frames)
                position = 0;
            channel.Run(PlaybackState.Playing, position);
            ticker ??= new Timer(_ => Tick(), null, TickMs, TickMs);
        }
        return Succeed();
    }

    public static bool ChannelPause(int handle)
    {
        lock (Gate)
        {
            if (Find(handle) is not { } channel)
                return false;
            if (ChannelIsActive(handle) != PlaybackState.Playing || channel.IsDecode)
                return Fail(Errors.NotPlaying);

            channel.Run(PlaybackState.Paused, Position(channel));
        }
        return Succeed();
    }

    public static bool ChannelStop(int handle)
    {
        lock (Gate)
        {
            if (Find(handle) is not { } channel)
                return false;

            channel.Run(PlaybackState.Stopped, Position(channel));
        }
        return Succeed();
    }

    /// <summary>Nothing is buffered ahead on the silent device</summary>
    public static bool ChannelUpdate(int handle, int length)
    {
        lock (Gate)
            return Channels.ContainsKey(handle) ? Succeed() : Fail(Errors.Handle);
    }

    public static long ChannelGetPosition(int handle, PositionFlags mode = PositionFlags.Bytes)
    {
        lock (Gate)
        {
            if (Find(handle) is not { } channel)
                return -1;

            lastError = Errors.OK;
            return Position(channel) * channel.BytesPerFrame;
        }
    }

    /// <summary>Moves the channel, or the mixer that plays it, to the byte position</summary>
    public static bool ChannelSetPosition(int handle, long position, PositionFlags mode = PositionFlags.Bytes)
    {
        lock (Gate)
        {
            if (Find(handle) is not { } channel)
                return false;

            var frame = position / channel.BytesPerFrame;
            if (frame < 0 || frame > channel.Frames)
                return Fail(Errors.Position);

            var clock = channel.Mixer ?? channel;
            clock.Run(clock.State, frame);
        }
        return Succeed();
    }

    /// <summary>The length of the decoded file; a mixer has none</summary>
    public static long ChannelGetLength(int handle, PositionFlags mode = PositionFlags.Bytes)
    {
        lock (Gate)
        {
            if (!Channels.TryGetValue(handle, out var channel) || channel.Decoder == null)
            {
                lastError = channel == null ? Errors.Handle : Errors.NotAvailable;
                return -1;
            }

            lastError = Errors.OK;
            return channel.Frames * channel.BytesPerFrame;
        }
    }

    public static double ChannelBytes2Seconds(int handle, long position)
    {
        lock (Gate)
        {
            if (Find(handle) is not { } channel)
                return -1;

            lastError = Errors.OK;
            return (double)position / channel.BytesPerFrame / channel.Frequency;
        }
    }

    public static long ChannelSeconds2Bytes(int handle, double position)
    {
        lock (Gate)
        {
            if (Find(handle) is not { } channel)
                return -1;

            lastError = Errors.OK;
            return (long)(position * channel.Frequency) * channel.BytesPerFrame;
        }
    }

    /// <summary>Sets an attribute; a slide of the same attribute ends there</summary>
    public static bool ChannelSetAttribute(int handle, ChannelAttribute attribute, double value)
    {
        lock (Gate)
        {
            if (Find(handle) is not { } channel)
                return false;

            channel.Slides.Remove(attribute);
        }
        return Succeed();
    }

    /// <summary>
    /// Slides an attribute to the value over the time in milliseconds; the Slide syncs fire at its
    /// end. A volume slide to -1 stops the channel at its end.
    /// </summary>
    public static bool ChannelSlideAttribute(int handle, ChannelAttribute attribute, float value, int time, bool logarithmic = false)
    {
        lock (Gate)
        {
            if (Find(handle) is not { } channel)
                return false;

            channel.Slides[attribute] = (value, Stopwatch.GetTimestamp() + (long)time * Stopwatch.Frequency / 1000);
            ticker ??= new Timer(_ => Tick(), null, TickMs, TickMs);
        }
        return Succeed();
    }

    /// <summary>
    /// Sets a sync: Position (at the byte position given), End, Slide; DeviceFail is kept and never
    /// fires, as the silent device does not fail.
    /// </summary>
    public static int ChannelSetSync(int handle, SyncFlags type, long parameter, SyncProcedure procedure, IntPtr user = default)
    {
        lock (Gate)
        {
            if (Find(handle) is not { } channel)
                return 0;

            var sync = new Sync(++lastSync, type & ~SyncFlags.Mixtime, parameter / channel.BytesPerFrame, procedure, user);
            channel.Syncs.Add(sync);
            lastError = Errors.OK;
            return sync.Handle;
        }
    }

    /// <summary>Removes a sync set on the channel; it no longer fires</summary>
    public static bool ChannelRemoveSync(int handle, int sync)
    {
        lock (Gate)
        {
            if (Find(handle) is not { } channel)
                return false;

            return channel.Syncs.RemoveAll(s => s.Handle == sync) > 0 ? Succeed() : Fail(Errors.Handle);
        }
    }

    public static int ChannelGetData(int handle, float[] buffer, int length) =>
        ChannelGetData(handle, MemoryMarshal.AsBytes(buffer.AsSpan()), length);

    public static int ChannelGetData(int handle, byte[] buffer, int length) =>
        ChannelGetData(handle, buffer.AsSpan(), length);

    /// <summary>
    /// Reads sample data (or, with an FFT flag, the FFT magnitudes) of a channel: a decoding
    /// channel reads on from its position and hands the data to its encoders; a played one gives
    /// the data at its position. The length is in bytes; the data is float with DataFlags.Float or
    /// a float channel, 16-bit otherwise.
    /// </summary>
    private static int ChannelGetData(int handle, Span<byte> buffer, int length)
    {
        float[] samples;
        Channel channel;
        var fft = (length & unchecked((int)0x80000000)) != 0;
        lock (Gate)
        {
            if (!Channels.TryGetValue(handle, out channel))
            {
                lastError = Errors.Handle;
                return -1;
            }

            var asFloat = channel.IsFloat || (length & (int)DataFlags.Float) != 0;
            var sampleSize = asFloat ? 4 : 2;
            var frames = fft ? 256 << (length & 7) : Math.Min(length & 0x0FFFFFFF, buffer.Length) / sampleSize / channel.Channels;
            var position = Position(channel);
            samples = channel.Read(position, frames);
            var read = samples.Length / channel.Channels;
            if (channel.IsDecode)
            {
                if (read == 0)
                {
                    lastError = Errors.Ended;
                    return -1;
                }
                channel.Frame = position + read;
            }

            lastError = Errors.OK;
            if (fft)
            {
                Fft(samples, channel.Channels, frames, MemoryMarshal.Cast<byte, float>(buffer));
                length = read * channel.BytesPerFrame;
            }
            else
            {
                length = read * channel.Channels * sampleSize;
                for (var i = 0; i < samples.Length; i++)
                {
                    if (asFloat)
                        BinaryPrimitives.WriteSingleLittleEndian(buffer[(i * 4)..], samples[i]);
                    else
                        BinaryPrimitives.WriteInt16LittleEndian(buffer[(i * 2)..], ToShort(samples[i]));
                }
            }
        }

        if (channel.IsDecode)
        {
            foreach (var encoder in channel.Encoders)
                encoder.Write(samples);
        }
        return length;
    }

    internal static short ToShort(float sample) => (short)Math.Clamp(Math.Round(sample * 32768), short.MinValue, short.MaxValue);

    /// <summary>Magnitudes of the Hann-windowed FFT of the frames, the channels mixed to one</summary>
    private static void Fft(float[] samples, int channels, int size, Span<float> magnitudes)
    {
        var re = new double[size];
        var im = new double[size];
        for (var i = 0; i < samples.Length / channels; i++)
        {
            for (var c = 0; c < channels; c++)
                re[i] += samples[i * channels + c] / channels;
            re[i] *= 0.5 - 0.5 * Math.Cos(2 * Math.PI * i / size);
        }

        // In place, radix 2: bit-reversed order, then butterflies.
        for (int i = 1, j = 0; i < size; i++)
        {
            var bit = size >> 1;
            for (; (j & bit) != 0; bit >>= 1)
                j ^= bit;
            j |= bit;
            if (i < j)
            {
                (re[i], re[j]) = (re[j], re[i]);
                (im[i], im[j]) = (im[j], im[i]);
            }
        }
        for (var span = 2; span <= size; span <<= 1)
        {
            var angle = -2 * Math.PI / span;
            for (var start = 0; start < size; start += span)
            {
                for (var k = 0; k < span / 2; k++)
                {
                    var (wr, wi) = (Math.Cos(angle * k), Math.Sin(angle * k));
                    int a = start + k, b = a + span / 2;
                    var (tr, ti) = (re[b] * wr - im[b] * wi, re[b] * wi + im[b] * wr);
                    (re[b], im[b]) = (re[a] - tr, im[a] - ti);
                    (re[a], im[a]) = (re[a] + tr, im[a] + ti);
                }
            }
        }

        for (var k = 0; k < size / 2 && k < magnitudes.Length; k++)
            magnitudes[k] = (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) * 2 / size);
    }

    private const int TickMs = 10;
    private static readonly object TickGate = new();
    private static Timer? ticker;
    private static int lastHandle;
    private static int lastSync;

    internal static readonly object Gate = new();
    internal static readonly Dictionary<int, Channel> Channels = new();

    internal static int Add(Channel channel)
    {
        lock (Gate)
        {
            channel.Handle = ++lastHandle;
            Channels[channel.Handle] = channel;
        }
        lastError = Errors.OK;
        return channel.Handle;
    }

    /// <summary>The position of a channel in frames: a mixer's source is where its mixer is</summary>
    internal static long Position(Channel channel)
    {
        var clock = channel.Mixer ?? channel;
        if (clock.State != PlaybackState.Playing)
            return clock.Frame;

        var rate = (clock.Source ?? clock).Frequency;
        var elapsed = (Stopwatch.GetTimestamp() - clock.Started) * rate / Stopwatch.Frequency;
        return Math.Min(clock.Frames, clock.Frame + elapsed);
    }

    /// <summary>
    /// Runs every 10 ms while channels play: ends the slides that are due, fires the Position
    /// syncs that playback passed, then ends the channels that reached their end and fires their
    /// End syncs. The syncs run outside the lock, as they call back in.
    /// </summary>
    private static void Tick()
    {
        if (!Monitor.TryEnter(TickGate))
            return;
        try
        {
            var due = new List<(Sync Sync, int Handle)>();
            lock (Gate)
            {
                var now = Stopwatch.GetTimestamp();
                foreach (var channel in Channels.Values)
                {
                    foreach (var (attribute, (value, end)) in channel.Slides.Where(s => s.Value.End <= now).ToList())
                    {
                        channel.Slides.Remove(attribute);
                        if (attribute == ChannelAttribute.Volume && value < 0)
                            channel.Run(PlaybackState.Stopped, Position(channel));
                        due.AddRange(channel.Syncs.Where(s => s.Type == SyncFlags.Slide).Select(s => (s, channel.Handle)));
                    }

                    if (channel.State != PlaybackState.Playing)
                        continue;

                    var position = Position(channel);
                    var passed = channel.Syncs.Concat(channel.Source?.Syncs ?? [])
                        .Where(s => s.Type == SyncFlags.Position && s.Frame >= channel.Checked && s.Frame <= position)
                        .Select(s => (s, channel.Handle)).ToList();
                    channel.Checked = position + 1;
                    due.AddRange(passed);

                    // A Position sync may move the channel on, so it ends only on the next tick.
                    if (passed.Count == 0 && position >= channel.Frames)
                    {
                        channel.Run(PlaybackState.Stopped, channel.Frames);
                        due.AddRange(channel.Syncs.Concat(channel.Source?.Syncs ?? [])
                            .Where(s => s.Type == SyncFlags.End).Select(s => (s, channel.Handle)));
                    }
                }
            }

            foreach (var (sync, handle) in due)
                sync.Procedure(sync.Handle, handle, 0, sync.User);
        }
        finally
        {
            Monitor.Exit(TickGate);
        }
    }
}

/// <summary>An encoder set on a channel: it is handed the data read from the channel</summary>
internal abstract class Encoder
{
    private static int lastHandle;

    public abstract void Write(float[] samples);

    public abstract void Finish();

    /// <summary>Sets the encoder made for the channel on it; gives its handle, or 0</summary>
    public static int Start(int handle, Func<Channel, Encoder> create)
    {
        lock (Bass.Gate)
        {
            if (!Bass.Channels.TryGetValue(handle, out var channel))
                return Refuse(Errors.Handle);
            try
            {
                channel.Encoders.Add(create(channel));
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException)
            {
                return Refuse(Errors.Create);
            }
            Bass.Report(Errors.OK);
            return ++lastHandle;
        }
    }

    public static int Refuse(Errors error)
    {
        Bass.Report(error);
        return 0;
    }
}

internal sealed record Sync(int Handle, SyncFlags Type, long Frame, SyncProcedure Procedure, IntPtr User);

/// <summary>
/// A stream (a decoded file) or a mixer, with the state of its playback on the device:
/// the frame it was at when it last started, paused, stopped or moved, and the clock time of that.
/// </summary>
internal sealed class Channel
{
    public int Handle;
    public Decoder? Decoder;
    public int Frequency;
    public int Channels;
    public BassFlags Flags;
    public long Frames;
    public Channel? Source;
    public Channel? Mixer;
    public float[,]? Matrix;
    public PlaybackState State;
    public long Frame;
    public long Started;
    public long Checked;
    public readonly List<Sync> Syncs = new();
    public readonly Dictionary<ChannelAttribute, (float Value, long End)> Slides = new();
    public readonly List<Encoder> Encoders = new();

    public bool IsDecode => (Flags & BassFlags.Decode) != 0;

    public bool IsFloat => (Flags & BassFlags.Float) != 0;

    public int BytesPerFrame => Channels * (IsFloat ? 4 : 2);

    public void Run(PlaybackState state, long frame)
    {
        State = state;
        Frame = Checked = frame;
        Started = Stopwatch.GetTimestamp();
    }

    /// <summary>
    /// Up to the number of frames from the frame given, interleaved: of the file, or for a mixer,
    /// of its source through the matrix (or mixed down to one channel, or channel to channel).
    /// </summary>
    public float[] Read(long frame, int frames)
    {
        if (Decoder != null)
            return Decoder.Read(frame, frames);
        if (Source == null)
            return [];

        var input = Source.Decoder!.Read(frame, frames);
        var count = input.Length / Source.Channels;
        var output = new float[count * Channels];
        for (var i = 0; i < count; i++)
        {
            for (var o = 0; o < Channels; o++)
            {
                for (var c = 0; c < Source.Channels; c++)
                {
                    var gain = Source.Matrix != null ? Source.Matrix[o, c]
                        : (Source.Flags & BassFlags.MixerChanDownMix) != 0 && Channels == 1 ? 1f / Source.Channels
                        : o == c ? 1 : 0;
                    output[i * Channels + o] += input[i * Source.Channels + c] * gain;
                }
            }
        }
        return output;
    }
}

public delegate void SyncProcedure(int handle, int channel, int data, IntPtr user);

public delegate bool RecordProcedure(int handle, IntPtr buffer, int length, IntPtr user);

public struct DeviceInfo
{
    public string Name { get; set; }

    public string? Driver { get; set; }

    public bool IsEnabled { get; set; }

    public bool IsDefault { get; set; }

    public bool IsInitialized { get; set; }

    public bool IsLoopback { get; set; }
}

public struct BassInfo
{
    public int Latency { get; set; }

    public int SampleRate { get; set; }

    public int SpeakerCount { get; set; }
}

public struct RecordInfo
{
    public int Frequency { get; set; }

    public int Channels { get; set; }
}

public struct ChannelInfo
{
    public int Frequency { get; set; }

    public int Channels { get; set; }

    public BassFlags Flags { get; set; }

    public ChannelType ChannelType { get; set; }

    /// <summary>Bits of the source, 0 when unknown</summary>
    public int OriginalResolution { get; set; }

    public Resolution Resolution { get; set; }
}

public enum Errors
{
    OK = 0,
    Memory = 1,
    FileOpen = 2,
    Driver = 3,
    Handle = 5,
    Format = 6,
    Position = 7,
    Init = 8,
    Start = 9,
    Already = 14,
    NotAvailable = 37,
    Device = 23,
    NotPlaying = 24,
    Create = 33,
    Decode = 38,
    FileFormat = 41,
    Ended = 45,
    Unknown = -1
}

public enum Configuration
{
    PlaybackBufferLength = 0,
    GlobalStreamVolume = 5,
    NetPreBuffer = 15,
    DevNonStop = 50
}

[Flags]
public enum DeviceInitFlags
{
    Default = 0,
    NoSpeaker = 0x1000
}

[Flags]
public enum BassFlags
{
    Default = 0,
    Float = 0x100,
    MixerEnd = 0x10000,
    MixerChanMatrix = 0x10000,
    Prescan = 0x20000,
    Decode = 0x200000,
    MixerChanDownMix = 0x400000,
    SpeakerFront = 0x1000000,
    SpeakerRear = 0x2000000,
    SpeakerCenterLFE = 0x3000000,
    SpeakerRearCenter = 0x4000000,
    SpeakerLeft = 0x10000000,
    SpeakerRight = 0x20000000,
    SpeakerFrontLeft = SpeakerFront | SpeakerLeft,
    SpeakerFrontRight = SpeakerFront | SpeakerRight,
    SpeakerRearLeft = SpeakerRear | SpeakerLeft,
    SpeakerRearRight = SpeakerRear | SpeakerRight,
    SpeakerCenter = SpeakerCenterLFE | SpeakerLeft,
    SpeakerLFE = SpeakerCenterLFE | SpeakerRight,
    SpeakerRearCenterLeft = SpeakerRearCenter | SpeakerLeft,
    SpeakerRearCenterRight = SpeakerRearCenter | SpeakerRight,
    AsyncFile = 0x40000000
}

public enum PlaybackState
{
    Stopped = 0,
    Playing = 1,
    Stalled = 2,
    Paused = 3
}

[Flags]
public enum PositionFlags
{
    Bytes = 0
}

[Flags]
public enum SyncFlags
{
    Position = 0,
    End = 2,
    Slide = 5,
    DeviceFail = 14,
    Mixtime = 0x40000000
}

public enum ChannelAttribute
{
    Volume = 2,
    Pan = 3
}

[Flags]
public enum DataFlags
{
    FFT2048 = unchecked((int)0x80000003),
    Float = 0x40000000
}

public enum Resolution
{
    Short = 0,
    Byte = 1,
    Float = 2
}

public enum ChannelType
{
    MP1 = 0x10003,
    MP2 = 0x10004,
    MP3 = 0x10005,
    OGG = 0x10002,
    AIFF = 0x10006,
    MF = 0x10300,
    MP4 = 0x10b01,
    FLAC = 0x10900,
    Wave = 0x40000,
    WavePCM = 0x50001,
    WaveFloat = 0x50003
}

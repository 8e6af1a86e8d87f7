// Stand-in for ManagedBass, the .NET binding of the BASS audio engine (a native device host, not
// rebuilt here). It behaves as BASS does on a machine with no sound hardware: only device 0, the
// "No sound" device, exists and initializes; there are no recording devices, and no stream can be
// created (files are not decoded), so every channel call reports an invalid handle. Settings made
// with Configure are kept and read back by GetConfig.
using System.Collections.Concurrent;

namespace ManagedBass;

public static class Bass
{
    private static readonly ConcurrentDictionary<Configuration, int> configuration = new();
    private static bool initialized;

    /// <summary>The error of the last call on this thread</summary>
    [ThreadStatic]
    private static Errors lastError;

    public static Errors LastError => lastError;

    /// <summary>Device 0, "No sound", is the only one</summary>
    public static int DeviceCount => 1;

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

    public static bool Init(int device = -1, int frequency = 44100, DeviceInitFlags flags = DeviceInitFlags.Default, IntPtr win = default, IntPtr clsid = default)
    {
        if (device != 0)
            return Fail(Errors.Device);

        if (initialized && (flags & (DeviceInitFlags)128) == 0)
            return Fail(Errors.Already);

        initialized = true;
        return Succeed();
    }

    public static bool Free()
    {
        if (!initialized)
            return Fail(Errors.Init);

        initialized = false;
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

    public static bool GetInfo(out BassInfo info)
    {
        info = default;
        return initialized ? Succeed() : Fail(Errors.Init);
    }

    public static DeviceInfo GetDeviceInfo(int device)
    {
        GetDeviceInfo(device, out var info);
        return info;
    }

    public static bool GetDeviceInfo(int device, out DeviceInfo info)
    {
        info = default;

        if (device != 0)
            return Fail(Errors.Device);

        info = new DeviceInfo { Name = "No sound", Driver = null, IsEnabled = true, IsInitialized = initialized };
        return Succeed();
    }

    public static int PluginLoad(string fileName)
    {
        lastError = Errors.FileOpen;
        return 0;
    }

    public static bool PluginFree(int handle) => Fail(Errors.Handle);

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

    /// <summary>No decoder is present: no file opens as a stream</summary>
    public static int CreateStream(string file, long offset = 0, long length = 0, BassFlags flags = BassFlags.Default)
    {
        lastError = initialized ? Errors.FileFormat : Errors.Init;
        return 0;
    }

    public static bool StreamFree(int handle) => Fail(Errors.Handle);

    public static ChannelInfo ChannelGetInfo(int handle)
    {
        ChannelGetInfo(handle, out var info);
        return info;
    }

    public static bool ChannelGetInfo(int handle, out ChannelInfo info)
    {
        info = default;
        return Fail(Errors.Handle);
    }

    public static PlaybackState ChannelIsActive(int handle)
    {
        lastError = Errors.Handle;
        return PlaybackState.Stopped;
    }

    public static bool ChannelPlay(int handle, bool restart = false) => Fail(Errors.Handle);

    public static bool ChannelPause(int handle) => Fail(Errors.Handle);

    public static bool ChannelStop(int handle) => Fail(Errors.Handle);

    public static bool ChannelUpdate(int handle, int length) => Fail(Errors.Handle);

    public static long ChannelGetPosition(int handle, PositionFlags mode = PositionFlags.Bytes)
    {
        lastError = Errors.Handle;
        return -1;
    }

    public static bool ChannelSetPosition(int handle, long position, PositionFlags mode = PositionFlags.Bytes) => Fail(Errors.Handle);

    public static long ChannelGetLength(int handle, PositionFlags mode = PositionFlags.Bytes)
    {
        lastError = Errors.Handle;
        return -1;
    }

    public static double ChannelBytes2Seconds(int handle, long position)
    {
        lastError = Errors.Handle;
        return -1;
    }

    public static long ChannelSeconds2Bytes(int handle, double position)
    {
        lastError = Errors.Handle;
        return -1;
    }

    public static bool ChannelSetAttribute(int handle, ChannelAttribute attribute, double value) => Fail(Errors.Handle);

    public static bool ChannelSlideAttribute(int handle, ChannelAttribute attribute, float value, int time, bool logarithmic = false) => Fail(Errors.Handle);

    public static int ChannelSetSync(int handle, SyncFlags type, long parameter, SyncProcedure procedure, IntPtr user = default)
    {
        lastError = Errors.Handle;
        return 0;
    }

    public static int ChannelGetData(int handle, float[] buffer, int length)
    {
        lastError = Errors.Handle;
        return -1;
    }

    public static int ChannelGetData(int handle, byte[] buffer, int length)
    {
        lastError = Errors.Handle;
        return -1;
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
    FileFormat = 41,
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

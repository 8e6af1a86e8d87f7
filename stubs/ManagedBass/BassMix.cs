// Stand-in for ManagedBass.Mix, the mixer add-on of the BASS audio engine (not rebuilt here): a
// mixer plays one decoding stream, its source, on the device, as Bass plays a stream.
// The source's position is where the mixer's playback is; with MixerEnd the mixer ends when the
// source does. Its data is the source's mixed through the matrix, or down to one channel with
// MixerChanDownMix.
namespace ManagedBass.Mix;

public static class BassMix
{
    public static int CreateMixerStream(int frequency, int channels, BassFlags flags) =>
        Bass.Add(new Channel { Frequency = frequency, Channels = channels, Flags = flags, Frames = long.MaxValue });

    public static bool MixerAddChannel(int handle, int channel, BassFlags flags)
    {
        lock (Bass.Gate)
        {
            if (!Bass.Channels.TryGetValue(handle, out var mixer) || mixer.Decoder != null || !Bass.Channels.TryGetValue(channel, out var source))
                return Bass.Report(Errors.Handle);
            if (!source.IsDecode)
                return Bass.Report(Errors.Decode);
            if (source.Mixer != null || mixer.Source != null)
                return Bass.Report(Errors.Already);

            source.Flags |= flags;
            source.Mixer = mixer;
            mixer.Source = source;
            if ((mixer.Flags & BassFlags.MixerEnd) != 0)
                mixer.Frames = source.Frames;
            mixer.Run(mixer.State, source.Frame);
        }
        return Bass.Report(Errors.OK);
    }

    /// <summary>The matrix of a source in a mixer: a row per mixer channel, a column per source channel</summary>
    public static bool ChannelSetMatrix(int handle, float[,] matrix)
    {
        lock (Bass.Gate)
        {
            if (!Bass.Channels.TryGetValue(handle, out var source) || source.Mixer == null)
                return Bass.Report(Errors.Handle);

            source.Matrix = (float[,])matrix.Clone();
        }
        return Bass.Report(Errors.OK);
    }

    public static long ChannelGetPosition(int handle, PositionFlags mode = PositionFlags.Bytes) => Bass.ChannelGetPosition(handle, mode);

    public static bool ChannelSetPosition(int handle, long position, PositionFlags mode = PositionFlags.Bytes) => Bass.ChannelSetPosition(handle, position, mode);

    public static int ChannelSetSync(int handle, SyncFlags type, long parameter, SyncProcedure procedure, IntPtr user = default) =>
        Bass.ChannelSetSync(handle, type, parameter, procedure, user);

    public static bool ChannelRemoveSync(int handle, int sync) => Bass.ChannelRemoveSync(handle, sync);
}

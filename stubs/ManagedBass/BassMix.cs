// Stand-in for ManagedBass.Mix, the mixer add-on of the BASS audio engine (not rebuilt here): with no
// stream to mix, no mixer is created and every channel call reports an invalid handle.
namespace ManagedBass.Mix;

public static class BassMix
{
    public static int CreateMixerStream(int frequency, int channels, BassFlags flags) => 0;

    public static bool MixerAddChannel(int handle, int channel, BassFlags flags) => false;

    public static bool ChannelSetMatrix(int handle, float[,] matrix) => false;

    public static long ChannelGetPosition(int handle, PositionFlags mode = PositionFlags.Bytes) => -1;

    public static bool ChannelSetPosition(int handle, long position, PositionFlags mode = PositionFlags.Bytes) => false;

    public static int ChannelSetSync(int handle, SyncFlags type, long parameter, SyncProcedure procedure, IntPtr user = default) => 0;
}

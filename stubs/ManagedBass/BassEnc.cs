// Stand-in for ManagedBass.Enc, the encoder add-on of the BASS audio engine (not rebuilt here): with
// no stream to encode from, no encoder starts.
namespace ManagedBass.Enc;

public static class BassEnc
{
    public static int EncodeStart(int handle, string commandLine, EncodeFlags flags, EncodeProcedure? procedure, IntPtr user = default) => 0;
}

public static class BassEnc_Flac
{
    public static int Start(int handle, string? options, EncodeFlags flags, string fileName) => 0;
}

public delegate void EncodeProcedure(int handle, int channel, IntPtr buffer, int length, IntPtr user);

[Flags]
public enum EncodeFlags
{
    Default = 0,
    PCM = 0x40,
    AutoFree = 0x40000
}

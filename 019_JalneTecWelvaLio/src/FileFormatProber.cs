using System;
using System.IO;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.FileIO;

namespace JalneTec.WelvaLio;

/// <summary>
/// Opens capture/data files by probing readable formats.
/// </summary>
public static class FileFormatProber
{
    /// <summary>
    /// Tries sACN captures first, then Art-Net captures, then the recording
    /// format unless the file exists and is compressed.
    /// </summary>
    public static IFileReader? ProbeAndOpenFile(string filename)
    {
        // Compression is checked only for existing files; compressed files skip the recording
        // reader.
        bool gzip =
            File.Exists(filename) && FileIO.CaptureCompression.IsCompressedFile (filename);

        IFileReader? r = null;
        // Order matters: the first reader that opens and reads a frame wins.
        if ((r = TryOpen (() => new PCapAcnFileReader (filename)))         != null) return r;
        if ((r = TryOpen (() => new PCapArtNetFileReader (filename)))    != null) return r;
        if (!gzip && (r = TryOpen (() => new PdRecFileReader (filename))) != null) return r;
        return null;
    }

    private static IFileReader? TryOpen(Func<IFileReader> open)
    {
        IFileReader? fr = null;
        try
        {
            fr = open();
            // A trial read of one frame proves the format, then the rewind returns the reader to
            // the start for the caller.
            fr.ReadFrame(10);
            fr.Rewind();
            return fr;
        }
        catch
        {
            (fr as IDisposable)?.Dispose();
            return null;
        }
    }
}

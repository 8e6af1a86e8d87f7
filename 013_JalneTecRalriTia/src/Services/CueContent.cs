using System.Security.Cryptography;
using JalneTec.WelvaLio.FileIO;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Content checks for a .mcue file.
/// </summary>
public static class CueContent
{
    /// <summary>
    /// Hash of a .mcue file's cue content, computed without writing a file to disk.
    /// </summary>
    public static string CalculateContentHash(string filename)
    {
        // Lower-case hex, so the string is the same wherever it is written.
        return Convert.ToHexStringLower(CaptureCompression.CalculateContentHash(filename));
    }

    /// <summary>
    /// How long the cue's content is when it is not compressed.
    /// </summary>
    public static long GetPlainLength(string filename)
    {
        // Measured from the file's content, so it can differ from GetStoredLength when the content
        // is compressed.
        return CaptureCompression.GetPlainContentLength(filename);
    }

    /// <summary>
    /// How long a .mcue file is on disk.
    /// </summary>
    public static long GetStoredLength(string filename)
    {
        // This is the size in bytes on disk; a missing file throws FileNotFoundException on
        // Length.
        return new FileInfo(filename).Length;
    }
}

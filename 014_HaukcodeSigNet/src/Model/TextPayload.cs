/*
 * Builds and reads text TLV values. A label gets a leading encoding byte and at most 64 text
 * bytes: ASCII when the whole string is ASCII, otherwise UTF-8 cut only at a rune boundary. A
 * firmware version is written as a 4-byte big-endian id followed by text, with no encoding byte.
 * ReadLabel decodes the label form.
 */
using System.Buffers.Binary;
using System.Text;

namespace Haukcode.SigNet.Model;

/// <summary>
/// Encoding helpers for TIDs carrying human-readable text. Text TLVs are written with an
/// explicit leading encoding byte.
/// </summary>
public static class TextPayload
{
    public const byte EncodingAscii = 0x00;
    public const byte EncodingUtf8 = 0x01;
    public const int MaxTextLength = 64;

    public static void WriteLabel(ref TlvWriter writer, ushort tid, string text)
    {
        byte[] bytes = GetLabelBytes(text);
        writer.Write(tid, bytes);
    }

    public static byte[] GetLabelBytes(string text)
    {
        // The whole string is tested, so a non-ASCII character past the 64th still switches the
        // label to UTF-8.
        if (!System.Text.Ascii.IsValid(text.AsSpan()))
            return GetUtf8LabelBytes(text);

        // For ASCII, characters equal bytes, so the text is cut at 64 characters.
        int length = Math.Min(text.Length, MaxTextLength);
        byte[] value = new byte[1 + length];
        value[0] = EncodingAscii;
        WriteAscii(text.AsSpan(0, length), value.AsSpan(1));
        return value;
    }

    private static byte[] GetUtf8LabelBytes(string text)
    {
        // 64 UTF-8 bytes plus the encoding byte.
        byte[] value = new byte[65];
        value[0] = EncodingUtf8;
        int length = 0;
        foreach (Rune rune in text.EnumerateRunes())
        {
            int runeLength = rune.Utf8SequenceLength;
            // The loop stops at the first rune that would overflow. Example: with 63 bytes used, a
            // 2-byte rune is dropped and the label ends at 63 bytes.
            if (length + runeLength > MaxTextLength) break;
            length += rune.EncodeToUtf8(value.AsSpan(1 + length));
        }
        // Returns a trimmed copy holding the encoding byte plus the bytes used.
        return value[..(1 + length)];
    }

    public static void WriteFirmwareVersion(ref TlvWriter writer, uint versionId, string text)
    {
        // The firmware text is cut at 64 characters, and any non-ASCII character becomes '?'.
        int length = Math.Min(text.Length, MaxTextLength);
        Span<byte> destination = writer.Reserve(Tid.RtFirmwareVersion, 4 + length);
        BinaryPrimitives.WriteUInt32BigEndian(destination, versionId);
        WriteAscii(text.AsSpan(0, length), destination[4..]);
    }

    /// <summary>
    /// Reads a text value, defaulting to ASCII when the encoding byte is not UTF-8.
    /// </summary>
    public static string ReadLabel(ReadOnlySpan<byte> value)
    {
        // An empty value, or one holding only the encoding byte, gives an empty string.
        if (value.Length <= 1) return string.Empty;
        return value[0] switch
        {
            EncodingUtf8 => Encoding.UTF8.GetString(value[1..]),
            _ => Encoding.ASCII.GetString(value[1..]),
        };
    }

    private static void WriteAscii(ReadOnlySpan<char> text, Span<byte> destination)
    {
        for (int i = 0; i < text.Length; i++)
            destination[i] = text[i] < 0x80 ? (byte)text[i] : (byte)'?';
    }
}

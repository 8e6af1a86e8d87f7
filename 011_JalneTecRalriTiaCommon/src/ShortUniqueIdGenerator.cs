using System.Security.Cryptography;
using System.Text;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// Generates unique 8-character alphanumeric identifiers
/// from a timestamp, a machine hash and a random component.
/// </summary>
public class ShortUniqueIdGenerator
{
    private static readonly char[] Base36Chars = "0123456789abcdefghijklmnopqrstuvwxyz".ToCharArray();

    /// <summary>
    /// Generates a unique 8-character alphanumeric ID.
    /// Combines timestamp (seconds), machine hash, and random number.
    /// </summary>
    /// <returns>8-character lowercase alphanumeric string</returns>
    public static string GenerateUniqueId()
    {
        // Seconds are kept modulo 100000, so this part repeats roughly every 27.8 hours.
        var seconds = (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() % 100000);
        // Machine hash reduced to 0..999 and random part to 0..99; IDs from one machine in the
        // same second differ only by the random part, so duplicates are possible.
        var machineHash = (int)(StringToHash(Environment.MachineName) % 1000);
        var randNum = Random.Shared.Next(0, 100);
        
        // Packed decimally: seconds 12345, hash 678, random 9 gives 1234567809. The maximum,
        // 9999999999, fits within 36^8, so 8 base-36 digits never truncate.
        var timestampBlock = (seconds * 100000L) + (machineHash * 100) + randNum;
        return ToBase36(timestampBlock);
    }

    /// <summary>
    /// Converts a string to a hash value (first four bytes of its SHA-256).
    /// </summary>
    private static uint StringToHash(string input)
    {
        var hash = SHA256.HashData(Encoding.UTF8.GetBytes(input));
        // Uses the platform's byte order, so the hash can differ between little- and big-endian
        // machines.
        return BitConverter.ToUInt32(hash, 0);
    }

    /// <summary>
    /// Converts a number to base36 string.
    /// Pads to 8 characters.
    /// </summary>
    private static string ToBase36(long number)
    {
        var result = new char[8];
        for (int i = 7; i >= 0; i--)
        {
            // The number is non-negative here, so the index stays within 0..35; leading positions
            // are padded with '0'.
            result[i] = Base36Chars[number % 36];
            number /= 36;
        }
        return new string(result);
    }
}

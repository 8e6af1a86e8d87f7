using System.Buffers.Binary;
using System.Security.Cryptography;
using System.Text;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Challenge and response of the offline PIN reset. The unit shows a random challenge; the
    /// portal, which holds the unit's recovery secret, answers with a 9-digit code taken from an
    /// HMAC-SHA256 over the device serial and the challenge.
    /// </summary>
    public static class PinResetCode
    {
        public const int ResponseDigits = 9;

        /// <summary>A new 9-digit challenge.</summary>
        public static string CreateChallenge() => RandomNumberGenerator.GetInt32(0, 1_000_000_000).ToString("D9");

        public static string ComputeResponse(byte[] secret, string deviceSerial, string challenge)
        {
            byte[] hash = HMACSHA256.HashData(secret, Encoding.UTF8.GetBytes($"{deviceSerial}:{challenge}"));
            // Dynamic truncation: the low nibble of the last byte picks 4 bytes, read without the sign bit.
            int offset = hash[^1] & 0x0F;
            uint value = BinaryPrimitives.ReadUInt32BigEndian(hash.AsSpan(offset)) & 0x7FFF_FFFF;
            return (value % 1_000_000_000).ToString("D9");
        }

        /// <summary>Compares in constant time, so the check leaks nothing about the expected code.</summary>
        public static bool VerifyResponse(byte[] secret, string deviceSerial, string challenge, string response)
        {
            byte[] expected = Encoding.ASCII.GetBytes(ComputeResponse(secret, deviceSerial, challenge));
            byte[] actual = Encoding.ASCII.GetBytes(response);
            return CryptographicOperations.FixedTimeEquals(expected, actual);
        }
    }
}

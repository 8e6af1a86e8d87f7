/*
 * Hash stores the salt and the iteration count beside the hash, so Verify re-derives the hash with
 * the stored count and length. Changing Iterations therefore affects only new hashes.
 */
using System.Security.Cryptography;

namespace JalneTec.RalriTia.Authorization;

/// <summary>
/// Salted PBKDF2-SHA256 password hashes, stored as "PBKDF2${iterations}${salt}${hash}" (Base64).
/// </summary>
public static class PasswordHasher
{
    private const string Prefix = "PBKDF2";
    private const int Iterations = 100_000;
    private const int SaltBytes = 16;
    private const int HashBytes = 32;

    public static string Hash(string password)
    {
        var salt = RandomNumberGenerator.GetBytes(SaltBytes);
        var hash = Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, HashBytes);
        return $"{Prefix}${Iterations}${Convert.ToBase64String(salt)}${Convert.ToBase64String(hash)}";
    }

    /// <summary>False for a missing or malformed hash.</summary>
    public static bool Verify(string password, string? passwordHash)
    {
        var parts = passwordHash?.Split('$');
        // The count is read from the stored string, not from the constant, so older hashes keep
        // verifying.
        if (parts is not { Length: 4 } || parts[0] != Prefix || !int.TryParse(parts[1], out var iterations) || iterations <= 0)
        {
            return false;
        }

        try
        {
            // A part that is not valid Base64 throws FormatException, which is caught below and
            // reported as no match.
            var salt = Convert.FromBase64String(parts[2]);
            var expected = Convert.FromBase64String(parts[3]);
            var actual = Rfc2898DeriveBytes.Pbkdf2(password, salt, iterations, HashAlgorithmName.SHA256, expected.Length);
            // The comparison takes the same time wherever the bytes differ.
            return CryptographicOperations.FixedTimeEquals(actual, expected);
        }
        catch (FormatException)
        {
            return false;
        }
    }
}

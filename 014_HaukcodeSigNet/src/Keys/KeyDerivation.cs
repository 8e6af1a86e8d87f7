using System;
using System.Security.Cryptography;
using System.Text;

namespace Haukcode.SigNet.Keys;

/// <summary>
/// Deriving keys from `K0`, which is always transferred out of band on paper (QR code),
/// broadcast encrypted inside Manager-Key-Distribution-Packets, and never sent in the open.
/// All three leaf keys (Sender, Citizen, Manager-Global) and every Manager-Local key come
/// from K0 alone; nothing is negotiated over the wire.
/// </summary>
public static class KeyDerivation
{
    /// <summary>Constant value for `KeyLength`.</summary>
    public const int KeyLength = 32;
    /// <summary>Constant value for `Pbkdf2Iterations`.</summary>
    public const int Pbkdf2Iterations = 100_000;
    /// <summary>Constant value for `Pbkdf2Salt`.</summary>
    public const string Pbkdf2Salt = "Sig-Net-K0-Salt-v1";
    /// <summary>Constant value for `SenderInfo`.</summary>
    public const string SenderInfo = "Sig-Net-Sender-v1";
    /// <summary>Constant value for `CitizenInfo`.</summary>
    public const string CitizenInfo = "Sig-Net-Citizen-v1";
    /// <summary>Constant value for `ManagerGlobalInfo`.</summary>
    public const string ManagerGlobalInfo = "Sig-Net-Manager-v1";
    /// <summary>Constant value for `ManagerLocalInfoPrefix`.</summary>
    public const string ManagerLocalInfoPrefix = "Sig-Net-Manager-v1-";

    /// <summary>
    /// K0: the passphrase as ASCII, PBKDF2-HMAC-SHA256 over `Pbkdf2Salt`, 100,000
    /// iterations, 32 bytes out. The one deliberately heavy step in the library.
    /// </summary>
    public static byte[] DeriveRootKey(string passphrase)
    {
        // Null is refused here; the empty string is passed on as an empty password.
        ArgumentNullException.ThrowIfNull(passphrase);

        // Encoding.ASCII turns every non-ASCII character into '?', so passphrases that differ only
        // in such characters give the same K0.
        var password = Encoding.ASCII.GetBytes(passphrase);
        try
        {
            return Rfc2898DeriveBytes.Pbkdf2(
                password,
                Encoding.ASCII.GetBytes(Pbkdf2Salt),
                Pbkdf2Iterations,
                HashAlgorithmName.SHA256,
                KeyLength);
        }
        finally
        {
            // Wipes the encoded passphrase even when Pbkdf2 throws; the returned key belongs to
            // the caller.
            CryptographicOperations.ZeroMemory(password);
        }
    }

    /// <summary>HKDF-Expand with SHA-256: `rootKey` used directly as the pseudorandom key, <paramref name="info"/> ASCII.</summary>
    public static byte[] Expand(ReadOnlySpan<byte> rootKey, string info)
    {
        // HKDF.Expand alone would accept a pseudorandom key of any length of at least the hash
        // size, so a wrong-size K0 is refused here.
        CheckRootKey(rootKey);

        var derived = new byte[KeyLength];
        // Only the Expand step is used; there is no Extract step and no salt, so the same K0 and
        // info string always give the same key.
        HKDF.Expand(HashAlgorithmName.SHA256, rootKey, derived, Encoding.ASCII.GetBytes(info));
        return derived;
    }

    /// <summary>Resolves given input.</summary>
    public static byte[] DeriveSenderKey(ReadOnlySpan<byte> rootKey)
        => Expand(rootKey, SenderInfo);

    /// <summary>Resolves given input.</summary>
    public static byte[] DeriveCitizenKey(ReadOnlySpan<byte> rootKey)
        => Expand(rootKey, CitizenInfo);

    /// <summary>Resolves given input.</summary>
    public static byte[] DeriveManagerGlobalKey(ReadOnlySpan<byte> rootKey)
        => Expand(rootKey, ManagerGlobalInfo);

    /// <summary>Km_local for one individual device: `Sig-Net-Manager-v1-{TUID}`.</summary>
    public static byte[] DeriveManagerLocalKey(ReadOnlySpan<byte> rootKey, Tuid tuid)
        => Expand(rootKey, ManagerLocalInfoPrefix + tuid.ToHexString());

    /// <summary>Checks that root key.</summary>
    internal static void CheckRootKey(ReadOnlySpan<byte> rootKey)
    {
        // Every derived key depends on K0 having exactly 32 bytes.
        if (rootKey.Length != KeyLength)
            throw new ArgumentException($"K0 must be {KeyLength} bytes", nameof(rootKey));
    }
}

using System.Security.Cryptography;

namespace Haukcode.SigNet.Keys;

/// <summary>
/// The set of Sig-Net keys a device holds, labelled by role.
/// <para>The key material is zeroed on <see cref="Dispose"/>.</para>
/// </summary>
public sealed class SigNetKeys : IDisposable
{
    /// <summary>Key for <see cref="SigNetKeyRole.Sender"/>.</summary>
    private readonly byte[] senderKey;

    /// <summary>Key for <see cref="SigNetKeyRole.Citizen"/>.</summary>
    private readonly byte[] citizenKey;

    /// <summary>Key for <see cref="SigNetKeyRole.ManagerGlobal"/>.</summary>
    private readonly byte[] managerGlobalKey;

    /// <summary>Key for <see cref="SigNetKeyRole.ManagerLocal"/> (TID-bound).</summary>
    private readonly byte[] managerLocalKey;

    /// <summary><c>true</c> once <see cref="Dispose"/> has zeroed the keys.</summary>
    private bool disposed;

    /// <summary>
    /// Constructs a <see cref="SigNetKeys"/> from already-validated key
    /// material. The arrays are stored by reference; callers must pass
    /// ownership.
    /// </summary>
    private SigNetKeys(byte[] senderKey, byte[] citizenKey, byte[] managerGlobalKey, byte[] managerLocalKey)
    {
        this.senderKey = senderKey;
        this.citizenKey = citizenKey;
        this.managerGlobalKey = managerGlobalKey;
        this.managerLocalKey = managerLocalKey;
    }

    /// <summary>
    /// Validates the passphrase and derives every key for
    /// <paramref name="tuid"/>.
    /// </summary>
    /// <exception cref="ArgumentException">
    /// The passphrase breaks a format rule.
    /// </exception>
    public static SigNetKeys FromPassphrase(string passphrase, Tuid tuid)
    {
        // Validation happens before derivation so no root key is ever derived from a forbidden
        // passphrase.
        PassphraseValidationResult result = PassphraseValidator.Validate(passphrase);
        if (result != PassphraseValidationResult.Valid)
        {
            throw new ArgumentException(PassphraseValidator.GetMessage(result), nameof(passphrase));
        }

        // The root key is needed only to derive the role keys and is not kept in the result.
        byte[] rootKey = KeyDerivation.DeriveRootKey(passphrase);
        try
        {
            return FromRootKey(rootKey, tuid);
        }
        finally
        {
            // The root key is wiped unconditionally, including when
            // derivation throws.
            CryptographicOperations.ZeroMemory(rootKey);
        }
    }

    /// <summary>Derives every key for <paramref name="tuid"/> from a root key.</summary>
    public static SigNetKeys FromRootKey(ReadOnlySpan<byte> rootKey, Tuid tuid)
    {
        // Checked up front so no role key is derived from a root key KeyDerivation rejects.
        KeyDerivation.CheckRootKey(rootKey);

        return new SigNetKeys(
            KeyDerivation.DeriveSenderKey(rootKey),
            KeyDerivation.DeriveCitizenKey(rootKey),
            KeyDerivation.DeriveManagerGlobalKey(rootKey),
            KeyDerivation.DeriveManagerLocalKey(rootKey, tuid));
    }

    /// <summary>
    /// Constructs a <see cref="SigNetKeys"/> from keys that were derived
    /// elsewhere. The key material is copied.
    /// </summary>
    /// <remarks>
    /// <paramref name="managerLocalKey"/> is optional; when it is empty no
    /// manager-local key is held.
    /// </remarks>
    public static SigNetKeys FromDerivedKeys(
        ReadOnlySpan<byte> senderKey,
        ReadOnlySpan<byte> citizenKey,
        ReadOnlySpan<byte> managerGlobalKey,
        ReadOnlySpan<byte> managerLocalKey = default)
    {
        // Every key is checked before anything is copied, so a bad argument leaves no partial key
        // material to wipe.
        CheckKey(senderKey, nameof(senderKey));
        CheckKey(citizenKey, nameof(citizenKey));
        CheckKey(managerGlobalKey, nameof(managerGlobalKey));
        // An empty span is taken to mean absent rather than invalid; a non-empty one must still be
        // exactly 32 bytes.
        if (!managerLocalKey.IsEmpty)
        {
            CheckKey(managerLocalKey, nameof(managerLocalKey));
        }

        // The spans are copied so this instance owns arrays it can zero on Dispose without
        // touching the caller's buffers.
        return new SigNetKeys(
            senderKey.ToArray(),
            citizenKey.ToArray(),
            managerGlobalKey.ToArray(),
            managerLocalKey.IsEmpty ? null : managerLocalKey.ToArray());
    }

    /// <summary>The <see cref="SigNetKeyRole.Sender"/> key.</summary>
    public ReadOnlySpan<byte> SenderKey => Check(senderKey);

    /// <summary>The <see cref="SigNetKeyRole.Citizen"/> key.</summary>
    public ReadOnlySpan<byte> CitizenKey => Check(citizenKey);

    /// <summary>The <see cref="SigNetKeyRole.ManagerGlobal"/> key.</summary>
    public ReadOnlySpan<byte> ManagerGlobalKey => Check(managerGlobalKey);

    /// <summary>
    /// The <see cref="SigNetKeyRole.ManagerLocal"/> key, or an empty span if
    /// none is held.
    /// </summary>
    public ReadOnlySpan<byte> ManagerLocalKey => managerLocalKey is null
        ? ReadOnlySpan<byte>.Empty
        : Check(managerLocalKey);

    /// <summary><c>true</c> when a manager-local key is available.</summary>
    public bool HasManagerLocalKey => managerLocalKey is not null;

    /// <summary>
    /// Returns the key bytes for a role, or an empty span for any other
    /// role such as <see cref="SigNetKeyRole.None"/>.
    /// </summary>
    public ReadOnlySpan<byte> GetKey(SigNetKeyRole role) => role switch
    {
        SigNetKeyRole.Sender        => SenderKey,
        SigNetKeyRole.Citizen       => CitizenKey,
        SigNetKeyRole.ManagerGlobal => ManagerGlobalKey,
        SigNetKeyRole.ManagerLocal  => ManagerLocalKey,
        _                           => ReadOnlySpan<byte>.Empty,
    };

    /// <summary>Zeroes and releases all key material.</summary>
    public void Dispose()
    {
        // Repeat calls are no-ops, so Dispose may be called more than once.
        if (disposed)
        {
            return;
        }

        // The flag is set before zeroing so the key accessors throw from this point on rather than
        // hand out wiped bytes.
        disposed = true;
        CryptographicOperations.ZeroMemory(senderKey);
        CryptographicOperations.ZeroMemory(citizenKey);
        CryptographicOperations.ZeroMemory(managerGlobalKey);

        // managerLocalKey is null when FromDerivedKeys was given no manager-local key.
        if (managerLocalKey is not null)
        {
            CryptographicOperations.ZeroMemory(managerLocalKey);
        }
    }

    /// <summary>Returns the key material, throwing once disposed.</summary>
    private ReadOnlySpan<byte> Check(byte[] key)
    {
        // Every key read goes through here, so no key is returned after Dispose. The returned span
        // views the stored array directly, so the caller should not keep it past Dispose.
        ObjectDisposedException.ThrowIf(disposed, this);
        return key;
    }

    /// <summary>Ensures a caller-supplied key is a complete derived key.</summary>
    private static void CheckKey(ReadOnlySpan<byte> key, string paramName)
    {
        // Only the length is checked; any 32 bytes are accepted as key material.
        if (key.Length != 32)
        {
            throw new ArgumentException("Derived keys are 32 bytes", paramName);
        }
    }
}

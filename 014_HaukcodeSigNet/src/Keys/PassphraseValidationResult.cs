namespace Haukcode.SigNet.Keys;

/// <summary>The first passphrase format rule a passphrase breaks.</summary>
public enum PassphraseValidationResult
{
    /// <summary>The passphrase meets every rule.</summary>
    Valid = 0,

    /// <summary>Shorter than the minimum length.</summary>
    TooShort = 1,

    /// <summary>Longer than the maximum length.</summary>
    TooLong = 2,

    /// <summary>Fewer than three character classes.</summary>
    InsufficientClasses = 3,

    /// <summary>More than two identical characters in a row.</summary>
    ConsecutiveIdentical = 4,

    /// <summary>More than three sequential characters in a row.</summary>
    ConsecutiveSequential = 5,

    /// <summary>A character outside printable ASCII.</summary>
    InvalidCharacter = 6,
}

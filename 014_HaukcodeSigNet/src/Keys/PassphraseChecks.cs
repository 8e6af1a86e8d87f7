namespace Haukcode.SigNet.Keys;

/// <summary>
/// The result of every individual passphrase format rule, as reported by
/// <see cref="PassphraseValidator.Analyse"/>.
/// </summary>
/// <param name="Length">Passphrase length in characters.</param>
/// <param name="LengthOk">Length is within the minimum and maximum.</param>
/// <param name="HasUpper">Contains an uppercase letter.</param>
/// <param name="HasLower">Contains a lowercase letter.</param>
/// <param name="HasDigit">Contains a digit.</param>
/// <param name="HasSymbol">Contains a symbol.</param>
/// <param name="ClassCount">Number of character classes present.</param>
/// <param name="ClassesOk">At least three character classes are present.</param>
/// <param name="NoIdenticalRun">No three identical characters in a row.</param>
/// <param name="NoSequentialRun">No four sequential characters in a row.</param>
/// <param name="AsciiOnly">Only printable ASCII characters.</param>
public readonly record struct PassphraseChecks(
    int Length,
    bool LengthOk,
    bool HasUpper,
    bool HasLower,
    bool HasDigit,
    bool HasSymbol,
    int ClassCount,
    bool ClassesOk,
    bool NoIdenticalRun,
    bool NoSequentialRun,
    bool AsciiOnly);

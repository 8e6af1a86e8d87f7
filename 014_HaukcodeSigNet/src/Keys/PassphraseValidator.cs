namespace Haukcode.SigNet.Keys;

/// <summary>
/// Checks passphrases against the Sig-Net passphrase format rules.
/// <para><see cref="SigNetKeys.FromPassphrase"/> uses this validator, so no
/// keys are derived from a passphrase the format forbids.</para>
/// </summary>
public static class PassphraseValidator
{
    /// <summary>Minimum passphrase length (10 characters).</summary>
    public const int MinLength =  10;

    /// <summary>Maximum passphrase length (64 characters).</summary>
    public const int MaxLength = 64;

    /// <summary>The characters that count as the symbol class.</summary>
    public const string Symbols = "!@#$%^&*()-_=+[]{}|;:',.<>?/";

    /// <summary>
    /// Checks <paramref name="passphrase"/> against every format rule and
    /// returns the first rule it breaks, or
    /// <see cref="PassphraseValidationResult.Valid"/>.
    /// </summary>
    public static PassphraseValidationResult Validate(string passphrase)
        => Analyse(passphrase, out _);

    /// <summary>
    /// As <see cref="Validate"/>, and also reports every rule's individual
    /// result in <paramref name="checks"/>.
    /// <para>An empty passphrase is
    /// <see cref="PassphraseValidationResult.TooShort"/>; otherwise the
    /// printable ASCII rule is checked first, then the run rules, then the
    /// class rule, then the length limits.</para>
    /// </summary>
    public static PassphraseValidationResult Analyse(string passphrase, out PassphraseChecks checks)
    {
        // A null passphrase throws here rather than being reported as a rule failure; an empty one
        // passes and becomes TooShort below.
        ArgumentNullException.ThrowIfNull(passphrase);

        int length = passphrase.Length;
        bool lengthOk = length >= MinLength && length <= MaxLength;

        bool hasUpper = false, hasLower = false, hasDigit = false, hasSymbol = false;
        bool asciiOnly = true;
        foreach (char c in passphrase)
        {
            if (c is >= 'A' and <= 'Z') hasUpper = true;
            else if (c is >= 'a' and <= 'z') hasLower = true;
            else if (c is >= '0' and <= '9') hasDigit = true;
            else if (Symbols.Contains(c)) hasSymbol = true;

            // This is independent of the class checks above, so a character outside printable
            // ASCII still counts against AsciiOnly even though it joins no class. Space (0x20) is
            // printable but belongs to no class.
            if (c < 0x20 || c > 0x7E) asciiOnly = false;
        }

        // Each class counts once however often it appears, so the range is 0 to 4; for example
        // "abcXYZ12" has three classes.
        int classCount = (hasUpper ? 1 : 0) + (hasLower ? 1 : 0)
                       + (hasDigit ? 1 : 0) + (hasSymbol ? 1 : 0);

        bool noIdenticalRun = !HasIdenticalRun(passphrase);
        bool noSequentialRun = !HasSequentialRun(passphrase);

        // Every check is filled in before any early return, so callers see all rule results even
        // when an earlier rule fails.
        checks = new PassphraseChecks(
            Length: length,
            LengthOk: lengthOk,
            HasUpper: hasUpper,
            HasLower: hasLower,
            HasDigit: hasDigit,
            HasSymbol: hasSymbol,
            ClassCount: classCount,
            ClassesOk: classCount >= 3,
            NoIdenticalRun: noIdenticalRun,
            NoSequentialRun: noSequentialRun,
            AsciiOnly: asciiOnly);

        // Empty is tested first so it reports TooShort rather than InsufficientClasses, which it
        // would otherwise hit.
        if (length == 0)
        {
            return PassphraseValidationResult.TooShort;
        }

        if (!asciiOnly)
        {
            return PassphraseValidationResult.InvalidCharacter;
        }

        if (!noIdenticalRun)
        {
            return PassphraseValidationResult.ConsecutiveIdentical;
        }

        if (!noSequentialRun)
        {
            return PassphraseValidationResult.ConsecutiveSequential;
        }

        if (classCount < 3)
        {
            return PassphraseValidationResult.InsufficientClasses;
        }

        // Length is checked last, so a short passphrase that also breaks a character rule reports
        // that rule instead of TooShort.
        if (!lengthOk)
        {
            return length < MinLength
                ? PassphraseValidationResult.TooShort
                : PassphraseValidationResult.TooLong;
        }

        return PassphraseValidationResult.Valid;
    }

    /// <summary>The operator-facing message for a result.</summary>
    public static string GetMessage(PassphraseValidationResult result) => result switch
    {
        PassphraseValidationResult.Valid                 => "Passphrase valid.",
        PassphraseValidationResult.TooShort              => $"Too short (minimum {MinLength} characters).",
        PassphraseValidationResult.TooLong               => $"Too long (maximum {MaxLength} characters).",
        PassphraseValidationResult.InsufficientClasses   => "Need 3+ character classes (Uppercase, Lowercase, Digits, Symbols).",
        PassphraseValidationResult.ConsecutiveIdentical  => "More than 2 identical characters in a row.",
        PassphraseValidationResult.ConsecutiveSequential => "More than 3 sequential characters in a row.",
        PassphraseValidationResult.InvalidCharacter      => "Only printable ASCII characters are allowed.",
        _                                                => "Passphrase not ready.",
    };

    /// <summary>Three identical characters in a row anywhere in the passphrase.</summary>
    private static bool HasIdenticalRun(string p)
    {
        // A string shorter than three characters never enters the loop and has no run.
        for (int i = 0; i + 2 < p.Length; i++)
        {
            if (p[i] == p[i + 1] && p[i] == p[i + 2])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Four characters in a row that are sequential, ascending or
    /// descending.
    /// </summary>
    private static bool HasSequentialRun(string p)
    {
        // Runs are by character code, not alphabet, so "7890" is not a run but "xyz{" is; "dcba"
        // counts as descending.
        for (int i = 0; i + 3 < p.Length; i++)
        {
            int a = p[i];
            bool ascending = p[i + 1] ==     a + 1
                          && p[i + 2] ==     a + 2
                          && p[i + 3] ==     a + 3;
            bool descending = p[i + 1] ==     a - 1
                           && p[i + 2] ==     a - 2
                           && p[i + 3] ==     a - 3;

            if (ascending || descending)
            {
                return true;
            }
        }

        return false;
    }
}

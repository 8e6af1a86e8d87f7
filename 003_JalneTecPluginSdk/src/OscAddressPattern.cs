/*
 * Checks and evaluates OSC address patterns against concrete addresses. Validate makes one
 * left-to-right pass, tracking whether it is inside a bracket class or a brace list, and rejects
 * nesting, stray closers, slashes inside a group and unclosed groups. IsMatch and CanMatchTree
 * both hand off to one recursive matcher that walks pattern and address positions together,
 * backtracking for '*', '//' and brace alternatives. Literal and class comparisons fold both sides
 * with upper-invariant casing.
 */
using System;
namespace JalneTec.PluginSdk;

/// <summary>
/// OSC address-pattern matching (OSC 1.0 spec, section 3.2). Pure static logic with
/// no framework dependencies, so the router and tests evaluate patterns identically.
/// </summary>
public static class OscAddressPattern
{
    /// <summary>Returns null when <paramref name="pattern"/> is valid, otherwise a reason.</summary>
    public static string? Validate(string? pattern)
    {
        // Null and "" get the same reason; any other pattern must start with a slash before the
        // scan.
        if (string.IsNullOrEmpty(pattern)) return "Pattern is empty";
        if (pattern[0] != '/') return "Pattern must start with '/'";
        // Example: "/a[b{c}]" fails on '{' because inClass is still set.
        bool inClass = false, inTuple = false;
        for (int i = 0; i < pattern.Length; i++)
        {
            char ch = pattern[i];
            if (char.IsWhiteSpace(ch) || char.IsControl(ch)) return "Pattern contains whitespace or control characters";
            switch (ch)
            {
                case '[':
                    if (inClass || inTuple) return "Nested '[' is not allowed";
                    inClass = true;
                    break;
                case ']':
                    if (!inClass) return "']' without matching '['";
                    inClass = false;
                    break;
                case '{':
                    if (inClass || inTuple) return "Nested '{' is not allowed";
                    inTuple = true;
                    break;
                case '}':
                    if (!inTuple) return "'}' without matching '{'";
                    inTuple = false;
                    break;
                case '/':
                    // Example: "/a[b/c]" is rejected, since a slash would split one group across
                    // two address parts.
                    if (inClass || inTuple) return "'/' is not allowed inside '[...]' or '{...}'";
                    break;
            }
        }
        // Example: "/a[bc" ends the loop with inClass still true, so it reports "Unclosed '['".
        if (inClass) return "Unclosed '['";
        if (inTuple) return "Unclosed '{'";
        return null;
    }

    public static bool IsValid(string? pattern) => Validate(pattern) == null;

    /// <summary>
    /// True when <paramref name="address"/> matches <paramref name="pattern"/> per OSC
    /// address-pattern rules. Address matching is case-insensitive (liblo convention).
    /// </summary>
    public static bool IsMatch(string? address, string? pattern)
    {
        // An empty address or pattern never matches; otherwise matching starts at position 0 of
        // both.
        if (string.IsNullOrEmpty(address) || string.IsNullOrEmpty(pattern)) return false;
        return Match(pattern, 0, address, 0);
    }

    /// <summary>
    /// True when the pattern could possibly match some address under the given top-level
    /// OSC name. Used to pre-filter packets at the plugin level before handing them to the
    /// per-name <c>OscRouter</c> (which owns the actual per-part matching).
    /// </summary>
    public static bool CanMatchTree(string? pattern, string topLevelName)
    {
        if (string.IsNullOrEmpty(pattern) || pattern[0] != '/') return false;
        if (pattern.StartsWith("//", StringComparison.Ordinal)) return true; // any top-level
        int end = pattern.IndexOf('/', 1);
        string topPart = end < 0 ? pattern : pattern.Substring(0, end);
        return Match(topPart, 0, "/" + topLevelName, 0);
    }

    /// <summary>
    /// p and a are the current pattern and address positions; success requires both to be fully
    /// consumed.
    /// </summary>
    private static bool Match(string pattern, int p, string address, int a)
    {
        while (p < pattern.Length)
        {
            char pc = pattern[p];
            switch (pc)
            {
                case '/':
                    // "//" tries the rest of the pattern at every slash from a onward. Example:
                    // "//vol" against "/a/b/vol" fails at k=0 and k=2 and succeeds at k=4.
                    if (p + 1 < pattern.Length && pattern[p + 1] == '/')
                    {
                        for (int k = a; k < address.Length; k++)
                            if (address[k] == '/' && Match(pattern, p + 1, address, k)) return true;
                        return false;
                    }
                    if (a >= address.Length || address[a] != '/') return false;
                    p++; a++;
                    continue;
                case '?':
                    // '?' takes exactly one character but never a slash, so it stays within one
                    // part.
                    if (a >= address.Length || address[a] == '/') return false;
                    p++; a++;
                    continue;
                case '*':
                {
                    while (p < pattern.Length && pattern[p] == '*') p++;
                    if (p >= pattern.Length)
                        return IndexOfSlash(address, a) < 0;
                    // Tries each split point, including the end, and stops after the next slash.
                    // Example: "/a*c" against "/abc" fails at k=2 and succeeds at k=3.
                    for (int k = a; k <= address.Length; k++)
                    {
                        if (Match(pattern, p, address, k)) return true;
                        if (k < address.Length && address[k] == '/') break;
                    }
                    return false;
                }
                case '[':
                {
                    // A class consumes exactly one non-slash character, then matching resumes
                    // after ']'.
                    if (a >= address.Length || address[a] == '/') return false;
                    int close = pattern.IndexOf(']', p + 1);
                    if (close < 0) return false;
                    if (!ClassMatches(pattern, p + 1, close, address[a])) return false;
                    p = close + 1;
                    a++;
                    continue;
                }
                case '{':
                {
                    // Each comma-separated alternative is compared case-insensitively at a, and
                    // the rest of the pattern must then match. Example: "/{on,off}" against "/off"
                    // matches through "off". An empty alternative matches zero characters.
                    int close = pattern.IndexOf('}', p + 1);
                    if (close < 0) return false;
                    string body = pattern.Substring(p + 1, close - p - 1);
                    foreach (string alt in body.Split(','))
                        if (string.Compare(address, a, alt, 0, alt.Length, StringComparison.OrdinalIgnoreCase) == 0
                            && a + alt.Length <= address.Length
                            && Match(pattern, close + 1, address, a + alt.Length))
                            return true;
                    return false;
                }
            }
            // Any other character is a literal, compared after folding both sides to upper case.
            if (a >= address.Length || char.ToUpperInvariant(address[a]) != char.ToUpperInvariant(pc)) return false;
            p++; a++;
        }
        // The pattern is used up, so the match holds only if the address is too; "/a" does not
        // match "/ab".
        return a == address.Length;
    }

    private static int IndexOfSlash(string address, int from)
        => from >= address.Length ? -1 : address.IndexOf('/', from);

    /// <summary>
    /// start and end bound the class body between the brackets, with end exclusive.
    /// </summary>
    private static bool ClassMatches(string pattern, int start, int end, char c)
    {
        bool neg = start < end && pattern[start] == '!';
        if (neg) start++;
        c = char.ToUpperInvariant(c);
        bool hit = false;
        for (int i = start; i < end; i++)
        {
            char a = char.ToUpperInvariant(pattern[i]);
            // A range needs both ends inside the body, so a trailing '-', as in "[a-]", counts as
            // a literal.
            if (i + 2 < end && pattern[i + 1] == '-')
            {
                char b = char.ToUpperInvariant(pattern[i + 2]);
                if (c >= a && c <= b) hit = true;
                i += 2;
            }
            else if (c == a) hit = true;
        }
        // Negation flips the result. Example: "[!0-9]" against 'x' has hit false and neg true, so
        // it matches.
        return hit != neg;
    }
}

namespace JalneTec.RalriTia.FixturePatch;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BusinessObject;

/* Name matching for the zones a fixture is patched into,
 * kept case and punctuation insensitive in one place */
public static class FixturePatchZones
{
    /// <summary>
    /// Minimum similarity score a name must reach; also the starting bar, so each later candidate
    /// must tie or beat the best so far.
    /// </summary>
    const double SimilarThreshold = 0.6;

    /* singular and plural are different things; hyphen / space / case are not */
    public static string Normalize(string text)
    {
        StringBuilder sb = new StringBuilder();
        bool pendingSpace = false;

        // Null becomes empty. Any run of non-alphanumerics becomes one space, and leading ones add
        // none, so "Stage-Left " and "stage  left" both give "stage left".
        foreach (char ch in (text ?? String.Empty).Trim())
        {
            if (Char.IsLetterOrDigit(ch))
            {
                if (pendingSpace && sb.Length > 0) sb.Append(' ');
                sb.Append(Char.ToLowerInvariant(ch));
                pendingSpace = false;
            }
            else
            {
                pendingSpace = true;
            }
        }

        return sb.ToString();
    }

    /* exact (normalized) match on name or code, or null when there is no such zone */
    public static Zone Find(IEnumerable<Zone> zones, string text)
    {
        string key = Normalize(text);

        // Text that is blank or all punctuation never matches, even a zone with an empty name.
        if (key.Length == 0) return null;

        // Materialized once because the sequence is scanned twice, first by name, then by code.
        IList<Zone> all = zones as IList<Zone> ?? zones.ToList();

        // Name match wins over code match. The code is compared on the raw trimmed text, not the
        // normalized form.
        return all.FirstOrDefault(z => Normalize(z.Name) == key)
            ?? all.FirstOrDefault(z => String.Equals(z.Code?.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase));
    }

    /* closest existing zone name when there is no exact match */
    public static Zone Similar(IEnumerable<Zone> zones, string text)
    {
        string key = Normalize(text);
        if (key.Length == 0) return null;

        Zone best = null;
        // Starts at the threshold, so null comes back unless some score reaches at least 0.6.
        double bestScore = SimilarThreshold;

        foreach (Zone z in zones)
        {
            string name = Normalize(z.Name);
            if (name.Length == 0) continue;

            // Score is 1 minus the distance over the longer length, e.g. "front" vs "fronts":
            // distance 1, max length 6, score about 0.83.
            double score = 1.0 - (double)EditDistance(name, key) / Math.Max(name.Length, key.Length);

            // Uses >= so a tie goes to the later zone in the sequence.
            if (score >= bestScore)
            {
                best = z;
                bestScore = score;
            }
        }

        return best;
    }

    /* plain Levenshtein distance */
    static int EditDistance(string a, string b)
    {
        // Two rows of length b+1 instead of a full matrix. After each pass the rows swap, so the
        // result is in previous.
        int[] previous = new int[b.Length + 1];
        int[] current = new int[b.Length + 1];

        for (int j = 0; j <= b.Length; j++) previous[j] = j;

        for (int i = 1; i <= a.Length; i++)
        {
            current[0] = i;

            for (int j = 1; j <= b.Length; j++)
            {
                int substitution = a[i - 1] == b[j - 1] ? 0 : 1;
                current[j] = Math.Min(Math.Min(current[j - 1] + 1, previous[j] + 1), previous[j - 1] + substitution);
            }

            int[] swap = previous; previous = current; current = swap;
        }

        return previous[b.Length];
    }
}

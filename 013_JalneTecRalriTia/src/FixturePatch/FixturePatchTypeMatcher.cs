using System.Text;
using System.Text.RegularExpressions;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.FixturePatch
{
    /// <summary>
    /// Matches profile and personality text against the known fixture profiles, exactly or by the closest
    /// suggestion for rows that do not resolve exactly.
    /// </summary>
    public static partial class FixturePatchTypeMatcher
    {
        /// <summary>
        /// Threshold on the capped score from BestProfile; scores below this are not offered as a
        /// suggestion. BestProfile itself does not use it.
        /// </summary>
        public const double SuggestionThreshold = 0.4;

        // Applied rather than ordering so a clearly better text match can still outrank the in-use profile.
        private const double InUseBonus = 0.15;

        [System.Text.RegularExpressions.GeneratedRegex("\\d+")]
        private static partial System.Text.RegularExpressions.Regex NumberRegex();

        /// <summary>
        /// The profile whose name, or (when no manufacturer was given to narrow it) 'Manufacturer - Name', exactly
        /// matches the text, or null when none or more than one matches.
        /// </summary>
        public static FixtureProfile? ExactProfile(string manufacturer, string profileText, IEnumerable<FixtureProfile> profiles)
        {
            if (profileText.Length == 0)
            {
                return null;
            }

            // Manufacturer narrows only when given; an empty manufacturer lets any profile with
            // this name match, so two makers sharing a name give no exact result.
            List<FixtureProfile> matches = profiles.Where(p =>
                Same(p.Name, profileText) && (manufacturer.Length == 0 || Same(p.Manufacturer, manufacturer))).ToList();

            // The combined 'Manufacturer - Name' or 'Manufacturer Name' form is tried only when no
            // plain name matched and no manufacturer was given, so a given manufacturer never
            // widens the search.
            if (matches.Count == 0 && manufacturer.Length == 0)
            {
                matches = profiles.Where(p => SameCombined(p, profileText)).ToList();
            }

            // Ambiguity counts as no match: two equally named profiles return null rather than an
            // arbitrary one.
            return matches.Count == 1 ? matches[0] : null;
        }

        /// <summary>
        /// True when the 'Profile Text'/'Manufacturer' pair names this profile under the same rules as
        /// 'ExactProfile', but without checking that it is the only profile so named.
        /// </summary>
        public static bool NamesProfile(string manufacturer, string profileText, FixtureProfile profile)
        {
            if (profileText.Length == 0)
            {
                return false;
            }

            if (Same(profile.Name, profileText))
            {
                return manufacturer.Length == 0 || Same(profile.Manufacturer, manufacturer);
            }

            // Mirrors ExactProfile's fallback order so a row that resolves there is also accepted
            // here.
            return manufacturer.Length == 0 && SameCombined(profile, profileText);
        }

        private static bool SameCombined(FixtureProfile profile, string text)
        {
            return Same(profile.Manufacturer + " - " + profile.Name, text)
                || Same(profile.Manufacturer + " " + profile.Name, text);
        }

        /// <summary>
        /// The profile's personality by name (case-insensitively) or null; an empty name takes the default (see 'DefaultPersonality').
        /// </summary>
        public static Personality? ExactPersonality(FixtureProfile profile, string text)
        {
            if (text.Length == 0)
            {
                return DefaultPersonality(profile);
            }

            // Null personality names compare as empty, and an empty text never reaches here, so an
            // unnamed personality is only reached through the default.
            return profile.Personalities?.FirstOrDefault(p => Same(p.Name ?? string.Empty, text));
        }

        /// <summary>
        /// The profile's default personality (the one for a null target), else its first personality, else null.
        /// </summary>
        public static Personality? DefaultPersonality(FixtureProfile profile)
        {
            return profile.GetPersonality(null) ?? profile.Personalities?.FirstOrDefault();
        }

        /// <summary>
        /// Picks the best-scoring profile for manufacturer and profile name, with its score capped at 1;
        /// null when nothing scores above zero.
        /// </summary>
        public static (FixtureProfile? profile, double score) BestProfile(
            string manufacturer,
            string profileText,
            IEnumerable<FixtureProfile> profiles,
            ISet<int> inUseProfileIds,
            int? footprint)
        {
            // Trimmed so an empty manufacturer does not leave a leading space in the target; both
            // parts empty means nothing to score.
            string target = (manufacturer + " " + profileText).Trim();
            if (target.Length == 0)
            {
                return (null, 0);
            }

            FixtureProfile? best = null;
            double bestScore = 0;

            foreach (FixtureProfile profile in profiles)
            {
                double score = Similarity(target, profile.Manufacturer + " " + profile.Name);
                if (manufacturer.Length == 0)
                {
                    // Without a manufacturer the bare profile name may score better than the
                    // combined string, which would be diluted by the profile's manufacturer
                    // tokens.
                    score = Math.Max(score, Similarity(profileText, profile.Name));
                }
                else if (!Overlaps(Tokens(manufacturer), Tokens(profile.Manufacturer)))
                {
                    // A manufacturer sharing no token with the profile's costs a fifth of the
                    // score but does not exclude it, allowing spelling differences.
                    score *= 0.8;
                }

                if (inUseProfileIds.Contains(profile.FixtureProfileId))
                {
                    score += InUseBonus;
                }
                // Small nudge towards profiles that have a personality of exactly the imported
                // footprint.
                if (footprint is int f && profile.Personalities?.Any(p => p.MaxChannels == f) == true)
                {
                    score += 0.05;
                }

                // Strictly greater, so on a tie the earlier profile in enumeration order wins, and
                // a profile scoring zero is never chosen.
                if (score > bestScore)
                {
                    best = profile;
                    bestScore = score;
                }
            }

            // Bonuses can push a score past 1, e.g. 0.95 + 0.15 + 0.05 = 1.15, which is reported
            // as 1.
            return (best, Math.Min(1, bestScore));
        }

        /// <summary>
        /// Picks the personality for name and footprint: an exact name match wins, then a unique channel-count
        /// match on the footprint or on any number in the text (the closest name among several), then the
        /// closest name when it is similar enough, else the default personality.
        /// </summary>
        public static Personality? GuessPersonality(FixtureProfile profile, string text, int? footprint)
        {
            IList<Personality> points = profile.Personalities ?? new List<Personality>();
            if (points.Count == 0)
            {
                return null;
            }

            if (text.Length > 0)
            {
                Personality? exact = ExactPersonality(profile, text);
                if (exact is not null)
                {
                    return exact;
                }
            }

            // The footprint is tried before numbers in the text, e.g. footprint 16 with text "8ch
            // mode" checks 16 first, then 8.
            List<int> channels = new List<int>();
            if (footprint is int f)
            {
                channels.Add(f);
            }
            foreach (System.Text.RegularExpressions.Match match in 
                NumberRegex().Matches(text))
            {
                // TryParse skips digit runs too long for an int rather than throwing.
                if (int.TryParse(match.Value, out int n))
                {
                    channels.Add(n);
                }
            }

            foreach (int value in channels)
            {
                List<Personality> channelMatches = points.Where(p => p.MaxChannels == value).ToList();
                if (channelMatches.Count == 1)
                {
                    return channelMatches[0];
                }
                // With several personalities of that channel count and no text, the loop moves on
                // to the next candidate number instead of picking one.
                if (channelMatches.Count > 1 && text.Length > 0)
                {
                    return channelMatches.OrderByDescending(p => Similarity(text, p.Name ?? string.Empty)).First();
                }
            }

            if (text.Length > 0)
            {
                Personality best = points.OrderByDescending(p => Similarity(text, p.Name ?? string.Empty)).First();
                // Recomputed for the chosen personality; below half similarity the default is
                // preferred over a weak name guess.
                if (Similarity(text, best.Name ?? string.Empty) >= 0.5)
                {
                    return best;
                }
            }
            return DefaultPersonality(profile);
        }

        /// <summary>
        /// Case-insensitive token overlap (Dice coefficient) averaged with character bigram overlap, so that
        /// candidates sharing the same tokens are still ordered by the closest wording.
        /// </summary>
        public static double Similarity(string a, string b)
        {
            List<string> tokensA = Tokens(a);
            List<string> tokensB = Tokens(b);
            // Text with no letters or digits scores zero against anything, including itself.
            if (tokensA.Count == 0 || tokensB.Count == 0)
            {
                return 0;
            }

            // Counts duplicates in A each time they appear in B, so repeated tokens can push the
            // token part above 1.
            int shared = tokensA.Count(t => tokensB.Contains(t));
            double token = (2.0 * shared) / (tokensA.Count + tokensB.Count);

            // Tokens are joined without separators, so bigrams span token boundaries and "Mac 250"
            // and "Mac250" score alike.
            List<string> bigramsA = Bigrams(string.Concat(tokensA));
            List<string> bigramsB = Bigrams(string.Concat(tokensB));
            double bigram = 0;
            if (bigramsA.Count > 0 && bigramsB.Count > 0)
            {
                // Each bigram in B may be matched once; removing it stops "aaaa" against "aa" from
                // counting three shared bigrams.
                List<string> remaining = new List<string>(bigramsB);
                int bigramShared = 0;
                foreach (string g in bigramsA)
                {
                    int i = remaining.IndexOf(g);
                    if (i >= 0)
                    {
                        bigramShared++;
                        remaining.RemoveAt(i);
                    }
                }
                bigram = (2.0 * bigramShared) / (bigramsA.Count + bigramsB.Count);
            }

            return (token + bigram) / 2;
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static bool Overlaps(List<string> a, List<string> b)
        {
            return a.Any(b.Contains);
        }

        /// <summary>
        /// Splits on anything that is not a letter or digit and lowercases, so punctuation and
        /// spacing never affect a match.
        /// </summary>
        private static List<string> Tokens(string text)
        {
            List<string> tokens = new List<string>();
            StringBuilder current = new StringBuilder();
            foreach (char c in text)
            {
                if (char.IsLetterOrDigit(c))
                {
                    current.Append(char.ToLowerInvariant(c));
                }
                else if (current.Length > 0)
                {
                    tokens.Add(current.ToString());
                    current.Clear();
                }
            }
            if (current.Length > 0)
            {
                tokens.Add(current.ToString());
            }
            return tokens;
        }

        private static List<string> Bigrams(string text)
        {
            List<string> result = new List<string>(Math.Max(0, text.Length - 1));
            for (int i = 0; i < text.Length - 1; i++)
            {
                result.Add(text.Substring(i, 2));
            }
            return result;
        }
    }
}

/*
 * Detection, parsing, validation and path resolution are separate steps. HasProfileFlag only
 * reports that a profile flag is present. TryParse extracts the value and checks it with
 * IsValidName, reporting failures through the error text. ResolveDataFolder maps an accepted name
 * to a path and repeats the same check, throwing instead.
 */
namespace JalneTec.RalriTia.Common
{
    // Parses and validates the DEBUG data profile selected with --profile <name> and
    // resolves the data folder it maps to.
    public static class DebugDataProfile
    {
        public const int MaxNameLength = 64;
        public const string MissingProfileMessage =
            "DEBUG builds require --profile <name>. A new name creates a fresh data folder. Example: --profile local";

        /// <summary>
        /// These match case-insensitively and are tried before the separate-argument form, so
        /// "--PROFILE=x" counts as an inline value.
        /// </summary>
        static readonly string[] InlinePrefixes = ["--profile=", "-profile=", "/profile="];

        public static bool IsValidName(string? name)
        {
            if (string.IsNullOrEmpty(name) || name.Length > MaxNameLength)
                return false;

            // The first character must be an ASCII letter or digit, so "-x" or "_x" fails even
            // though later characters may be hyphens or underscores.
            if (!char.IsAsciiLetterOrDigit(name[0]))
                return false;

            for (int i = 1; i < name.Length; i++)
            {
                char c = name[i];

                if (!char.IsAsciiLetterOrDigit(c) && c != '-' && c != '_')
                    return false;
            }

            return true;
        }

        public static bool HasProfileFlag(IReadOnlyList<string> args)
        {
            foreach (var raw in args)
            {
                if (string.IsNullOrWhiteSpace(raw)) continue;
                if (TryReadInlineValue(raw, out _)) return true;

                // TrimStart removes any run of leading '-' or '/', so "--profile", "/profile" and
                // a bare "profile" all match.
                if (string.Equals(raw.TrimStart('-', '/'), "profile", StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }

        public static bool TryParse(IReadOnlyList<string> args, out string? profileName, out string? error)
        {
            profileName = null;
            error = null;

            string? value = null;
            bool flagSeen = false;

            for (int i = 0; i < args.Count; i++)
            {
                var raw = args[i];

                if (string.IsNullOrWhiteSpace(raw))
                    continue;

                if (TryReadInlineValue(raw, out var inline))
                {
                    flagSeen = true;
                    // Each later occurrence replaces the earlier value, so the last profile flag
                    // wins.
                    value = inline;
                    continue;
                }

                if (string.Equals(raw.TrimStart('-', '/'), "profile", StringComparison.OrdinalIgnoreCase))
                {
                    flagSeen = true;

                    // A flag with nothing after it fails at once, even when an earlier flag
                    // already gave a value.
                    if (i + 1 >= args.Count)
                    {
                        error = MissingProfileMessage;
                        return false;
                    }

                    // The next argument is taken whatever it is, so "--profile --demo" yields
                    // "--demo", which IsValidName then rejects.
                    value = args[++i];
                }
            }

            // This also catches "--profile=" with empty or blank text after the equals sign.
            if (!flagSeen || string.IsNullOrWhiteSpace(value))
            {
                error = MissingProfileMessage;
                return false;
            }

            // Surrounding spaces are dropped before validation, so " local " is accepted as
            // "local".
            value = value.Trim();

            if (!IsValidName(value))
            {
                error = $"Invalid debug profile name '{value}'. Use letters, digits, hyphen, or underscore (max {MaxNameLength} characters).";
                return false;
            }

            profileName = value;
            return true;
        }

        public static string ResolveDataFolder(string profileName, bool isWindows, string windowsDataRoot, string homeDirectory)
        {
            if (!IsValidName(profileName))
                throw new ArgumentException("Invalid debug profile name '" + profileName + "'.", nameof(profileName));

            // With home "/home/u" and name "local" this gives "/home/u/ralritia-debug/local"; on
            // Windows it is "_debug/local" under windowsDataRoot.
            if (!isWindows)
                return Path.Combine(homeDirectory, "ralritia-debug", profileName);

            return Path.Combine(windowsDataRoot, "_debug", profileName);
        }

        static bool TryReadInlineValue(string raw, out string value)
        {
            value = null!;

            foreach (string prefix in InlinePrefixes)
            {
                if (raw.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    value = raw.Substring(prefix.Length);
                    return true;
                }
            }

            return false;
        }
    }
}

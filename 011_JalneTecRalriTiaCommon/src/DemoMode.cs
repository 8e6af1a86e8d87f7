namespace JalneTec.RalriTia.Common
{
    // Names used by demo mode and detection of its command-line flag.
    public static class DemoMode
    {
        public const string ProfileName = "demo";
        public const string DataFolderName = "_demo";
        public const string HostName = "jalnetec-demo";

        // True when an argument starting with '-' or '/' names the demo flag
        // (for example --demo, -demo or /demo), case-insensitive.
        public static bool HasFlag(IReadOnlyList<string> args)
        {
            foreach (var raw in args)
            {
                if (string.IsNullOrWhiteSpace(raw)) continue;
                // Unlike the profile flag, a bare "demo" without a prefix is ignored.
                if (raw[0] != '-' && raw[0] != '/') continue;

                // This compares against ProfileName, so the flag text and the demo profile name
                // are the same value.
                if (string.Equals(raw.TrimStart('-', '/'), ProfileName, StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }
    }
}

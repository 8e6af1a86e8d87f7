using System.Collections.Concurrent;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// The fixture profiles that loaded plugins contribute. They are not stored in the database;
    /// each gets a negative id derived from its code, so the id is the same on every start.
    /// </summary>
    public static class PluginProfileCatalog
    {
        private static readonly ConcurrentDictionary<string, FixtureProfile> profiles = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>A negative id from the code (FNV-1a of the upper-case code), never 0.</summary>
        public static int IdFromCode(string code)
        {
            uint hash = 2166136261;
            foreach (char c in (code ?? string.Empty).ToUpperInvariant())
            {
                hash ^= c;
                hash *= 16777619;
            }
            return -(int)(hash & 0x3FFFFFFF) - 1;
        }

        /// <summary>Adds or replaces the profile under the code and gives it the code's id.</summary>
        public static void Register(string code, FixtureProfile profile)
        {
            profile.FixtureProfileId = IdFromCode(code);
            profiles[code] = profile;
        }

        public static void Unregister(string code) => profiles.TryRemove(code, out _);

        public static bool TryGetByCode(string code, out FixtureProfile profile)
        {
            profile = null;
            return code != null && profiles.TryGetValue(code, out profile);
        }

        public static bool TryGetById(int fixtureProfileId, out FixtureProfile profile)
        {
            profile = profiles.Values.FirstOrDefault(x => x.FixtureProfileId == fixtureProfileId);
            return profile != null;
        }

        public static IList<FixtureProfile> List() => profiles.Values.OrderBy(x => x.Manufacturer).ThenBy(x => x.Name).ToList();
    }
}

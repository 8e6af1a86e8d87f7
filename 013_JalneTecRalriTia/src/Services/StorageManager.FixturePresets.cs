using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Services
{
    public partial class StorageManager
    {
        public Task PreviewPreset(int presetId, int? fadeDurationMS) => FadeToPreset(presetId, Milliseconds.FromMS(fadeDurationMS));

        public async Task PreviewPresetNew(List<PresetEntry> entries, int? fadeDurationMS)
        {
            // Without a lighting license presets are inert, previews included.
            if (!configManager.HasLightingLicense)
            {
                return;
            }
            var state = await fixtureManager.ResolveEntriesAsync(entries);
            await FadeToState(Milliseconds.FromMS(fadeDurationMS), state);
        }

        /// <summary>
        /// The highest universe used by fixtures of this profile and personality; -1 when there are none.
        /// </summary>
        public async Task<int> GetLastCosmosId(int fixtureProfileId, string personality)
        {
            var instances = await ListFixtureInstances();
            return instances
                .Where(f => f.FixtureProfileId == fixtureProfileId && f.Personality == personality)
                .Select(f => f.CosmosId)
                .DefaultIfEmpty(-1)
                .Max();
        }
    }
}

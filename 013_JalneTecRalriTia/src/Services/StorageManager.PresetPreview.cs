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
    }
}

/*
 * Bundles a generator name, numeric parameters, colours and an optional palette code.
 */
namespace JalneTec.RalriTia.Controllers
{
	public record EffectPreviewRequest(string Generator, Dictionary<string, double> Parameters, List<string> Colors, string? PaletteCode = null);
}

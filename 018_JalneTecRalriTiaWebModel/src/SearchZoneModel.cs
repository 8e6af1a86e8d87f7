/*
 * Minimal zone row for search results, holding an identifier, a display name and a code.
 */
namespace JalneTec.RalriTia.WebModel;

public class SearchZoneModel
{
	public int ZoneId { get; set; }
	public string Name { get; set; }
	public string Code { get; set; }
}

/*
 * Minimal role row for search results, holding an identifier and a display name.
 */
namespace JalneTec.RalriTia.WebModel;

public class SearchRoleModel
{
	public int RoleId { get; set; }
	public string Name { get; set; }
}

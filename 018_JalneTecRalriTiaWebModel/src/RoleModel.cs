using System;

namespace JalneTec.RalriTia.WebModel;

public class RoleModel : DataEntityModel
{
	public int RoleId { get; set; }
	public string Name { get; set; }
	/// <summary>
	/// The client reads admin rights from this flag, since Permissions is not checked for them.
	/// </summary>
	public bool IsAdmin { get; set; }

	/// <summary>
	/// Delivered without the server's Permissions relation loader:
	/// the client enumerates EPermissions itself, and this is not
	/// where it checks admin.
	/// </summary>
	public String[] Permissions { get; set; }
}

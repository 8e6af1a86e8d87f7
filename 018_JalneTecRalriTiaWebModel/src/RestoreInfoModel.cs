using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Settings archived under one scope - a zone being deleted, or
/// Global for a module being detached - with their live values,
/// for the restore dialog that follows and the "Restore settings
/// from archive" menu entries.
/// </summary>
public class RestoreInfoModel
{
	public string Title { get; set; }
	/// <summary>
	/// No initializer, so Items is null unless the server sets it.
	/// </summary>
	public List<RestoreItemModel> Items { get; set; }
}

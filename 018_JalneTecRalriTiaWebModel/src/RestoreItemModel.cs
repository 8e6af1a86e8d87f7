namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// One part of a backup that can be restored; Type is the backup type in upper case.
/// </summary>
public class RestoreItemModel
{
	public string Type { get; set; }
	public string Name { get; set; }
	public string Folder { get; set; }
	public string Description { get; set; }
}

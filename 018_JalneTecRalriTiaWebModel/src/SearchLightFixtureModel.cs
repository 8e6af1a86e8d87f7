namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// One instance in the lighting console's fixture list. The
/// Has* flags drive the zone/personality/feature filter vs/fs
/// descriptors (the ProfileCategory facts of the scene
/// editor's intensity list) and are ANDed with whatever
/// feature:/zone: predicates the query also names.
/// </summary>
public class SearchLightFixtureModel
{
	public int FixtureInstanceId { get; set; }
	public string Name { get; set; }
	public string Code { get; set; }
	/// <summary>
	/// Flags only narrow the list together with the query. For example, a HasColor filter plus
	/// zone:stage keeps only fixtures meeting both.
	/// </summary>
	public bool HasColor { get; set; }
	public bool CanBeDimmed { get; set; }
	public bool HasAmber { get; set; }
	public bool HasWhite { get; set; }
	/// <summary>
	/// Each Has* flag is independent; none implies another.
	/// </summary>
	public bool HasUltraViolet { get; set; }

	/// <summary>
	/// Immediate zone code - the scene editor's provenance
	/// label; the search's zone: predicate matches the group
	/// name too; the zone tray filters by code.
	/// </summary>
	public string ZoneCode { get; set; }
}

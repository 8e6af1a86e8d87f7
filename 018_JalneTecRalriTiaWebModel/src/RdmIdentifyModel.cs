namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// A physical RDM-only fixture: its device UID and the universe it
/// is patched to. Universe is the user-facing universe number;
/// the server sDMX-izes it.
/// </summary>
public class RdmIdentifyModel
{
	public string Uid { get; set; }
	/// <summary>
	/// Pass the number the user sees, not an internal or zero-based id.
	/// </summary>
	public int Universe { get; set; }
	public bool On { get; set; }
}

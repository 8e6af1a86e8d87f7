namespace JalneTec.RalriTia.Services;

/// <summary>
/// Implemented by elements that must act once focus handling is set up.
/// </summary>
public interface IFocusManagerReady
{
	/// <summary>
	/// Called once the focus manager is ready for this element.
	/// </summary>
	public void FocusManagerReady();
}

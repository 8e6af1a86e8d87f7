using JalneTec.RalriTia.BusinessObject;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Start begins the background check that feeds UpdateFound, and the prompt then uses the caller's
/// navigator.
/// </summary>
public interface IUpdatePromptService
{
	/// <summary>
	/// Starts the background check.
	/// </summary>
	void Start();

	/// <summary>
	/// Fires when an update is found.
	/// </summary>
	IObservable<Release> UpdateFound { get; }

	/// <summary>
	/// Shows the prompt for an update found.
	/// </summary>
	/// <param name="sender">The caller.</param>
	/// <param name="navigator">The caller's navigator.</param>
	Task ShowPromptAsync(object sender, INavigator navigator);
}

using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Extends INavigator. resultData defaults to null, so callers may go back without passing a
/// result.
/// </summary>
public interface IMyNavigator : INavigator
{
	/// <summary>
	/// Navigate back from the current view (back as in the "back button"), back does not remove a view/page from the navigation stack.
	/// If the end of the stack is reached, there should be a new "Home" view created.
	/// The result of the previous view will be send back with a navigation "completion".
	/// </summary>
	Task<NavigationResponse?> NavigateBackOrHomeAsync(object sender, object? resultData = null);
}

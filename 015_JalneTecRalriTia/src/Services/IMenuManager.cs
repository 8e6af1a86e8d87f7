using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio.Contract;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Builds menus and moves between panels. Every call takes the navigator to act on.
/// </summary>
public interface IMenuManager
{
	/// <summary>
	/// Either menu call may yield null. The record-config menu is built beneath parent.
	/// </summary>
	Task<Menu?> GetRootMenuItems(INavigator navigator);
	Task<Menu?> GetRecordConfigMenuItems(INavigator navigator, Menu parent);

	/// <summary>
	/// Returns a navigation target, which reacts to the set action, by loading the action related panel or going up in the panel list.
	/// </summary>
	Task<NavigationResponse?> NavigateToStart(object sender, INavigator navigator);

	/// <summary>
	/// Returns a navigation target, which reacts to the set action, by loading the action related panel or going up in the panel list.
	/// </summary>
	Task<NavigationResponse?> NavigateToCustomMenuList(object sender, INavigator navigator);

	/// <summary>
	/// panelCode names the panel to open, and sender is the caller, as in the navigation methods.
	/// </summary>
	Task OpenPanel(object sender, INavigator navigator, string panelCode);

	/// <summary>
	/// The version of the "Custom" menu.
	/// </summary>
	int CustomMenuVersion { get; }

	/// <summary>
	/// Loads the custom menu entry the given address names.
	/// </summary>
	/// <param name="address">The entry to resolve.</param>
	/// <param name="expectedType">The type the caller expects.</param>
	/// <returns>The entry, or null when the address names nothing resolvable.</returns>
	Task<CustomMenuItem?> ResolveCustomMenuItem(CustomMenuAddress address, CustomMenuItemTypes? expectedType = null);

	/// <summary>
	/// Returns a function that tells, for an operation status, whether the action can run.
	/// </summary>
	/// <param name="action">The action.</param>
	/// <returns>The action's gate.</returns>
	Task<Func<OperationStatus?, bool>> GetActionState(TriggerActionBase action);
}

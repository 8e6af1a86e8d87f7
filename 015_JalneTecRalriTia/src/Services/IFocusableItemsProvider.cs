/*
 * Contract for a component that exposes a sequence of elements that can take focus.
 */
using Microsoft.UI.Xaml;

namespace JalneTec.RalriTia.Services;

public interface IFocusableItemsProvider
{
	IEnumerable<DependencyObject> FocusableItems { get; }

}

/*
 * Contract for a component that can move focus to a given XAML element.
 */
using JalneTec.RalriTia;

namespace JalneTec.RalriTia.Services;

public interface ICanSetFocus
{
	void SetFocus(Microsoft.UI.Xaml.DependencyObject item);
}

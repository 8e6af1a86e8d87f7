/*
 * Exposes an element to focus by default, or null when there is none.
 */
using JalneTec.RalriTia;
using Microsoft.UI.Xaml;

namespace JalneTec.RalriTia.Services;

public interface IProvidesDefaultFocusItem
{
	DependencyObject? DefaultFocusItem { get; }

}

/*
 * Contract that handles short and long selector presses on the focused element, asynchronously.
 */
using Microsoft.UI.Xaml;

namespace JalneTec.RalriTia.Services;

public interface IItemSelector
{
	Task SelectorPressedShort(DependencyObject focusItem);
	Task SelectorPressedLong(DependencyObject focusItem);
}

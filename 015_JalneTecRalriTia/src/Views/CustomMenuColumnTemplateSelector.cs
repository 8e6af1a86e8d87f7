/*
 * Chooses a menu column's data template by the runtime type of its view model.
 */
using JalneTec.RalriTia.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace JalneTec.RalriTia.Views;

public class CustomMenuColumnTemplateSelector : DataTemplateSelector
{
	public DataTemplate? Buttons { get; set; }
	public DataTemplate? Fader { get; set; }

	protected override DataTemplate? SelectTemplateCore(object item)
	{
		// Any other item type yields null, as does a template property left unset in markup.
		return item switch
		{
			MenuButtonsViewModel => Buttons,
			MenuFaderViewModel => Fader,
			_ => null
		};
	}
}

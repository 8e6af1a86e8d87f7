/*
 * Prepares keyboard buttons and a host-entry panel created in code, binding each key's command by
 * path and applying a style from application resources.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
namespace JalneTec.RalriTia.Views
{
	public sealed partial class InputTextPage : ContentDialog
	{
		private static Style FindStyle(string styleKey)
		{
			// Yields null if the key is absent or the resource is not a Style, leaving the button
			// with no explicit style.
			return Application.Current.Resources.TryGetValue(styleKey, out var style) ? style as Style : null;
		}

		private static void SetupKey(Button key, string commandPath, string styleKey)
		{
			// With no Source set, the path resolves against the button's DataContext.
			key.SetBinding(ButtonBase.CommandProperty, new Binding { Path = new PropertyPath(commandPath) });
			key.Style = FindStyle(styleKey);
		}

		private void SetupEnterKey(Button key)
		{
			SetupKey(key, "EnterCommand", "TouchButtonAlpha");
		}

		private void SetupLargeAlphaKey(Button key)
		{
			SetupKey(key, "AlphaCommand", "TouchButtonAlphaLarge");
		}

		private void SetupHostEntryLayout(StackPanel panel)
		{
			panel.Name = "HostEntryLayout";
			HostEntryLayout = panel;
			// Rows are zero-based, so this is the grid's second row.
			Grid.SetRow(panel, 1);
		}

		private void SetupIpAddressPeriodButton(Button key)
		{
			key.Name = "IpAddressPeriodButton";
			IpAddressPeriodButton = key;
			SetupLargeAlphaKey(key);
		}
	}
}

/*
 * A dialog that registers itself with the app's menu focus service as the current page when
 * constructed.
 */
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.System;

namespace JalneTec.RalriTia.Views;

public sealed partial class DisplayOffPage : ContentDialog
{
	public DisplayOffPage()
	{
		this.InitializeComponent();
		// Runs after InitializeComponent so the service gets a fully built dialog;
		// GetRequiredService throws if no IMenuFocusManager is registered.
		App.Host.Services.GetRequiredService<IMenuFocusManager>().SetCurrentPage(this);
	}
}

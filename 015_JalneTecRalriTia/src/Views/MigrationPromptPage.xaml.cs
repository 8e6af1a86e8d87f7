/*
 * Prompt dialog where the primary button awaits the view model's install and only on a true result
 * navigates back with the dialog as result, while the secondary button logs a deferral and
 * navigates back at once.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.Views;

public sealed partial class MigrationPromptPage : ContentDialog
{
	public MigrationPromptPage()
	{
		InitializeComponent();
	}

	public ViewModels.MigrationPromptViewModel? ViewModel => DataContext as ViewModels.MigrationPromptViewModel;

	private async void PrimaryButton_Click(ContentDialog sender, ContentDialogButtonClickEventArgs args)
	{
		args.Cancel = true; // keep dialog open during async work
		try
		{
			// Without a matching data context the dialog stays open, because the automatic close
			// was already cancelled above.
			if (ViewModel is null) return;
			if (await ViewModel.InstallAsync())
			{
				await sender.Navigator().NavigateBackWithResultAsync(this);
			}
		}
		catch { }
	}

	private async void SecondaryButton_Click(ContentDialog sender, ContentDialogButtonClickEventArgs args)
	{
		try
		{
			ViewModel?.LogLaterSelected();
			await sender.Navigator().NavigateBackWithResultAsync(this);
		}
		catch { }
	}
}

/*
 * Dialog page for entering an integer by rotary knob, keys or buttons. It registers itself with
 * the shared focus manager from the host; knob turns and key presses change the view model's
 * value, and the primary button navigates back with that value while the secondary navigates back
 * without data.
 */
using Uno.Extensions;

namespace JalneTec.RalriTia.Views;

public sealed partial class InputIntegerPage : IRotaryHandler
{
	private readonly IMenuFocusManager menuFocusManager;

	public InputIntegerViewModel? ViewModel => DataContext as InputIntegerViewModel;

	public InputIntegerPage()
	{
		InitializeComponent();
		menuFocusManager = App.Host.Services.GetRequiredService<IMenuFocusManager>();
		menuFocusManager.SetCurrentPage(this);
		Opened += (_, _) => menuFocusManager.UpdateCurrentPage();
		// Only close results other than None and Primary cancel the view model, so a primary close
		// keeps the entered value.
		Closing += (s, e) =>
		{
			if (e.Result != ContentDialogResult.None && e.Result != ContentDialogResult.Primary)
			{
				ViewModel.Cancel();
			}
		};
	}

	public void TurnCCW()
	{
		ViewModel.ValueDownCommand.Execute(null);
	}

	public void TurnCW()
	{
		ViewModel.ValueUpCommand.Execute(null);
	}

	private async void ContentDialog_PrimaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
	{
		try
		{
			await sender.Navigator().NavigateBackWithResultAsync(this, data: Option<int?>.Some(ViewModel.Value));
		}
		catch
		{
			// This can happen if the popup was already closed so we just swallow the exception
		}
	}

	private async void ContentDialog_SecondaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
	{
		try
		{
			await sender.Navigator().NavigateBackWithResultAsync(this);
		}
		catch
		{
			// This can happen if the popup was already closed so we just swallow the exception
		}
	}
	private void ContentDialog_KeyDown(object sender, KeyRoutedEventArgs e)
	{
		// When HandleEnterKey reports the key handled, stop here so it is not also passed to the
		// digit handling below.
		if (this.HandleEnterKey(e))
		{
			return;
		}

		menuFocusManager.GetKeyboardAction(e.Key, x => ViewModel.AddDigit(x), ViewModel.DeleteDigit, "0123456789");
	}
}

using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Uno.Extensions.Navigation;
using Windows.System;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Services;

namespace JalneTec.RalriTia.Views;
public sealed partial class InputDatePage : ContentDialog,
                                            IRotaryHandler, IItemSelector, IFocusableItemsProvider, IFocusManagerReady
{
	public ViewModels.InputDateViewModel ViewModel => DataContext as ViewModels.InputDateViewModel;

	public InputDatePage()
	{
		this.InitializeComponent();

		//register as current page to allow rotary handling
		App.Host.Services.GetRequiredService<IMenuFocusManager>().SetCurrentPage(this);

		this.DataContextChanged += (s, e) =>
		{
			if (e.NewValue is ViewModels.InputDateViewModel vm)
			{
				// The handler is attached per view model and never removed, so a reused view model
				// would call back into this dialog.
				vm.PropertyChanged += (d, f) =>
				{
					if (f.PropertyName == nameof(ViewModels.InputDateViewModel.CurrentFocusIndex))
					{
						ShowCurrentDigit();
					}
					else if (f.PropertyName == nameof(ViewModels.InputDateViewModel.IsNull))
					{
						ShowPanelBackground();
					}
				};
				ShowCurrentDigit();
				ShowPanelBackground();
				// The "none" checkbox is shown only when the view model allows it; FocusableItems
				// applies the same rule.
				NullCheckbox.Visibility = vm.AllowNull ? Visibility.Visible : Visibility.Collapsed;
			}
		};
	}

	private void ShowPanelBackground()
	{
		// A half-transparent black cover over all three fields marks the date as "none".
		if (ViewModel.IsNull)
			YearPanel.Background = MonthPanel.Background = DayPanel.Background =
				new SolidColorBrush(Windows.UI.Color.FromArgb(128, 0, 0, 0));
		else
			YearPanel.Background = MonthPanel.Background = DayPanel.Background = null;
	}

	//IFocusableItemsProvider implementation
	//identify non-edit controls. i.e. buttons, select from list
	//text editing controls require rotary input with a different behavior (directly change value, with selectable digits)
	public IEnumerable<DependencyObject> FocusableItems
	{
		get
		{
			//test Buttons have IsTabStop
			var buttons = UiControlHelper.FindAllChildren<Button>(this).Where(x => x.Content != null && x.Content.ToString() != string.Empty && x.IsTabStop).ToList();
			// The dialog's own OK and Cancel buttons are found by their template names, so
			// FirstOrDefault yields null if a template renames them.
			var primaryButton = buttons.FirstOrDefault(x => x.Name == "PrimaryButton");
			var secondaryButton = buttons.FirstOrDefault(x => x.Name == "SecondaryButton");

			// Rotary focus order is year, month, day, then the optional checkbox and the dialog
			// buttons; this differs from the on-screen column order.
			List<DependencyObject> list = [YearPanel, MonthPanel, DayPanel];
			if (ViewModel.AllowNull)
				list.Add(NullCheckbox);
			list.Add(primaryButton);
			list.Add(secondaryButton);

			return list;
		}
	}

	//IRotaryHandler implementation
	public void TurnCCW()
	{
		ViewModel.TurnCCW();
	}

	public void TurnCW()
	{
		ViewModel.TurnCW();
	}

	private void ShowCurrentDigit()
	{
		var brush = new SolidColorBrush(Windows.UI.Color.FromArgb(255, 0, 0, 0));
		var index = ViewModel.CurrentFocusIndex;
		// Focus index 1 is month, 2 is day and 3 is year, matching the left-to-right column order;
		// any other index leaves all three borders cleared.
		MonthPanel.BorderBrush = index == 1 ? brush : null;
		DayPanel.BorderBrush = index == 2 ? brush : null;
		YearPanel.BorderBrush = index == 3 ? brush : null;
	}


	//IItemSelector implementation
	public Task SelectorPressedShort(DependencyObject focusItem)
	{
		//no action
		return Task.CompletedTask;
	}
	public Task SelectorPressedLong(DependencyObject focusItem)
	{
		//long press Hide works to return
		Hide();
		return Task.CompletedTask;
	}

	async private void ContentDialog_PrimaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
	{
		// OK with "none" chosen still returns a value, DateOnly.MinValue, so the caller can tell
		// it apart from Cancel, which returns null.
		var result = ViewModel.Value.HasValue ? (object)ViewModel.Value : DateOnly.MinValue;
		try
		{
			await sender.Navigator().NavigateBackWithResultAsync(this, data: result);

		}
		catch (Exception)
		{
		}
	}
	async private void ContentDialog_SecondaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
	{
		try
		{
			await sender.Navigator().NavigateBackWithResultAsync(this, data: null);

		}
		catch (Exception)
		{
		}
	}



	// IFocusManagerReady implementation - called when focus manager is ready
	public void FocusManagerReady()
	{
		ViewModel.ShowCurrentFocus();
	}

	private void ContentDialog_KeyDown(object sender, KeyRoutedEventArgs e)
	{
		// Handle Enter key properly to respect disabled buttons
		if (this.HandleEnterKey(e))
			return;

		switch (e.Key)
		{
			// Up arrow - increment current field
			case VirtualKey.Up:
				// A field can be stepped while "none" is checked, so leave that state first or the
				// step would act on a hidden value.
				ViewModel.EnterEditModeIfNull();
				ViewModel.TurnCW();
				e.Handled = true;
				break;
			// Down arrow - decrement current field
			case VirtualKey.Down:
				ViewModel.EnterEditModeIfNull();
				ViewModel.TurnCCW();
				e.Handled = true;
				break;
			// Left arrow - move to previous field (Year -> Day -> Month)
			case VirtualKey.Left:
				// Field index stays within 1 to 3; pressing past either end does nothing instead
				// of wrapping.
				if (ViewModel.CurrentFocusIndex > 1)
					ViewModel.CurrentFocusIndex--;
				e.Handled = true;
				break;
			// Right arrow - move to next field (Month -> Day -> Year)
			case VirtualKey.Right:
				if (ViewModel.CurrentFocusIndex < 3)
					ViewModel.CurrentFocusIndex++;
				e.Handled = true;
				break;
		}
	}
}

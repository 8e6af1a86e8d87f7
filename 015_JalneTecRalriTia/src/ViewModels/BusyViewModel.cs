/*
 * Backs a busy screen. The title is copied once from the BusyModel, and every value on its Status
 * stream is delivered on the given scheduler, stored in BusyStatus and announced to bindings. The
 * status line starts collapsed and the first non-empty status reveals it. Selector presses, short
 * or long, are accepted but do nothing.
 */
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Helpers;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class BusyViewModel : BaseViewModel, IItemSelector, IBlockingView
{
    public Visibility BusyStatusVisibility { get; set; } = Visibility.Collapsed;

    public BusyViewModel(ILogger<BusyViewModel> logger,
        IScheduler scheduler,
        IIoManager ioManager,
        IMyNavigator navigator,
        IConfigManager configManager,
        PortOperationManager portOperationManager,
        IStorageManager storageManager,
        IMenuFocusManager menuFocusManager,
        IMenuManager menuManager,
        IOutputManager outputManager,
        ISessionManager sessionManager,
        BusyModel model)
		: base(logger, scheduler, ioManager, configManager, portOperationManager, sessionManager, storageManager, menuFocusManager, menuManager, outputManager, navigator)
	{
        Title = model.Title;
        
		model.Status
			.ObserveOn(scheduler)
			.Subscribe(v =>
			{
				BusyStatus = v;
				
				// Visibility only ever switches to Visible, so a later empty status leaves the
				// line shown with blank text.
				if (!string.IsNullOrEmpty(v) && BusyStatusVisibility != Microsoft.UI.Xaml.Visibility.Visible)
				{
                    BusyStatusVisibility = Microsoft.UI.Xaml.Visibility.Visible;
                    OnPropertyChanged(nameof(BusyStatusVisibility));
                }
            
				// BusyStatus is a plain auto-property, so bindings see the new text only through
				// this explicit notification.
				OnPropertyChanged(nameof(BusyStatus));
			});
	}

	public string? Title { get;set; }
    public string BusyStatus { get; set; }

    public Task SelectorPressedShort(DependencyObject focusItem)
    {
        return Task.CompletedTask;
    }

    public Task SelectorPressedLong(DependencyObject focusItem)
    {
        return Task.CompletedTask;
    }
}

/*
 * Handles the lock screen. When a four-character screen unlock PIN is configured, the unlock
 * command asks for a PIN and accepts either that PIN or any admin user's login PIN. After a valid
 * PIN, or straight away when no PIN is configured, it tells the session manager the screen is
 * unlocked and navigates back. Selector presses do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class LockViewModel : BaseViewModel, IItemSelector, IBlockingView
{
    public LockViewModel(
        ILogger<LockViewModel> logger,
        IScheduler scheduler,
        IIoManager ioManager,
        IMyNavigator navigator,
        IConfigManager configManager,
        PortOperationManager portOperationManager,
        IStorageManager storageManager,
        IMenuFocusManager menuFocusManager,
        IMenuManager menuManager,
        IOutputManager outputManager,
        ISessionManager sessionManager) : base(logger, scheduler, ioManager, configManager, portOperationManager, sessionManager, storageManager, menuFocusManager, menuManager, outputManager, navigator)
    {
        UnlockCommand = new AsyncRelayCommand(OnUnlockCommand);
    }

    public ICommand UnlockCommand { get; }

    private async Task OnUnlockCommand()
    {
        // Only require a PIN if one is configured; otherwise unlock directly.
        if (configManager.CurrentHostConfig.ScreenUnlockPin?.Length == 4)
        {
            // Accept either the configured screen unlock PIN or any admin user's login PIN.
            var correctPins = new List<string> { configManager.CurrentHostConfig.ScreenUnlockPin };
            // Only users with PIN login and an admin role add their PINs. A user whose Role is
            // null is skipped.
            var users = await storageManager.ListLoginUsers();
            correctPins.AddRange(users
                .Where(x => x.HasPinLogin && (x.Role?.IsAdmin ?? false))
                .Select(x => x.Pin));

            var model = new InputPinModel
            {
                Title = "Unlock",
                CorrectPins = correctPins,
            };
            var result = await navigator.NavigateRouteForResultAsync<string>(this, Routes.InputPin, data: model).AsResult();
            // A cancelled entry, which gives no result, leaves the screen locked. So does a PIN
            // not in the list, since the returned PIN is checked again here and not left to the
            // entry page alone.
            if (!result.IsSome(out var responseValue) || !correctPins.Contains(responseValue))
            {
                return;
            }
        }

        // The session is marked unlocked before navigating away.
        sessionManager.ScreenIsUnlocked();
        await navigator.NavigateBackAsync(this);
    }

    /// <summary>
    /// Pressing the selector has no effect on the lock screen.
    /// </summary>
    public Task SelectorPressedShort(DependencyObject? focusItem)
    {
        return Task.CompletedTask;
    }

    public Task SelectorPressedLong(DependencyObject? focusItem)
    {
        return Task.CompletedTask;
    }
}

using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.ViewModels;

/// <summary>
/// Shown on a remote unit that can't reach its main unit.
/// </summary>
/// <remarks>
/// "Not now" is a timed dismiss, kept in a static field so it survives navigating
/// away and back. See <see cref="dismissedUntilUtc"/>.
/// </remarks>
public class MainUnitUnreachableViewModel : BaseViewModel, IBlockingView
{
    /// <summary>
    /// Length of the window in which IsDismissed stays true after "Not now" or a local sign-in.
    /// </summary>
    private static readonly TimeSpan DismissFor = TimeSpan.FromMinutes(1);

    /// <summary>
    /// MinValue means no dismiss yet, so IsDismissed starts out false.
    /// </summary>
    private static DateTime dismissedUntilUtc = DateTime.MinValue;

    private readonly ILocalOperations localOperations;

    private string reason = string.Empty;

    public MainUnitUnreachableViewModel(
        ILogger<MainUnitUnreachableViewModel> logger,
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
        ILocalOperations localOperations)
        : base(logger, scheduler, ioManager, configManager, portOperationManager, sessionManager, storageManager, menuFocusManager, menuManager, outputManager, navigator)
    {
        this.localOperations = localOperations;

        MainUnitAddress = configManager.CurrentHostConfig.MainUnitAddress ?? string.Empty;

        DismissCommand = new AsyncRelayCommand(OnDismiss);
        SignInLocallyCommand = new AsyncRelayCommand(OnSignInLocally);

        // Reads the current error right away, since the subscription below only delivers later
        // changes; a null error shows the waiting text.
        Reason = sessionManager.MainUnitLastError.Value ?? "Waiting for the Main Unit to answer";
        disposables.Add(sessionManager.MainUnitLastError
            .ObserveOn(scheduler)
            .Subscribe(v => Reason = v ?? "Waiting for the Main Unit to answer"));

        // Leave once the remote connection is no longer reported as lost.
        disposables.Add(sessionManager.RemoteConnected
            .Where(v => v != false)
            .ObserveOn(scheduler)
            .Subscribe(_ => this.scheduler.ScheduleAsync(async (s, ct) =>
            {
                await this.navigator.NavigateBackAsync(this);
            })));
    }

    /// <summary>
    /// True while a recent dismiss is still within the dismiss window.
    /// </summary>
    public static bool IsDismissed => DateTime.UtcNow < dismissedUntilUtc;

    public string MainUnitAddress { get; }

    public string Reason
    {
        get => reason;
        private set => SetProperty(ref reason, value);
    }

    public ICommand DismissCommand { get; }
    public ICommand SignInLocallyCommand { get; }

    private async Task OnSignInLocally()
    {
        // Only admins with their own non-default login PIN may sign in locally.
        var users = await localOperations.ListLocalLoginUsers();
        // Admins on the factory default PIN, or with an empty PIN, are left out, so the unit
        // cannot be entered with a PIN it was shipped with.
        var correctPins = users.Where(x => (x.Role?.IsAdmin ?? false) && x.HasPinLogin
                               && !x.UsesDefaultPin
                               && !string.IsNullOrEmpty(x.Pin))
                   .Select(x => x.Pin).ToList();

        if (correctPins.Count == 0)
        {
            // Nobody has set their own admin PIN on this unit - explain why sign-in is unavailable.
            await menuFocusManager.DisplayDialog(this, navigator,
                "Local sign-in",
                "Local sign-in is disabled because this unit's admin PIN is the factory default. " +
                "Set this unit's own admin PIN under Users, or use Forgot PIN, then sign in locally.");
            return;
        }

        var model = new InputPinModel
        {
            Title = "This unit's admin PIN",
            CorrectPins = correctPins,
        };
        var result = await navigator.NavigateRouteForResultAsync<string>(
            this, Routes.InputPin, data: model).AsResult();
        if (!result.IsSome(out var pin))
        {
            return;
        }
        // The PIN screen only checks the PIN against the list; the actual sign-in can still fail,
        // and its error text is shown as it is.
        var error = await sessionManager.TryLogOnLocal(pin);
        if (error != null)
        {
            await menuFocusManager.DisplayDialog(this, navigator, "Local sign-in", error);
            return;
        }
        // Signed in locally: mark the screen dismissed (timed) so it doesn't immediately re-appear.
        dismissedUntilUtc = DateTime.UtcNow.Add(DismissFor);
        await navigator.NavigateBackAsync(this);
    }

    private async Task OnDismiss()
    {
        dismissedUntilUtc = DateTime.UtcNow.Add(DismissFor);
        await navigator.NavigateBackAsync(this);
    }
}

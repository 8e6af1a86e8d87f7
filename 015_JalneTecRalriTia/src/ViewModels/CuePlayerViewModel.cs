/*
 * Backs a panel that sets the cue playback defaults held by the storage manager: loop count,
 * master dimmer, and fade in and fade out durations, plus fade-out and stop actions. Each setter
 * opens an InputInteger or InputDecimal dialog through the navigator, writes the returned value to
 * the storage manager and raises a change for the matching description text. SetNavigator has to
 * be called before any setter runs, because the navigator field starts null. A subscription to the
 * storage manager's state changes keeps the dimmer text current until Dispose.
 */
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using Microsoft.Extensions.Logging;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.ViewModels;

[Bindable()]
public class CuePlayerViewModel : ObservableObject, IDisposable
{
	private readonly ILogger log;
    private readonly IStorageManager storageManager;
    private INavigator? navigator;
    private readonly IConfigManager configManager;
    protected List<IDisposable?> disposables = new();

    public CuePlayerViewModel(
        ILogger<CuePlayerViewModel> logger,
        IStorageManager storageManager,
        IConfigManager configManager,
		IScheduler scheduler)
    {
        log = logger;
        this.storageManager = storageManager;
        this.configManager = configManager;
        // Fade-out and stop go straight to the storage manager without a dialog.
        FadeOutCommand = new AsyncRelayCommand(async () => await this.storageManager.FadeOutCue());
        StopCommand = new AsyncRelayCommand(async () => await this.storageManager.StopFilePlayback());
        SetLoopCommand = new AsyncRelayCommand(OnSetLoopCommand);
        SetMasterDimmerCommand = new AsyncRelayCommand(OnSetMasterDimmerCommand);
        SetFadeInCommand = new AsyncRelayCommand(OnSetFadeInCommand);
        SetFadeOutCommand = new AsyncRelayCommand(OnSetFadeOutCommand);

        // Every storage state change re-raises the dimmer text on the scheduler, whatever caused
        // the change.
        disposables.Add(this.storageManager.CurrentStateChanged
			.ObserveOn(scheduler)
			.Subscribe(s =>
			{
				OnPropertyChanged(nameof(MasterDimmerDescription));
			}));
    }

    public void SetNavigator(INavigator navigator)
    {
        this.navigator = navigator;
    }

    public ICommand FadeOutCommand { get; private set; }
    public ICommand StopCommand { get; private set; }
    public ICommand SetLoopCommand { get; private set; }
    public ICommand SetMasterDimmerCommand { get; private set; }
    public ICommand SetFadeInCommand { get; private set; }
    public ICommand SetFadeOutCommand { get; private set; }
    
    public Visibility MasterDimmerVisibility => configManager.CurrentOutputConfig.MasterDimmerAppliedToCues ? Visibility.Visible : Visibility.Collapsed;
    
    /// <summary>
    /// A value of 0 or below reads Forever, 1 reads 1 time, and 5 reads 5 times.
    /// </summary>
    public string LoopDescription => storageManager.DefaultCueLoop > 0
        ? storageManager.DefaultCueLoop == 1 ? "1 time" : $"{storageManager.DefaultCueLoop} times"
        : "Forever";

    /// <summary>
    /// The dimmer is stored as a fraction, and P0 shows it as a whole percentage, so 0.75 reads as
    /// 75 percent.
    /// </summary>
    public string MasterDimmerDescription => storageManager.MasterDimmer.ToString("P0");

    /// <summary>
    /// Milliseconds become seconds with one decimal place, so 2500 reads 2.5 s.
    /// </summary>
    public string FadeInDescription => $"{TimeSpan.FromMilliseconds(storageManager.DefaultCueFadeInDurationMS).TotalSeconds:N1} s";

    public string FadeOutDescription => $"{TimeSpan.FromMilliseconds(storageManager.DefaultCueFadeOutDurationMS).TotalSeconds:N1} s";

    private async Task OnSetLoopCommand()
    {
        InputIntegerModel model = new InputIntegerModel
        {
            Title = "Loop (0 = forever)", InitialValue = storageManager.DefaultCueLoop, MinValue = 0, MaxValue = 100,
        };
        
        var result = await navigator.NavigateRouteForResultAsync<int?>(this, "InputInteger", Qualifiers.Dialog, model, default).AsResult();
        // Only a returned value counts. A cancelled dialog leaves the loop count unchanged and
        // nothing is saved.
        if (result.IsSome(out var v))
        {
	        storageManager.DefaultCueLoop = v.Value;
	        OnPropertyChanged(nameof(LoopDescription));
	        await storageManager.SaveSystemState();
        }
    }

    private async Task OnSetMasterDimmerCommand()
    {
	    // The dialog works in whole percent, and the cast truncates, so a dimmer of 0.756 opens as
	    // 75.
	    InputIntegerModel model = new InputIntegerModel
	    {
		    Title = "Master Dimmer", InitialValue = (int)(storageManager.MasterDimmer * 100), MinValue = 0, MaxValue = 100,
		    RealtimeUpdateAction = v =>
		    {
			    // The value is applied on every change while the dialog is open, so 40 sets the
			    // dimmer to 0.4 at once, and a null value sets it to 0.
			    storageManager.MasterDimmer = (double)v.GetValueOrDefault() / 100;
		    }
	    };
        
	    // The result is ignored because the value was already applied live, so closing the dialog
	    // keeps whatever value was last shown.
	    await navigator.NavigateRouteForResultAsync<int?>(this, "InputInteger", Qualifiers.Dialog, model, default).AsResult();
	    OnPropertyChanged(nameof(MasterDimmerDescription));
    }

    private async Task OnSetFadeInCommand()
    {
	    InputDecimalModel model = new InputDecimalModel
	    {
		    Title = "Fade IN Duration", InitialValue = storageManager.DefaultCueFadeInDurationMS / (double)1000, MinValue = 0, MaxValue = 10, StepSize = .1, DecimalPlaces = 1, Units = "s"
	    };
        
	    var result = await navigator.NavigateRouteForResultAsync<double?>(this, "InputDecimal", Qualifiers.Dialog, model, default).AsResult();
	    if (result.IsSome(out var v))
	    {
		    // Seconds are converted back to milliseconds and truncated by the cast, so 1.5 becomes
		    // 1500.
		    storageManager.DefaultCueFadeInDurationMS = (int)(v.Value * 1000);
		    OnPropertyChanged(nameof(FadeInDescription));
	    }
    }

    private async Task OnSetFadeOutCommand()
    {
	    InputDecimalModel model = new InputDecimalModel
	    {
		    Title = "Fade OUT Duration", InitialValue = storageManager.DefaultCueFadeOutDurationMS / (double)1000, MinValue = 0, MaxValue = 10, StepSize = .1, DecimalPlaces = 1, Units = "s"
	    };
        
	    var result = await navigator.NavigateRouteForResultAsync<double?>(this, "InputDecimal", Qualifiers.Dialog, model, default).AsResult();
	    if (result.IsSome(out var v))
	    {
		    storageManager.DefaultCueFadeOutDurationMS = (int)(v.Value * 1000);
		    OnPropertyChanged(nameof(FadeOutDescription));
	    }
    }

    public void Dispose()
    {
	    // Clearing the list after disposal makes a second Dispose call a no-op.
	    disposables.ForEach(x => x.Dispose());
	    disposables.Clear();
    }
}

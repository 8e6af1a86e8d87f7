/*
 * Exposes master dimmer and default fade duration controls, reading and writing both values
 * through the storage manager. Two commands open numeric input dialogs through a navigator that
 * SetNavigator has to provide first, and two fade the master dimmer straight to 0 or to 1. The
 * dimmer text is refreshed when the storage manager reports a state change, and Dispose ends that
 * subscription.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Data;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Input;
using Uno.Extensions.Navigation;
namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class PresetPlayerViewModel : ObservableObject, IDisposable
{
    private readonly ILogger log;
    private readonly IStorageManager storageManager;
    /// <summary>
    /// Null until SetNavigator is called, and both input commands use it.
    /// </summary>
    private Uno.Extensions.Navigation.INavigator? navigator;
    private readonly IConfigManager configManager;
    protected List<IDisposable> disposables = new();

    public PresetPlayerViewModel(Microsoft.Extensions.Logging.ILogger<PresetPlayerViewModel> logger,
                                 IStorageManager storageManager,
                                 IConfigManager configManager,
                                 IScheduler scheduler)
    {
        log = logger;
        this.storageManager = storageManager;
        this.configManager = configManager;

        SetFadeCommand = new AsyncRelayCommand(OnSetFadeCommand);
        SetMasterDimmerCommand = new AsyncRelayCommand(OnSetMasterDimmerCommand);
        FadeToBlackCommand = new AsyncRelayCommand(async () =>
        {
            // The dimmer is a fraction from 0 to 1, which the percent formatting and the division
            // by 100 below also follow.
            await this.storageManager.FadeMasterDimmer(null, 0);
        });
        FadeTo100Command = new AsyncRelayCommand(async () =>
        {
            await this.storageManager.FadeMasterDimmer(null, 1);
        });

        disposables.Add(this.storageManager.CurrentStateChanged.ObserveOn(scheduler).Subscribe(s =>
        {
            base.OnPropertyChanged(nameof(MasterDimmerDescription));
        }));
    }

    public void SetNavigator(Uno.Extensions.Navigation.INavigator navigator)
    {
        this.navigator = navigator;
    }

    public ICommand SetFadeCommand { get; private set; }

    public ICommand SetMasterDimmerCommand { get; private set; }

    public ICommand FadeToBlackCommand { get; private set; }

    public ICommand FadeTo100Command { get; private set; }

    /// <summary>
    /// P0 shows the fraction as a whole percent, so 0.5 is shown as 50 % (the exact text depends on
    /// the culture).
    /// </summary>
    public string MasterDimmerDescription => storageManager.MasterDimmer.ToString("P0");

    /// <summary>
    /// For example, 1500 ms is shown as "1.5 s".
    /// </summary>
    public string FadeDescription => $"{TimeSpan.FromMilliseconds(storageManager.DefaultFadeDurationMS).TotalSeconds:N1} s";

    private async Task OnSetMasterDimmerCommand()
    {
        // The cast truncates: 0.755 gives 75.
        var inputModel = new InputIntegerModel()
        {
            Title = "Master Dimmer",
            InitialValue = (int)(storageManager.MasterDimmer * 100.0),
            MinValue = 0,
            MaxValue = 100,
        };

        // Each value is applied while the dialog is open, with null treated as 0, so the dialog's
        // result is not needed afterwards.
        inputModel.RealtimeUpdateAction = v =>
        {
            storageManager.MasterDimmer = (v ?? 0) / 100.0;
        };

        await navigator!.NavigateRouteForResultAsync<int?>(this, "InputInteger", qualifier: "!", data: inputModel).AsResult();
        base.OnPropertyChanged(nameof(MasterDimmerDescription));
    }

    private async Task OnSetFadeCommand()
    {
        var inputModel = new InputDecimalModel()
        {
            Title = "Fade Duration",
            InitialValue = storageManager.DefaultFadeDurationMS / 1000.0,
            MinValue = 0,
            MaxValue = 10,
            StepSize = 0.1,
            DecimalPlaces = 1,
            Units = "s",
        };

        var result = await navigator!.NavigateRouteForResultAsync<double?>(this, "InputDecimal", qualifier: "!", data: inputModel).AsResult();
        // Only a confirmed value is stored, for example 2.5 s as 2500 ms; otherwise the duration
        // is left unchanged.
        if (result.IsSome(out var value)) 
        {
            storageManager.DefaultFadeDurationMS = (int)(value!.Value * 1000);
            base.OnPropertyChanged(nameof(FadeDescription));
        }
    }

    public void Dispose()
    {
        disposables.ForEach(x => x.Dispose());
        disposables.Clear();
    }
}

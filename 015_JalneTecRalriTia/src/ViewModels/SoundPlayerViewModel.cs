/*
 * Backs the sound playback settings. The fade-out and stop commands call the storage manager
 * directly. Four set commands open integer or decimal input dialogs through a navigator that
 * SetNavigator must supply before any of them runs. The description properties format storage
 * manager values for display, and each setter raises a change notification for its own
 * description. MasterVolumeDescription is also refreshed on every storage-manager state change,
 * observed on the given scheduler. Dispose ends that subscription.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Data;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class SoundPlayerViewModel : ObservableObject, IDisposable
{
	private readonly ILogger log;
	private readonly IStorageManager storageManager;
	private INavigator navigator;
	private readonly IConfigManager configManager;
	/// <summary>
	/// Holds the subscriptions that Dispose releases.
	/// </summary>
	protected List<IDisposable> disposables = new();

	public SoundPlayerViewModel(ILogger<SoundPlayerViewModel> logger, IStorageManager storageManager, IConfigManager configManager, IScheduler scheduler)
	{
		log = logger;
		this.storageManager = storageManager;
		this.configManager = configManager;

		FadeOutCommand = new AsyncRelayCommand(async () => await this.storageManager.FadeOutSound());
		StopCommand = new AsyncRelayCommand(async () => await this.storageManager.StopSoundPlayback());
		SetLoopCommand = new AsyncRelayCommand(OnSetLoopCommand);
		SetMasterVolumeCommand = new AsyncRelayCommand(OnSetMasterVolumeCommand);
		SetFadeInCommand = new AsyncRelayCommand(OnSetFadeInCommand);
		SetFadeOutCommand = new AsyncRelayCommand(OnSetFadeOutCommand);

		// ObserveOn raises the notification on the injected scheduler, whichever thread reported
		// the state change.
		disposables.Add(this.storageManager.CurrentStateChanged.ObserveOn(scheduler).Subscribe(s =>
		{
			OnPropertyChanged(nameof(MasterVolumeDescription));
		}));
	}

	/// <summary>
	/// The navigator field stays unset until this is called, and all four set commands go through
	/// it.
	/// </summary>
	public void SetNavigator(INavigator navigator) => this.navigator = navigator;

	public ICommand FadeOutCommand { get; private set; }

	public ICommand StopCommand { get; private set; }

	public ICommand SetLoopCommand { get; private set; }

	public ICommand SetMasterVolumeCommand { get; private set; }

	public ICommand SetFadeInCommand { get; private set; }

	public ICommand SetFadeOutCommand { get; private set; }

	/// <summary>
	/// For example, 0 or any negative value gives "Forever", 1 gives "1 time" and 3 gives "3
	/// times".
	/// </summary>
	public string LoopDescription => storageManager.DefaultSoundLoop <= 0 ? "Forever" : storageManager.DefaultSoundLoop == 1 ? "1 time" : $"{storageManager.DefaultSoundLoop} times";

	/// <summary>
	/// P0 shows the fraction as a whole percent in the current culture, so 0.75 shows as 75
	/// percent.
	/// </summary>
	public string MasterVolumeDescription => storageManager.MasterVolume.ToString("P0");

	/// <summary>
	/// The value is stored in milliseconds and shown in seconds with one decimal, so 1500 becomes
	/// "1.5 s" (the decimal separator follows the culture).
	/// </summary>
	public string FadeInDescription => $"{TimeSpan.FromMilliseconds(storageManager.DefaultSoundFadeInDurationMS).TotalSeconds:N1} s";

	public string FadeOutDescription => $"{TimeSpan.FromMilliseconds(storageManager.DefaultSoundFadeOutDurationMS).TotalSeconds:N1} s";

	private async Task OnSetLoopCommand()
	{
		var data = new InputIntegerModel { Title = "Loop (0 = forever)", InitialValue = storageManager.DefaultSoundLoop, MinValue = 0, MaxValue = 100 };
		// Only a returned value is applied; a cancelled dialog leaves the loop count unchanged.
		// After storing it, this handler saves the system state.
		var result = await navigator.NavigateRouteForResultAsync<int?>(this, "InputInteger", qualifier: Qualifiers.Dialog, data: data).AsResult();
		if (result.IsSome(out var value))
		{
			storageManager.DefaultSoundLoop = value.Value;
			OnPropertyChanged(nameof(LoopDescription));
			await storageManager.SaveSystemState();
		}
	}

	private async Task OnSetMasterVolumeCommand()
	{
		var data = new InputIntegerModel
		{
			Title = "Master Volume",
			InitialValue = (int)(storageManager.MasterVolume * 100),
			MinValue = 0,
			MaxValue = 100,
			RealtimeUpdateAction = v => storageManager.MasterVolume = (v ?? 0) / 100.0
		};
		await navigator.NavigateRouteForResultAsync<int?>(this, "InputInteger", qualifier: Qualifiers.Dialog, data: data).AsResult();
		OnPropertyChanged(nameof(MasterVolumeDescription));
	}

	private async Task OnSetFadeInCommand()
	{
		// The dialog edits seconds from 0 to 10 in 0.1 steps.
		var data = new InputDecimalModel { Title = "Fade IN Duration", InitialValue = storageManager.DefaultSoundFadeInDurationMS / 1000.0, MinValue = 0, MaxValue = 10, StepSize = 0.1, DecimalPlaces = 1, Units = "s" };
		var result = await navigator.NavigateRouteForResultAsync<double?>(this, "InputDecimal", qualifier: Qualifiers.Dialog, data: data).AsResult();
		if (result.IsSome(out var value))
		{
			// Seconds are converted back to milliseconds and truncated, so 1.5 becomes 1500.
			storageManager.DefaultSoundFadeInDurationMS = (int)(value.Value * 1000);
			OnPropertyChanged(nameof(FadeInDescription));
		}
	}

	private async Task OnSetFadeOutCommand()
	{
		var data = new InputDecimalModel { Title = "Fade OUT Duration", InitialValue = storageManager.DefaultSoundFadeOutDurationMS / 1000.0, MinValue = 0, MaxValue = 10, StepSize = 0.1, DecimalPlaces = 1, Units = "s" };
		var result = await navigator.NavigateRouteForResultAsync<double?>(this, "InputDecimal", qualifier: Qualifiers.Dialog, data: data).AsResult();
		if (result.IsSome(out var value))
		{
			// Same conversion as fade-in, for example 2.3 seconds becomes 2300 ms, subject to
			// floating-point truncation.
			storageManager.DefaultSoundFadeOutDurationMS = (int)(value.Value * 1000);
			OnPropertyChanged(nameof(FadeOutDescription));
		}
	}

	public void Dispose()
	{
		// The list is cleared after disposing, so a second Dispose call does nothing.
		disposables.ForEach(x => x.Dispose());
		disposables.Clear();
	}
}

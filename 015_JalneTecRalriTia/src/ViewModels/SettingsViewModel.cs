/*
 * Shows one level of a settings tree. The constructor takes the populator's current SettingsList,
 * copies its items into an observable collection and gives each item a callback that refreshes
 * every item plus the optional visibility hook. Items flagged AutoUpdate are refreshed on each
 * tick of the base class's 100 ms subject, and NeedsFastTick reports whether any such item exists.
 * Back either repopulates the parent list and opens it in a new SettingsViewModel, or leaves the
 * settings pages.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Data;
using Uno.Extensions.Navigation;
using Uno.Extensions.Navigation.UI;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class SettingsViewModel : BaseViewModel
{
	private SettingsListPopulator? parent;
	private readonly SettingsList autoUpdateList;
	public ObservableCollection<SettingItem> SettingItems { get; } = new();

	public SettingsViewModel(ILogger<SettingsViewModel> logger, IScheduler scheduler, IIoManager ioManager, IMyNavigator navigator, IConfigManager configManager, PortOperationManager portOperationManager, IStorageManager storageManager, ISessionManager sessionManager, IMenuFocusManager menuFocusManager, IMenuManager menuManager, IOutputManager outputManager, SettingsListPopulator settingsListPop)
		: base(
			logger, scheduler, ioManager, configManager, portOperationManager, sessionManager, storageManager, menuFocusManager,
			menuManager,
			outputManager,
			navigator)
	{
		BackCommand = new AsyncRelayCommand(OnBack);

		var settingsList = settingsListPop.Current;
		SettingItems.Clear();
		foreach (var item in settingsList.Items)
		{
			SettingItems.Add(item);
			// Any single item can trigger RefreshValues, which refreshes all items, not just the
			// caller.
			item.RefreshAllValues = RefreshValues;
		}

		Title = settingsList.Title;
		SubTitle = settingsList.SubTitle;
		// The path is resolved once and cached on the populator. For example, if neither the
		// populator nor the session has a path and Title is "Audio", then "Audio" is stored on the
		// populator and later view models built from it reuse it.
		ActivityPath = settingsListPop.ActivityPath ?? (settingsListPop.ActivityPath = sessionManager.ActivityPath ?? settingsList.Title);
		parent = settingsList.Parent;
		// The list is disposed together with this view model's other subscriptions.
		disposables.Add(settingsList);
		autoUpdateList = settingsList;
		disposables.Add(timer100msSubject.Subscribe(_ =>
		{
			foreach (var item in settingsList.Items)
			{
				if (!item.AutoUpdate)
					continue;
				item.RefreshValue();
			}
		}));
	}

	/// <summary>
	/// autoUpdateList is the same list the timer subscription walks, so this matches the items that
	/// actually refresh.
	/// </summary>
	protected override bool NeedsFastTick => autoUpdateList.Items.Any(x => x.AutoUpdate);

	public Action? RefreshVisibility { get; set; }

	public string Title { get; }

	public string ActivityPath { get; }

	public string? SubTitle { get; set; }

	private async Task OnBack()
	{
		if (parent != null)
		{
			// The parent is repopulated only when it has a Getter; either way it is passed as data
			// to a fresh SettingsViewModel.
			if (parent.Getter is not null)
				await parent.Populate();
			await navigator.NavigateViewModelAsync<SettingsViewModel>(this, data: parent);
		}
		else
		{
			await navigator.NavigateBackOrHomeAsync(this);
		}
	}

	private void RefreshValues()
	{
		foreach (var settingItem in SettingItems)
		{
			settingItem.RefreshValue();
		}
		RefreshVisibility?.Invoke();
	}
}

/*
 * Presents the configuration manager's issues as a list, with a subtitle chosen by severity and an
 * optional button that opens the issue page of the web UI. Everything is computed once in the
 * constructor, so issues raised later are not shown until a new instance is built. A long selector
 * press runs BackCommand, which navigates back or home, and a short press does nothing.
 */
using System.Linq;
using System.Reactive.Concurrency;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Helpers;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Input;
using MenuManager = JalneTec.RalriTia.Services.MenuManager;

namespace JalneTec.RalriTia.ViewModels;

[Bindable()]
public class ConfigIssueViewModel : BaseViewModel, IItemSelector
{
    private readonly IWebServerInfo webServerInfo;

	public ConfigIssueViewModel(
		ILogger<ConfigIssueViewModel> logger,
		IScheduler scheduler,
		IIoManager ioManager,
		IMyNavigator navigator,
		IConfigManager configManager,
		PortOperationManager portOperationManager,
        ISessionManager sessionManager,
        IStorageManager storageManager,
        IMenuManager menuManager,
        IOutputManager outputManager,
        IMenuFocusManager menuFocusManager,
        IWebServerInfo webServerInfo)
		: base(logger, scheduler, ioManager, configManager, portOperationManager, sessionManager, storageManager, menuFocusManager, menuManager, outputManager, navigator)
	{
        this.webServerInfo = webServerInfo;
		BackCommand = new AsyncRelayCommand(() => this.navigator.NavigateBackOrHomeAsync(this));
		ConfigIssues = this.configManager.ConfigIssues.Select(x => new ConfigIssueModel(x)).ToList();
		// The button is shown only when serious issues exist and the IO manager reports that a
		// browser can be opened.
		OpenWebUiDetailsVisibility = this.configManager.HasSeriousConfigIssues && BaseIoManager.CanOpenBrowser ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;

		var hasCritical = this.configManager.ConfigIssues.Any(x => x.Severity == BusinessObject.IssueSeverities.Critical);
		// This is true for any issue whose severity is not Seriously, Critical included. Because
		// Critical is tested first, this branch only decides the subtitle when no Critical issue
		// exists.
		var hasWarning = this.configManager.ConfigIssues.Any(x => x.Severity != BusinessObject.IssueSeverities.Seriously);
		// With no issues, or only Seriously ones, neither branch runs and SubTitle stays null,
		// which hides it through SubTitleVisibility.
		if (hasCritical)
		{
			SubTitle = "Some checks failed. Items marked Critical need attention.";
		}
		else if (hasWarning)
		{
			SubTitle = "Running normally. The items below are optional until you use those features.";
		}

		OpenWebUIDetailsCommand = new RelayCommand(OpenWebUIDetails);

        log.LogInformation("ConfigIssueViewModel created");
	}

	public string? SubTitle { get; set; }
	public Visibility SubTitleVisibility => string.IsNullOrEmpty(SubTitle) ? Visibility.Collapsed : Visibility.Visible;
	public IList<ConfigIssueModel> ConfigIssues { get; private set; }
    public Visibility OpenWebUiDetailsVisibility { get; private set; }
    public ICommand OpenWebUIDetailsCommand { get; private set; }

	private void OpenWebUIDetails()
	{
		// Opens the web UI at its config issues path, located through the injected web server
		// info.
		BaseIoManager.OpenWebUi(this.webServerInfo, "/configissues");
	}

	public Task SelectorPressedShort(DependencyObject focusItem)
    {
        return Task.CompletedTask;
    }

    public Task SelectorPressedLong(DependencyObject focusItem)
    {
        BackCommand.Execute(null);
        return Task.CompletedTask;
    }
}

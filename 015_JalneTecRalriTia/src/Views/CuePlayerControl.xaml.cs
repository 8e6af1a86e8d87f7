/*
 * Builds the cue player view by resolving its logger, focus manager and view model from the app's
 * service container, then binding the view model as data context.
 */
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.Views;

public sealed partial class CuePlayerControl : UserControl
{
    private readonly ILogger log;
    private readonly IMenuFocusManager menuFocusManager;

    public CuePlayerControl(INavigator navigator)
    {
        // GetRequiredService throws if a service is unregistered, so construction fails rather
        // than leaving null fields.
        this.log = App.Host.Services.GetRequiredService<ILoggerFactory>().CreateLogger<CuePlayerControl>();
        InitializeComponent();
        this.menuFocusManager = App.Host.Services.GetRequiredService<IMenuFocusManager>();
    	CuePlayerViewModel vm = App.Host.Services.GetRequiredService<CuePlayerViewModel>();
        // The navigator is set before the view model becomes the DataContext, so bindings only
        // ever see a view model that already has it.
        vm.SetNavigator(navigator);
    	this.DataContext = vm;
    }
}

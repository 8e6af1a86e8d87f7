/*
 * Resolves a logger, a menu focus manager and a view model from the app host's services, gives the
 * view model the navigator passed in, then binds it as DataContext.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Views;

public sealed partial class PresetPlayerControl : Microsoft.UI.Xaml.Controls.UserControl
  {
    private readonly Microsoft.Extensions.Logging.ILogger log;
    private readonly JalneTec.RalriTia.Services.IMenuFocusManager menuFocusManager;

    public PresetPlayerControl(Uno.Extensions.Navigation.INavigator navigator)
    {
        log = App.Host.Services.GetRequiredService<Microsoft.Extensions.Logging.ILoggerFactory>().CreateLogger<PresetPlayerControl>();
        this.InitializeComponent();
        menuFocusManager = App.Host.Services.GetRequiredService<JalneTec.RalriTia.Services.IMenuFocusManager>();

        var viewModel = App.Host.Services.GetRequiredService<JalneTec.RalriTia.ViewModels.PresetPlayerViewModel>();
        // The navigator is attached before DataContext is assigned, so bindings see a view model
        // that already has it.
        viewModel.SetNavigator(navigator);
        DataContext = viewModel;
    }
}

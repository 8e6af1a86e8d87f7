/*
 * Builds the sound player view: resolves a logger, menu focus manager and view model from the
 * host's services, gives the view model the navigator and sets it as data context.
 */
#pragma warning disable

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Views
{
    public sealed partial class SoundPlayerControl : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        private readonly global::Microsoft.Extensions.Logging.ILogger log;
        private readonly global::JalneTec.RalriTia.Services.IMenuFocusManager menuFocusManager;

        public SoundPlayerControl(global::Uno.Extensions.Navigation.INavigator navigator)
        {
            this.log = App.Host.Services.GetRequiredService<global::Microsoft.Extensions.Logging.ILoggerFactory>().CreateLogger<SoundPlayerControl>();

            this.InitializeComponent();

            this.menuFocusManager = App.Host.Services.GetRequiredService<global::JalneTec.RalriTia.Services.IMenuFocusManager>();

            var viewModel = App.Host.Services.GetRequiredService<global::JalneTec.RalriTia.ViewModels.SoundPlayerViewModel>();
            // The navigator is set before the view model becomes DataContext, so bindings attach
            // to an already configured view model.
            viewModel.SetNavigator(navigator);
            DataContext = viewModel;
        }
    }
}

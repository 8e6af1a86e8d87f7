/*
 * Adds no behaviour of its own: the constructor forwards its thirteen services unchanged to
 * BaseMenuViewModel, which provides all of the main screen's logic.
 */
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Microsoft.Extensions.Logging;
using Serilog;
using System.Reactive.Concurrency;
using Uno.Extensions.Toolkit;

namespace JalneTec.RalriTia.ViewModels
{
    /// <summary>
    /// The main screen
    /// </summary>
    [Bindable]
    public class MenuViewModel : BaseMenuViewModel
    {
        /// <summary>
        /// Differs from the smaller screen only by taking ILogger&lt;MenuViewModel&gt;, so log
        /// entries from here carry this class's category name.
        /// </summary>
        public MenuViewModel(
            ILogger<MenuViewModel> logger,
            IScheduler scheduler,
            IIoManager ioManager,
            PortOperationManager portOperationManager,
            IMyNavigator navigator,
            Menu menu,
            IConfigManager configManager,
            IStorageManager storageManager,
            ISessionManager sessionManager,
            IMenuManager menuManager,
            IOutputManager outputManager,
            IThemeService themeService,
            IMenuFocusManager menuFocusManager)
            : base(logger, scheduler, ioManager, portOperationManager, navigator, menu, configManager, storageManager, sessionManager, menuManager, outputManager, themeService, menuFocusManager)
        {
        }
    }
}

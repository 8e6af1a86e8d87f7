/*
 * Adds no behaviour of its own: the constructor hands its thirteen services unchanged to
 * BaseMenuViewModel, so this screen behaves like the base menu.
 */
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Data;
using Serilog;
using System.Reactive.Concurrency;
using Uno.Extensions.Toolkit;

namespace JalneTec.RalriTia.ViewModels
{
    /// <summary>
    /// The smaller main screen
    /// </summary>
    [Bindable]
    public class MenuSmallViewModel : BaseMenuViewModel
    {
        /// <summary>
        /// The only difference from the base is the ILogger&lt;MenuSmallViewModel&gt; type, which
        /// gives log entries from this screen their own category name.
        /// </summary>
        public MenuSmallViewModel(
            ILogger<MenuSmallViewModel> logger,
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

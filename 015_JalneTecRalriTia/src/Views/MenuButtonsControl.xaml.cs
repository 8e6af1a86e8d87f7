/*
 * A user control that gets a logger and a menu focus manager from the app host's services. When a
 * Card in it is tapped, it logs the card's header and passes the card to the focus manager.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Uno.Toolkit.UI;

namespace JalneTec.RalriTia.Views;

public sealed partial class MenuButtonsControl : UserControl {
    readonly ILogger log;
    readonly Services.IMenuFocusManager menuFocusManager;
    public MenuButtonsControl() {
        log = App.Host.Services.GetRequiredService<ILoggerFactory>().CreateLogger<MenuButtonsControl>();
        this.InitializeComponent();
        this.menuFocusManager = App.Host.Services.GetRequiredService<Services.IMenuFocusManager>();
    }

    private void Card_Tapped(object sender, TappedRoutedEventArgs e) {
        // Taps whose sender is not a Card are ignored.
        if (sender is Card c) {
            log.LogTrace("Tap on card {CardHeader}", c.HeaderContent);
            this.menuFocusManager.FocusItemTapped(c);
        }
    }
}

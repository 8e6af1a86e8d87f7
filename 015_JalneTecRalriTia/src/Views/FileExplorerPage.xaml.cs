/*
 * Runs a page whose focus and selection are handled by a shared menu focus manager, which the
 * constructor resolves from the application host's services along with a logger and a scheduler.
 * The page reports two focus targets and clicks the back button on a long selector press. It
 * scrolls to or centres elements that receive focus, and maps tapped list items to their content
 * control before passing them to the manager.
 */
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Views
{
    public sealed partial class FileExplorerPage : global::Microsoft.UI.Xaml.Controls.Page, global::JalneTec.RalriTia.Services.IFocusableItemsProvider, global::JalneTec.RalriTia.Services.ICanSetFocus, global::JalneTec.RalriTia.Services.IItemSelector
    {

        private readonly global::Microsoft.Extensions.Logging.ILogger log;

        private readonly global::JalneTec.RalriTia.Services.IMenuFocusManager menuFocusManager;

        private readonly global::System.Reactive.Concurrency.IScheduler scheduler;

        public FileExplorerPage()
        {
            this.InitializeComponent();
            this.log = global::Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.GetRequiredService<global::Microsoft.Extensions.Logging.ILoggerFactory>(App.Host.Services).CreateLogger("HomePage");
            this.menuFocusManager = global::Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.GetRequiredService<global::JalneTec.RalriTia.Services.IMenuFocusManager>(App.Host.Services);
            this.scheduler = global::Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.GetRequiredService<global::System.Reactive.Concurrency.IScheduler>(App.Host.Services);
            // This call comes after InitializeComponent because RepeaterScrollViewer is only
            // assigned once the XAML has loaded.
            global::JalneTec.RalriTia.UnoHost.Extensions.ScrollbarTweak.Tweak(this, this.RepeaterScrollViewer);
        }

        public global::System.Collections.Generic.IEnumerable<global::Microsoft.UI.Xaml.DependencyObject> FocusableItems
        {
            get
            {
                // A new list is built on every read, with the footer's back button first and the
                // list container second.
                return new global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.DependencyObject>()
                {
                    this.Footer.BackButton,
                    this.ListContainer,
                };
            }
        }

        public global::System.Threading.Tasks.Task SelectorPressedShort(global::Microsoft.UI.Xaml.DependencyObject focusItem)
        {
            return global::System.Threading.Tasks.Task.CompletedTask;
        }

        public global::System.Threading.Tasks.Task SelectorPressedLong(global::Microsoft.UI.Xaml.DependencyObject focusItem)
        {
            // A long press acts as "back" whichever item has focus.
            this.menuFocusManager.ClickButton(this.Footer.BackButton);
            return global::System.Threading.Tasks.Task.CompletedTask;
        }

        public void SetFocus(global::Microsoft.UI.Xaml.DependencyObject item)
        {
            // Focusing a button named "ReturnButton" first sets the vertical offset to 0 and keeps
            // the horizontal offset and zoom, so the list starts at its top.
            if (item is global::Microsoft.UI.Xaml.Controls.Button buttonItem && buttonItem.Name == "ReturnButton")
            {
                this.RepeaterScrollViewer.ChangeView(null, 0, null);
            }

            if (item is global::Microsoft.UI.Xaml.UIElement uiElement)
            {
                // Any focused UIElement then jumps into view without animation, and the ratio of
                // 0.5 centres it vertically.
                uiElement.StartBringIntoView(new global::Microsoft.UI.Xaml.BringIntoViewOptions { AnimationDesired = false, VerticalAlignmentRatio = 0.5 });
            }
        }

        private void Item_Tapped(object sender, global::Microsoft.UI.Xaml.Input.TappedRoutedEventArgs e)
        {
            // A sender that isn't a ContentControl is swapped for the first ContentControl below
            // it, or failing that above it. If neither exists, the original sender is kept.
            if (sender is not global::Microsoft.UI.Xaml.Controls.ContentControl && sender is global::Microsoft.UI.Xaml.DependencyObject depObject)
            {
                if (global::JalneTec.RalriTia.Extensions.UiControlHelper.FindChild<global::Microsoft.UI.Xaml.Controls.ContentControl>(sender as global::Microsoft.UI.Xaml.DependencyObject, null) is { } innerContainer)
                {
                    sender = innerContainer; 
                }
                else if (global::JalneTec.RalriTia.Extensions.UiControlHelper.FindParent<global::Microsoft.UI.Xaml.Controls.ContentControl>(sender as global::Microsoft.UI.Xaml.DependencyObject) is { } outerContainer)
                {
                    sender = outerContainer; 
                }
            }
            this.log.LogDebug("Item tapped: {Type}", sender.GetType().Name);
            // FocusItemTapped takes a UIElement, so other senders are only logged.
            if (sender is global::Microsoft.UI.Xaml.UIElement element)
            {
                this.menuFocusManager.FocusItemTapped(element);
            }
        }
    }
}

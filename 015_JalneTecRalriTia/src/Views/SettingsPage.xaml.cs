using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.UnoHost.Extensions;
using JalneTec.RalriTia.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Automation.Peers;

using Windows.Foundation;
using Windows.Foundation.Collections;

namespace JalneTec.RalriTia.Views;

public sealed partial class SettingsPage : Page, IFocusableItemsProvider, ICanSetFocus, IItemSelector
{
    private readonly ILogger log;
    private readonly IMenuFocusManager menuFocusManager;
    private IDisposable? valueFlyoutFocusContext;

    private readonly System.Reactive.Concurrency.IScheduler scheduler;
    private readonly ISessionManager sessionManager;
    private bool isMultiOption = false;

    private SettingItem? currentSettingItem;
    private bool firstItemIsHeader = false;

    public SettingsViewModel? ViewModel => DataContext as SettingsViewModel;

    public SettingsPage()
    {
        this.InitializeComponent();
        this.log = App.Host.Services.GetRequiredService<ILoggerFactory>().CreateLogger("HomePage");
        this.menuFocusManager = App.Host.Services.GetRequiredService<IMenuFocusManager>();
        this.scheduler = (System.Reactive.Concurrency.IScheduler)App.Host.Services.GetRequiredService<System.Reactive.Concurrency.IScheduler>();
        this.sessionManager = App.Host.Services.GetRequiredService<ISessionManager>();
        // subscribe to any events here
        this.ListContainer.LayoutUpdated += this.ListContainer_LayoutUpdated;

        // when the DataContext is set, subscribe to SettingsViewModel refresh requests
        this.DataContextChanged += (s, e) =>
        {
            if (e.NewValue is SettingsViewModel vm)
            {
                vm.RefreshVisibility = () => this.UpdateListContainerVisibility();
            }
        };
        this.Tweak(this.RepeaterScrollViewer);
    }

    private void UpdateListContainerVisibility()
    {
        if (this.ListContainer.ItemsSource is System.Collections.IEnumerable genericList)
        {
            int index = 0;
            // Each source item is matched with its element by index, so the ItemsSource order must
            // match the repeater order.
            foreach (var item in genericList.OfType<SettingItem>())
            {
                // FORCE DETECTION: Check if the raw data is a header at position 0
                // This bypasses the "Empty Repeater" bug during the initial LayoutUpdated pass.
                if (index == 0 && item.Type == SettingItem.SettingItemTypes.Header)
                {
                    this.firstItemIsHeader = true;
                }
                // The index is advanced even when no element exists, so later items stay matched
                // with their elements.
                var element = this.ListContainer.TryGetElement(index++);
                if (element != null)
                {
                    // Update the visual visibility
                    element.Visibility =  item.Visibility;

                    // Update the interaction eligibility
                    // We only allow focus on visible Normal items
                    if (item.Type == SettingItem.SettingItemTypes.Header ||
                        item.Type == SettingItem.SettingItemTypes.Info ||
                        item.Type == SettingItem.SettingItemTypes.Text)
                    {
                        element.IsTabStop = false;
                    }
                    else
                    {
                        // Actions and normal items can take focus only while visible, so hidden
                        // settings are skipped by navigation.
                        element.IsTabStop = (item.Visibility == Visibility.Visible);
                    }
                }
            }
        }
    }
    private void ListContainer_LayoutUpdated(object sender, object e)
    {
        this.UpdateListContainerVisibility();
    }

    /// <summary>
    /// Gets the collection of items that can receive input focus, in navigation order.
    /// This is a fallback provider used when a page does not explicitly push a
    /// focusable item list for the active focus scope.
    /// </summary>
    public System.Collections.Generic.IEnumerable<DependencyObject> FocusableItems
    {
        get
        {
            return new List<DependencyObject>
            {
                this.Footer.BackButton,
                this.ListContainer
            };
        }
    }

    /// <summary>
    /// On a short press, opens the popup or the option list of the focused setting,
    /// or activates the focused option of the open option list.
    /// </summary>
    public async Task SelectorPressedShort(DependencyObject? focusItem)
    {
        // Attempt to get data context of focused item
        // clicking on valueFlyout while open will exit without cancelling edit (should save chosen items)
        SettingItem? settingItem = (focusItem as FrameworkElement)?.Tag as SettingItem;
        if (settingItem is not null)
        {
            if (settingItem.Popup is not null)
            {
                if (settingItem.Type == SettingItem.SettingItemTypes.Action ||
                    settingItem.Type == SettingItem.SettingItemTypes.ActionDanger)
                {
                    // This item opens a popup (flyout, dialog, or whatever) to perform an action
                    // Initial activity state is InProgress; the handler records the outcome via sessionManager.RecordActivityComplete(...)
                    var actionPath = GetActivityPath(settingItem.Text);
                    this.sessionManager.ActivityPath = actionPath;
                    this.sessionManager.RecordActivity(actionPath, outcome: ActivityOutcomes.InProgress);

                    await settingItem.Popup.Invoke(this, settingItem); // Allow the setting item to handle its own popup logic
                }
                else
                {
                    // The value is compared before and after the popup so that a change is
                    // recorded only when the popup actually altered it.
                    object? before = settingItem.Value;

                    await settingItem.Popup.Invoke(this, settingItem); // Allow the setting item to handle its own popup logic

                    if (!Equals(before, settingItem.Value))
                    {
                        this.sessionManager.RecordActivity(GetActivityPath(settingItem.Text, "Changed"));
                    }
                }

                return;
            }

            // This test can never pass, since settingItem is already known to be non-null here.
            if (settingItem is null)  // There are no option items for this setting, so nothing to do
            {
                return;
            }

            settingItem.RefreshOptionItems();
            // Without options there is nothing to show, so the flyout is not opened and StartEdit
            // is not called.
            if (settingItem.OptionItems is null  || !settingItem.OptionItems.Any())
            {
                return;
            }
            this.currentSettingItem = settingItem;
            // The edit starts before the flyout opens; cancel and save end it through CancelEdit
            // and CommitEdit.
            settingItem.StartEdit();
            this.isMultiOption = settingItem.IsMultiOption;

            this.log?.LogTrace("Showing ValueFlyout");

            this.ValueFlyout.Items.Clear();
            // The list is rebuilt on every open, and each option's Click is wired to
            // FlyoutItem_Click, which reads the cancel and save items by their string Tag and
            // options by their OptionItem Tag.
            MenuFlyoutItem cancelItem = new MenuFlyoutItem
            {
                Text = $"{settingItem.Text} (select this to cancel) ",
                Icon = AppIcon.CreateFontIcon("x"),
                Tag = "CANCEL"   // special tag to indicate that the cancel action was chosen
            };
            cancelItem.Click += FlyoutItem_Click;
            this.ValueFlyout.Items.Add(cancelItem);
            this.ValueFlyout.Items.Add(new MenuFlyoutSeparator()); // Optional visual grouping
            int? currentIndex = null;
            // Starts at 1 because the cancel item sits at position 0 among MenuFlyoutItems; the
            // separator is excluded from the focus list below, so with options A, B, C and B
            // current, currentIndex is 2.
            int menuIndex = 1; // Track the actual UI position
            foreach (var option in settingItem.OptionItems)
            {
                MenuFlyoutItem menuItem = new MenuFlyoutItem
                {
                    Text = $"{option.Text} ",        // space added ensures icon (checkbox) lines up for this non-iconed item
                    Tag = option
                };
                menuItem.Click += FlyoutItem_Click;
                // Calculate actual menu index (each option + separators before it)
                if (option.IsCurrent)
                {
                    menuItem.Icon = AppIcon.CreateFontIcon("circle-dot");
                    currentIndex = menuIndex;
                }
                this.ValueFlyout.Items.Add(menuItem);
                menuIndex++;
            }
            if (isMultiOption)
            {
                this.ValueFlyout.Items.Add(new MenuFlyoutSeparator());
                var saveItem = new MenuFlyoutItem
                {
                    Text = "Save",
                    Icon = AppIcon.CreateFontIcon("check"),
                    Tag = "SAVE"   // special tag to indicate that the save action was chosen
                };
                saveItem.Click += FlyoutItem_Click;
                this.ValueFlyout.Items.Add(saveItem);
                // In multi-option mode no single option is current, so focus starts at the head of
                // the list rather than on a marked option.
                currentIndex = null;
            }
            this.ValueFlyout.ShowAt(focusItem as FrameworkElement, new FlyoutShowOptions
            {
                Placement = this.ValueFlyout.Items.Count > 5 ? FlyoutPlacementMode.Full : FlyoutPlacementMode.Auto
            });
            // Separators are left out, so the indexes handed to the focus manager count only
            // MenuFlyoutItems, matching menuIndex above.
            var menuItems = this.ValueFlyout.Items.Where(x => x is MenuFlyoutItem);
            // Register the current scope so these items can receive focus.
            this.valueFlyoutFocusContext = this.menuFocusManager.PushFocusableList(
                menuItems,
                currentIndex
            );
        }
        else if (focusItem is MenuFlyoutItem)
        {
            // A hardware press on an open option goes through the same handler as a click. The
            // flyout is hidden only in single-option mode, because multi-option closes through
            // cancel or save.
            this.FlyoutItem_Click(focusItem, new RoutedEventArgs());
            if (!this.isMultiOption)
            {
                this.ValueFlyout.Hide();
            }
        }
    }

    public Task SelectorPressedLong(DependencyObject? focusItem)
    {
        // A long press closes an open option list first, and only goes back when no list is open.
        if (this.ValueFlyout is not null && this.ValueFlyout.IsOpen)
        {
            this.ValueFlyout?.Hide();
        }
        else
        {
            this.menuFocusManager.ClickButton(Footer.BackButton);
        }
        return Task.CompletedTask;
    }

    private void FlyoutItem_Click(object sender, RoutedEventArgs e)
    {
        var flyoutItem = sender as MenuFlyoutItem;
        // String tags only exist on the cancel and save items added above; in single-option mode
        // the cancel item falls through to the OptionItem check, returns, and the flyout then just
        // closes.
        if (flyoutItem?.Tag is string tag && this.isMultiOption)
        {
            if (tag == "CANCEL")
            {
                currentSettingItem!.CancelEdit();
            }
            else if (tag == "SAVE")
            {
                currentSettingItem!.CommitEdit();
                this.sessionManager.RecordActivity(GetActivityPath(currentSettingItem!.Text, "Changed"));
            }
            // Clearing the flag here lets the following Hide or light dismiss get past
            // ValueFlyout_Closing.
            this.isMultiOption = false; // reset flag for next time
            return;
        }
        if (flyoutItem?.Tag is not SettingItem.OptionItem option)
        {
            return;
        }
        this.log?.LogInformation("Option pressed: {OptionText}", option.Text);

        // Read before Pressed() so that choosing the value that is already current records no
        // change in single-option mode.
        bool wasCurrent = option.IsCurrent;
        option.Pressed();

        if (!this.isMultiOption && !wasCurrent && this.currentSettingItem is not null)
        {
            this.sessionManager.RecordActivity(GetActivityPath(currentSettingItem.Text, "Changed"));
        }

        // In multi-option mode the flyout stays open, so the check icon is updated in place to
        // follow the option's toggled state.
        if (this.isMultiOption)
        {
            if (option.IsCurrent)
            {
                flyoutItem.Icon = AppIcon.CreateFontIcon("circle-dot");
            }
            else
            {
                flyoutItem.Icon = null;
            }
        }
    }

    /// <summary>
    /// Brings the focused item into view.
    /// </summary>
    public void SetFocus(DependencyObject? item)
    {
        // List items use ContentControl
        // First item alignment
        if (item is ContentControl contentControl)
        {
            // Logic: Is this actually index 0 in the source collection?
            // This handles cases where LayoutUpdated might have been too early to see a header.
            int index = ListContainer.GetElementIndex(contentControl);
            // The focused element may be the inner ContentControl of a template Grid, so the
            // lookup is retried on its parent.
            if (index == -1 && contentControl.Parent is UIElement parentElement)
            {
                index = ListContainer.GetElementIndex(parentElement);
            }
            if (index == -1)
            {
                // If we still can't find it, the Repeater is 'dead', scroll to absolute top
                var topElement = this.ListContainer.TryGetElement(0);
                if (topElement == null)
                {
                    this.RepeaterScrollViewer.ScrollToVerticalOffset(0);
                }
                else
                {
                    topElement?.StartBringIntoView(new BringIntoViewOptions
                    {
                        AnimationDesired = false,
                        VerticalAlignmentRatio = 0.5
                    });
                }
            }
            else if (index == 1 && firstItemIsHeader)
            {
                // This is the most robust way to handle top-of-list rutting by the virtualizer
                this.ListContainer.TryGetElement(0)?.StartBringIntoView(new BringIntoViewOptions
                {
                    AnimationDesired = false,
                    VerticalAlignmentRatio = 0.5
                });
            }
            else
            {
                contentControl.StartBringIntoView(new BringIntoViewOptions
                {
                    AnimationDesired = false,
                    VerticalAlignmentRatio = 0.5  // This centers the item in the viewport
                });
            }
        }

        // Note - MenuFlyoutItem isn't a ContentControl, so we need separate logic for it
        (item as MenuFlyoutItemBase)?.StartBringIntoView(new BringIntoViewOptions
        {
            AnimationDesired = false
        });
    }

    private string GetActivityPath(params string?[] parts)
    {
        // Activity paths are all of the breadcrumbs
        var segments = new List<string>();
        // The page's breadcrumb comes first, and blank or null parts are dropped, so ("Dimmer",
        // "Changed") under "Setup" becomes "Setup > Dimmer > Changed".
        if (!string.IsNullOrEmpty(this.ViewModel?.ActivityPath))
        {
            segments.Add(this.ViewModel.ActivityPath);
        }
        foreach (var part in parts)
        {
            var trimmed = part?.Trim();
            if (!string.IsNullOrEmpty(trimmed))
            {
                segments.Add(trimmed);
            }
        }
        return string.Join(" > ", segments);
    }

    private void ValueFlyout_Closed(object? sender, object e)
    {
        this.log?.LogTrace("ValueFlyout Closed");
        valueFlyoutFocusContext?.Dispose();
        valueFlyoutFocusContext = null;
        // Items and the current setting are cleared on every close, since the next open rebuilds
        // them.
        this.ValueFlyout.Items.Clear();
        currentSettingItem = null;
    }

    private void ValueFlyout_Closing(FlyoutBase sender, FlyoutBaseClosingEventArgs args)
    {
        // While isMultiOption is set, every close request is refused, so the flyout can only close
        // after FlyoutItem_Click clears the flag on cancel or save.
        if (isMultiOption)
        {
            // multiselect should only close via pressing the cancel or save items
            args.Cancel = true;       // cancel the close operation
        }
    }

    // Clicking on the individual items
    private void Item_Tapped(object sender, TappedRoutedEventArgs e)
    {
        // Taps may arrive on the template Grid, so they are redirected to the focusable
        // ContentControl that holds the Tag.
        if (sender is not ContentControl && sender is DependencyObject)
        {
            var cc = (sender as DependencyObject)?.FindChild<ContentControl>() ?? (sender as DependencyObject)?.FindParent<ContentControl>();
            if (cc is not null)
            {
                sender = cc;
            }
        }
        this.log.LogDebug("Item tapped: {Type}", sender.GetType().Name);
        if (sender is UIElement element)
        {
            this.menuFocusManager.FocusItemTapped(element);
        }
    }

    // manage button press such as for the footer back button or popup buttons by faking a hardware event
    private void Button_Click(object sender, RoutedEventArgs e)
    {
        if (sender is DependencyObject focusItem)
        {
            // so that the menu item will flash, use the SelectorPressedShort function
            this.scheduler.ScheduleAsync((s, ct) => this.SelectorPressedShort(focusItem));
        }
    }
}

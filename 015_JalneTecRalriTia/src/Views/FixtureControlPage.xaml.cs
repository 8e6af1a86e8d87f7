/*
 * Code-behind for a settings page that lists setting items and edits them through a value flyout,
 * driven either by a hardware-style selector (short and long presses) or by pointer clicks. A
 * short press on a setting either runs its own popup on the shared scheduler or fills ValueFlyout
 * with a cancel entry, the setting's options and, for multi-option settings, a save entry. It then
 * pushes those entries to the menu focus manager as a nested focus list. The fields isMultiOption,
 * currentSettingItem and valueFlyoutFocusContext hold the state of one open flyout and are reset
 * when it closes. Item visibility comes from each SettingItem and is copied onto realized list
 * containers after layout passes and when the view model asks.
 */
using Windows.Foundation;

using Microsoft.Extensions.Logging;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.Extensions.DependencyInjection;
using System.Reactive.Concurrency;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Services;

namespace JalneTec.RalriTia.Views;

public sealed partial class FixtureControlPage : Page, IFocusableItemsProvider, ICanSetFocus, IItemSelector
{
    private readonly ILogger log;
    private readonly IMenuFocusManager menuFocusManager;

    /// <summary>
    /// Disposable returned by PushFocusableList for the open flyout; disposed in ValueFlyout_Closed
    /// so the flyout entries stop being a focus list.
    /// </summary>
    private IDisposable? valueFlyoutFocusContext;
    private readonly System.Reactive.Concurrency.IScheduler scheduler;
    public JalneTec.RalriTia.ViewModels.SettingsViewModel? ViewModel => DataContext as JalneTec.RalriTia.ViewModels.SettingsViewModel;
    /// <summary>
    /// True while a multi-option flyout is open. It keeps ValueFlyout_Closing cancelling every
    /// close request until a Cancel or Save entry clears it.
    /// </summary>
    bool isMultiOption = false;
    JalneTec.RalriTia.Models.SettingItem? currentSettingItem;

    public FixtureControlPage()
    {
        this.InitializeComponent();

        this.log = App.Host.Services.GetRequiredService<ILoggerFactory>().CreateLogger("HomePage");
        menuFocusManager = App.Host.Services.GetRequiredService<JalneTec.RalriTia.Services.IMenuFocusManager>();
        scheduler = App.Host.Services.GetRequiredService<System.Reactive.Concurrency.IScheduler>();

        // Only realized containers can be updated, so visibility is copied again after each layout
        // pass to reach containers created while scrolling.
        ListContainer.LayoutUpdated += ListContainer_LayoutUpdated;

        this.DataContextChanged +=  (s, e) =>
        {
            if (e.NewValue is JalneTec.RalriTia.ViewModels.FixtureControlViewModel vm)
            {
                vm.RefreshVisibility = () =>
                {
                    UpdateListContainerVisibility();
                };
            }
        };
        // Registers this page with the focus manager, which then uses FocusableItems, SetFocus and
        // the selector methods.
        menuFocusManager.SetCurrentPage(this);
    }

    private void UpdateListContainerVisibility()
    {
        foreach (var item in ListContainer.Items.OfType<JalneTec.RalriTia.Models.SettingItem>())
        {
            if (ListContainer.ContainerFromItem(item) is UIElement element)
            {
                element.Visibility = item.Visibility;
            }
        }
    }
    private void ListContainer_LayoutUpdated(object? sender, object e)
    {
        UpdateListContainerVisibility();
    }

    /// <summary>
    /// Focus order for the page: the footer back button first, then the settings list.
    /// </summary>
    public IEnumerable<DependencyObject> FocusableItems =>
        new List<DependencyObject> {
			Footer.BackButton,
			ListContainer,
		};

    public Task SelectorPressedShort(DependencyObject focusItem)
    {

        // The setting is read from Content or, failing that, from Tag, so both kinds of container
        // work.
        if (focusItem is ContentControl contentControl
            && (contentControl.Content as JalneTec.RalriTia.Models.SettingItem ?? contentControl.Tag as JalneTec.RalriTia.Models.SettingItem) is JalneTec.RalriTia.Models.SettingItem settingItem)
        {
            if (settingItem.Popup != null)
            {
                // A setting with its own popup skips the value flyout entirely; the popup runs on
                // the scheduler and this method returns without waiting for it.
                scheduler.ScheduleAsync((s, c) =>
                {
                    return settingItem.Popup(this, settingItem);
                });
                return Task.CompletedTask;
            }
            //call the refresh options for settings that need dynamic option lists (e.g. available pixel controls change and networks change)
            settingItem.RefreshOptionItems();

            if (settingItem.OptionItems == null || !settingItem.OptionItems.Any())
            {
                return Task.CompletedTask;
            }
            currentSettingItem = settingItem;
            settingItem.StartEdit();

            isMultiOption = settingItem.IsMultiOption;

            log.LogTrace("Showing ValueFlyout");
            ValueFlyout.Items.Clear();

            MenuFlyoutItem cancelItem = new MenuFlyoutItem();
            cancelItem.Text = settingItem.Text + " (select this to cancel) ";
            cancelItem.Icon = AppIcon.CreateFontIcon("x");
            cancelItem.Tag = "CANCEL";
            cancelItem.Click += FlyoutItem_Click;
            ValueFlyout.Items.Add(cancelItem);

            ValueFlyout.Items.Add(new MenuFlyoutSeparator());

            // Index among MenuFlyoutItems only, since separators are filtered out of the focus
            // list below. The cancel entry is 0, so with options A, B, C and B current,
            // currentIndex is 2 and focus starts on B.
            int? currentIndex = null;
            int index = 1;
            foreach (var option in settingItem.OptionItems)
            {
                var itemToShow = new MenuFlyoutItem()
                {
                    Text = option.Text,
                    Tag = option,
                };
                itemToShow.Click += FlyoutItem_Click;
                if (option.IsCurrent)
                {
                    itemToShow.Icon = AppIcon.CreateFontIcon("circle-dot");
                    currentIndex = index;
                }
                ValueFlyout.Items.Add(itemToShow);
                index++;
            }
            if (isMultiOption)
            {
                ValueFlyout.Items.Add(new MenuFlyoutSeparator());

                var save = new MenuFlyoutItem();
                save.Text = "Save";
                save.Icon = AppIcon.CreateFontIcon("check");
                save.Tag = "SAVE";
                save.Click += FlyoutItem_Click;
                ValueFlyout.Items.Add(save);
                // With a save entry, no option is preselected for focus.
                currentIndex = null;
            }
            ValueFlyout.ShowAt(focusItem as FrameworkElement, new FlyoutShowOptions
            {
                Placement = ValueFlyout.Items.Count > 5 ? FlyoutPlacementMode.Full : FlyoutPlacementMode.Auto,
            });

            var list = ValueFlyout.Items.Where(x => x is MenuFlyoutItem);

            valueFlyoutFocusContext = menuFocusManager.PushFocusableList(list, currentIndex);
        }
        else if (focusItem is MenuFlyoutItem)
        {
            // A selector press on a flyout entry is handled like a click. A Cancel or Save in
            // multi-option mode clears isMultiOption first, so the flyout is hidden afterwards. In
            // single-option mode each entry, including the cancel entry, closes the flyout.
            FlyoutItem_Click(focusItem, new RoutedEventArgs());
            if (!isMultiOption)
            {
                ValueFlyout.Hide();
            }
        }
        return Task.CompletedTask;
    }
    public Task SelectorPressedLong(DependencyObject focusItem)
    {
        // A long press closes an open flyout; otherwise it acts as the back button.
        if (ValueFlyout != null && ValueFlyout.IsOpen)
        {
            ValueFlyout?.Hide();
        }
        else
        {
            menuFocusManager.ClickButton(Footer.BackButton);
        }
        return Task.CompletedTask;
    }
    private void FlyoutItem_Click(object sender, RoutedEventArgs e)
    {
        var item = sender as MenuFlyoutItem;
        // Cancel and Save tags are handled only in multi-option mode. In single-option mode these
        // string tags match neither branch, so the entry does nothing here.
        if (item?.Tag is string tag && isMultiOption)
        {
            //one of the custome items
            if (tag == "CANCEL")
            {
                currentSettingItem!.CancelEdit();
            }
            else if (tag == "SAVE")
            {
                currentSettingItem!.CommitEdit();
            }
            isMultiOption = false;
        }
        else if (item?.Tag is JalneTec.RalriTia.Models.SettingItem.OptionItem option)
        {
            log.LogInformation("Option pressed: {OptionText}", option.Text);
            option.Pressed();
            // In multi-option mode the flyout stays open, so the icon is refreshed to show whether
            // the pressed option is now selected.
            if (isMultiOption)
            {
                if (option.IsCurrent)
                {
                    item.Icon = AppIcon.CreateFontIcon("circle-dot");
                }
                else
                {
                    item.Icon = null;
                }
            }
        }
    }

    public void SetFocus(DependencyObject item)
    {
        (item as UIElement)?.StartBringIntoView(new BringIntoViewOptions { AnimationDesired = false });
        (item as MenuFlyoutItemBase)?.StartBringIntoView(new BringIntoViewOptions { AnimationDesired = false });
    }

    private void ValueFlyout_Closed(object sender, object e)
    {
        log.LogTrace("ValueFlyout Closed");
        // Ends the nested focus list and drops the per-flyout state, so the next short press
        // rebuilds everything from scratch.
        valueFlyoutFocusContext?.Dispose();
        valueFlyoutFocusContext = null;
        ValueFlyout.Items.Clear();
        currentSettingItem = null;
    }

    private void ListView_Clicked(object sender, ItemClickEventArgs e)
    {
        // Maps a tapped data item to its container so pointer taps move focus the same way
        // selector navigation does.
        if (ListContainer.ContainerFromItem(e.ClickedItem) is DependencyObject container)
        {
            menuFocusManager.FocusItemTapped(container);
        }
    }

    private void ValueFlyout_Closing(FlyoutBase sender, FlyoutBaseClosingEventArgs args)
    {
        if (isMultiOption)
        {
            args.Cancel = true;
        }

    }

    /// <summary>
    /// Pointer clicks on a list entry's button run the same short-press path, queued on the
    /// scheduler.
    /// </summary>
    private void Button_Click(System.Object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        if (sender is DependencyObject depObj)
        {
            scheduler.ScheduleAsync(async (s, c) =>
            {
                await SelectorPressedShort(depObj);
                return;
            });
        }
    }
}

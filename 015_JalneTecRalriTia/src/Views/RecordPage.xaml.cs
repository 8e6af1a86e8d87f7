/*
 * Code-behind for the record page: it gives the menu focus manager an ordered list of focusable
 * controls, strips focus visuals from the transport buttons once loaded, and routes taps. A tap on
 * the input mapping container goes to the focus manager, and a tap on a universe item sets the
 * monitored universe on the view model. The view model is read from DataContext, so the universe
 * handler does nothing until a RecordViewModel is bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Input;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.UnoHost.Extensions;
using JalneTec.RalriTia.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using FrameworkElement = Microsoft.UI.Xaml.FrameworkElement;

namespace JalneTec.RalriTia.Views
{
    public sealed partial class RecordPage : Page, IFocusableItemsProvider
    {
        public IEnumerable<DependencyObject> FocusableItems
        {
            get
            {
                
                // A new list is built on each read, in this order, from the footer's back button
                // through to the input mapping container.
                return new List<DependencyObject>()
                {
                    Footer.BackButton,
                    PreviewButton,
                    StopButton,
                    RecordButton,
                    SaveCueButton,
                    SaveSnapshotButton,
                    TestPlayPauseButton,
                    TestRestartButton,
                    LivePreviewCheckBox,
                    ConfigInputButton,
                    ChangeTriggerButton,
                    InputMappingContainer
                };
            }

        }

        readonly IMenuFocusManager menuFocusManager;

        public RecordPage()
        {
            this.InitializeComponent();
            // GetRequiredService throws if no IMenuFocusManager is registered, so constructing the
            // page then fails.
            menuFocusManager = App.Host.Services.GetRequiredService<IMenuFocusManager>();
            this.Tweak(UniverseDataList);
            Loaded += RecordPage_Loaded;
        }

        void RecordPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Deferred to Loaded because RemoveFocusStates reads each button's first visual child;
            // the config, trigger and checkbox controls keep their focus states.
            RemoveFocusStates(PreviewButton);
            RemoveFocusStates(StopButton);
            RemoveFocusStates(RecordButton);
            RemoveFocusStates(SaveCueButton);
            RemoveFocusStates(SaveSnapshotButton);
            RemoveFocusStates(TestPlayPauseButton);
            RemoveFocusStates(TestRestartButton);
        }


        /// <summary>
        /// Null whenever DataContext is not a RecordViewModel.
        /// </summary>
        public RecordViewModel? ViewModel => DataContext as RecordViewModel;

        void InputMappingContainer_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (sender is UIElement ce)
                menuFocusManager.FocusItemTapped(ce);
        }

        void ActiveUniverse_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (ViewModel == null)
                return;

            var ud = (sender as FrameworkElement).DataContext as RecordViewModel.UniverseData;
            if (ud == null)
            {
                // A tapped element without UniverseData as its DataContext clears the selection to
                // -1.
                ViewModel.MonitorUniverseId = -1;
                return;
            }

            ViewModel.MonitorUniverseId = ud.UniverseId;
        }

        /// <summary>
        /// Removes the "FocusStates" visual state group from the root element of the button's template.
        /// </summary>
        private void RemoveFocusStates(Button button)
        {
            // If the first child is not a FrameworkElement, the button is left unchanged.
            if (VisualTreeHelper.GetChild(button, 0) is not FrameworkElement root)
            {
                return;
            }

            var groups = VisualStateManager.GetVisualStateGroups(root);
            // Every group except one named "FocusStates" is copied; for example, groups
            // CommonStates and FocusStates leave only CommonStates, which then replaces the root's
            // collection.
            var kept = new List<VisualStateGroup>(groups.Count);
            for (int i = 0; i < groups.Count; i++)
            {
                if (groups[i].Name != "FocusStates")
                {
                    kept.Add(groups[i]);
                }
            }
            VisualStateManager.SetVisualStateGroups(root, kept);
        }
    }
}

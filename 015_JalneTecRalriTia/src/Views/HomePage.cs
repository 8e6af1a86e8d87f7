/*
 * Home screen page that gets its logger, scheduler, focus manager and lifetime control from the
 * app host, then follows its view model through DataContext changes to wire the logo animation
 * events and signal readiness. On a navigation where the preload flag is set, it uses reflection
 * to have the frame's internal navigation cache cache MenuPage, primes menu icons, and lays out a
 * hidden MenuPage inside the home root. That hidden page is removed later at low dispatcher
 * priority. The page also lists its focusable buttons for the menu focus system and lets callers
 * force a compiled bindings refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.Views
{
    public sealed partial class HomePage : PageBase, IFocusableItemsProvider, INotifyPropertyChanged, IForceBindingsUpdate
    {
        private readonly Microsoft.Extensions.Logging.ILogger log;
        private readonly IMenuFocusManager menuFocusManager;
        private readonly IScheduler scheduler;
        /// <summary>
        /// The view model whose animation events are currently subscribed, kept apart from
        /// ViewModel so the old one can still be unsubscribed after DataContext has changed.
        /// </summary>
        private HomeViewModel animationSource;

        /// <summary>
        /// Reads the DataContext of the root content, not of the page; throws if Content is not a
        /// FrameworkElement and gives null if the context is not a HomeViewModel.
        /// </summary>
        public HomeViewModel ViewModel => (Content as FrameworkElement).DataContext as HomeViewModel;
			
		public event PropertyChangedEventHandler PropertyChanged;
		public void RaisePropertyChanged(string propertyName)
			=> PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		
		public HomePage()
        {
            this.log = App.Host.Services.GetRequiredService<ILoggerFactory>().CreateLogger<HomePage>();
            this.scheduler = App.Host.Services.GetRequiredService<IScheduler>();
            this.menuFocusManager = App.Host.Services.GetRequiredService<IMenuFocusManager>();
			// Captured only by the DataContextChanged handler below.
			var lifetimeControl = App.Host.Services.GetRequiredService<ILifetimeControl>();
            this.InitializeComponent();

            // Handlers move from the old source to the new one, so a replaced view model no longer
            // drives the logo; SetReadyState runs on every change, including one to a null view
            // model.
            this.DataContextChanged += (s, e) =>
            {
                this.RaisePropertyChanged(nameof(this.ViewModel));
                if (this.animationSource != null)
                {
                    this.animationSource.LogoAnimationRequested -= this.ViewModel_LogoAnimationRequested;
                    this.animationSource.LogoAnimationStopRequested -= this.ViewModel_LogoAnimationStopRequested;
                }
                this.animationSource = this.ViewModel;
                if (this.animationSource != null)
                {
                    this.animationSource.LogoAnimationRequested += this.ViewModel_LogoAnimationRequested;
                    this.animationSource.LogoAnimationStopRequested += this.ViewModel_LogoAnimationStopRequested;
                }
				lifetimeControl.SetReadyState();
            };
        }

        protected override void OnNavigatedTo(Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // Once this flag is false the preload is skipped; it is cleared below only after the
            // cache and its method are found.
            if (!navigationPreloadInitOnce)
                return;

            var frame = this.Frame;
            if (frame is null)
                return;

            // If the non-public field or method is not found, the method returns before clearing
            // the flag, so a later visit tries again.
            var cacheField = typeof(Frame).GetField(
                "m_upNavigationCache",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            var cache = cacheField?.GetValue(frame);
            if (cache is null)
                return;

            var cacheMethod = cache.GetType().GetMethod(
                "CacheContent",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            if (cacheMethod is null)
                return;

            // One-shot only: stop before any new native view objects can ever be
            // created by repeated Home visits.
            navigationPreloadInitOnce = false;

            // Passes MenuPage's type so the frame's cache holds its content before the first menu
            // navigation.
            cacheMethod.Invoke(cache, new object?[] { typeof(MenuPage) });

            // The returned task is not awaited; the argument is null when Content is not a Panel.
            JalneTec.RalriTia.Extensions.MenuIconPrimer.PrimeAsync(this.Content as Microsoft.UI.Xaml.Controls.Panel);

            if (this.Content is Microsoft.UI.Xaml.Controls.Panel homeRoot)
            {
                var menuPrimer = new MenuPage();
                // A 1x1, transparent host that ignores hit testing lets the MenuPage go through
                // layout without being seen or taking input.
                var primeHost = new Microsoft.UI.Xaml.Controls.Grid
                {
                    Opacity = 0,
                    IsHitTestVisible = false,
                    Width = 1,
                    Height = 1,
                    HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Left,
                    VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Top
                };
                primeHost.Children.Add(menuPrimer);
                homeRoot.Children.Add(primeHost);
                menuPrimer.UpdateLayout(); // real measure/arrange pass

                // Remove the prime host from the live HomePage tree at low priority once
                // the warm pass has completed.
                this.DispatcherQueue.TryEnqueue(
                    Microsoft.UI.Dispatching.DispatcherQueuePriority.Low,
                    () => homeRoot.Children.Remove(primeHost));
            }
        }

		/// <summary>
		/// Order is the footer back button, then the three action buttons.
		/// </summary>
		public IEnumerable<Microsoft.UI.Xaml.DependencyObject> FocusableItems =>
			[
				this.Footer.BackButton,
				this.OpenWebUiButton,
				this.GettingStartedButton,
				this.ConfigIssueButton
			];


		private void ViewModel_LogoAnimationRequested(object sender, int pauseMS) => this.HomeLogoAnimation.Start(pauseMS);
        private void ViewModel_LogoAnimationStopRequested(object sender, EventArgs e) => this.HomeLogoAnimation.Stop();

        /// <summary>
        /// The null-conditional call makes a tap before any view model is set do nothing.
        /// </summary>
        private void Logo_Tapped(object sender, TappedRoutedEventArgs e) =>
            this.ViewModel?.SetPlayDetailsVisible(true);

        /// <summary>
        /// Focus handling goes to the footer back button, not to the tapped element.
        /// </summary>
        private void PlayerDetails_Tapped(object sender, TappedRoutedEventArgs e) =>
            this.menuFocusManager.FocusItemTapped(this.Footer.BackButton);

        ValueTask IForceBindingsUpdate.ForceBindingsUpdateAsync()
        {
            // Bindings may be null, so the refresh is skipped then; the method always completes
            // synchronously.
            this.Bindings?.Update();
            return ValueTask.CompletedTask;
        }
    }
}

/*
 * Connects the page to a StatusViewModel taken from its root content's DataContext. It
 * re-subscribes to that view model's events whenever the data context changes, passes logo
 * animation start and stop requests to StatusLogoAnimation, and turns the view model's content
 * offsets into a ContentShift scaled to ContentViewbox's rendered size.
 */
using System;
using JalneTec.RalriTia.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;

namespace JalneTec.RalriTia.Views
{
    public sealed partial class StatusPage : PageBase
    {
        private StatusViewModel? viewModel;

        public StatusPage()
        {
            var lifetimeControl = App.Host.Services.GetRequiredService<BusinessObject.Interfaces.ILifetimeControl>();

            this.InitializeComponent();

            // The scale depends on the viewbox's actual size, so every resize recomputes the
            // shift.
            ContentViewbox.SizeChanged += (s, e) => ApplyShift();

            this.DataContextChanged += (s, e) =>
            {
                // Unsubscribing from the previous view model first keeps handlers from doubling up
                // or staying attached to an old instance.
                if (viewModel is not null)
                {
                    viewModel.PropertyChanged -= ViewModel_PropertyChanged;
                    viewModel.LogoAnimationRequested -= ViewModel_LogoAnimationRequested;
                    viewModel.LogoAnimationStopRequested -= ViewModel_LogoAnimationStopRequested;
                }

                // The view model is read from the root content's DataContext, not the page's own.
                viewModel = (this.Content as FrameworkElement)?.DataContext as StatusViewModel;

                if (viewModel is not null)
                {
                    viewModel.PropertyChanged += ViewModel_PropertyChanged;
                    viewModel.LogoAnimationRequested += ViewModel_LogoAnimationRequested;
                    viewModel.LogoAnimationStopRequested += ViewModel_LogoAnimationStopRequested;
                    ApplyShift();
                }

                // Runs on every data context change, even when no StatusViewModel was found.
                lifetimeControl.SetReadyState();
            };
        }

        private void ViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(StatusViewModel.ContentOffsetX) ||
                e.PropertyName == nameof(StatusViewModel.ContentOffsetY))
            {
                ApplyShift();
            }
        }

        private void ViewModel_LogoAnimationRequested(object? sender, int pauseMS)
        {
            StatusLogoAnimation.Start(pauseMS);
        }

        private void ViewModel_LogoAnimationStopRequested(object? sender, EventArgs e)
        {
            StatusLogoAnimation.Stop();
        }

        private void ApplyShift()
        {
            if (viewModel is null) return;
            // For an 800×600 viewbox, the scale is min(0.5, 0.667) = 0.5, so an offset of 100
            // becomes 50. Before layout gives a size, the scale is 1.0.
            var scale = ContentViewbox.ActualWidth > 0 && ContentViewbox.ActualHeight > 0
                ? Math.Min(ContentViewbox.ActualWidth / 1600.0, ContentViewbox.ActualHeight / 900.0)
                : 1.0;
            ContentShift.X = viewModel.ContentOffsetX * scale;
            ContentShift.Y = viewModel.ContentOffsetY * scale;
        }
    }
}

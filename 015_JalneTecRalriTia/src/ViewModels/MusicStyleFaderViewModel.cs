using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml.Data;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.ViewModels
{
    /// <summary>
    /// One of the music style sliders: brightness, excitement or background.
    /// While the operator drags it the music mode is sent previews at most every <see cref="PreviewInterval"/>;
    /// the setting is saved once the drag ends.
    /// </summary>
    [Bindable]
    public sealed class MusicStyleFaderViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// How often a preview is sent while the operator drags
        /// </summary>
        private static readonly TimeSpan PreviewInterval = TimeSpan.FromMilliseconds(100);

        private readonly MusicStyleSlidersViewModel owner;
        private readonly Func<double, double> toLevel;
        private readonly Func<double, double> fromLevel;
        private readonly Func<double, string> describe;
        private readonly Timer previewTimer;
        private double level;
        private bool isDragging;
        private bool moved;
        private DateTime lastPreviewUtc = DateTime.MinValue;

        internal MusicStyleFaderViewModel(
            MusicStyleSlidersViewModel owner,
            string header,
            Func<double, double> toLevel,
            Func<double, double> fromLevel,
            Func<double, string> describe)
        {
            this.owner = owner;
            this.Header = header;
            this.toLevel = toLevel;
            this.fromLevel = fromLevel;
            this.describe = describe;

            // Fires the deferred preview when a drag movement arrived too soon after the last one;
            // starts stopped.
            this.previewTimer = new Timer(
                _ => _ = this.SendPreviewAsync(),
                null,
                Timeout.Infinite,
                Timeout.Infinite);
        }

        public string Header { get; }

        /// <summary>
        /// The slider position, from 0 to 100
        /// </summary>
        public double Level
        {
            get => this.level;
            set
            {
                // Values are clamped to 0-100; an unchanged value sends nothing.
                if (!this.SetProperty(ref this.level, Math.Clamp(value, 0, 100)))
                {
                    return;
                }

                this.OnPropertyChanged(nameof(this.LevelText));

                if (!this.isDragging)
                {
                    return;
                }

                this.moved = true;

                // A preview goes out at most a few times a second while the operator drags
                var wait = PreviewInterval - (DateTime.UtcNow - this.lastPreviewUtc);
                if (wait <= TimeSpan.Zero)
                {
                    _ = this.SendPreviewAsync();
                }
                else
                {
                    this.previewTimer.Change(wait, Timeout.InfiniteTimeSpan);
                }
            }
        }

        /// <summary>
        /// The text describing the current level
        /// </summary>
        public string LevelText => this.describe(this.level);

        /// <summary>
        /// While the operator drags, the background refresh of the panel does not pull the slider about
        /// </summary>
        public bool IsDragging
        {
            get => this.isDragging;
            set
            {
                if (!this.SetProperty(ref this.isDragging, value))
                {
                    return;
                }

                if (value)
                {
                    // A new drag starts unmoved, so a tap alone saves nothing.
                    this.moved = false;
                    return;
                }

                // Cancels a pending preview so it cannot reach the music mode after the saved
                // value.
                this.previewTimer.Change(Timeout.Infinite, Timeout.Infinite);

                // tapping the slider is not a change of the setup
                if (this.moved)
                {
                    _ = this.owner.SendAsync(this, this.fromLevel(this.level), save: true);
                }
            }
        }

        /// <summary>
        /// The level the music mode currently has, shown while the operator is not dragging the slider
        /// </summary>
        internal void SetFromShow(double value)
        {
            // Incoming show values are ignored mid-drag so the slider does not jump under the
            // operator's finger.
            if (this.isDragging)
            {
                return;
            }

            // Rounded to a whole level; out-of-range show values are clamped to 0-100.
            var level = Math.Round(this.toLevel(value));
            if (this.SetProperty(ref this.level, Math.Clamp(level, 0, 100)))
            {
                this.OnPropertyChanged(nameof(this.LevelText));
            }
        }

        /// <summary>
        /// Sends the current level without saving it
        /// </summary>
        private Task SendPreviewAsync()
        {
            // The timestamp is taken before the send, so the interval counts from the start of
            // each preview.
            this.lastPreviewUtc = DateTime.UtcNow;
            return this.owner.SendAsync(this, this.fromLevel(this.level), save: false);
        }

        public void Dispose()
        {
            this.previewTimer.Dispose();
        }
    }
}

/*
 * Keeps three style sliders in step with the running music show. The constructor subscribes to
 * status changes on the scheduler and applies the current status once. A status carrying a show
 * code and a brightness sets the sliders directly; any other status loads the show list from
 * storage and takes its values from the matching show or the first one. Each slider converts
 * between show values and a 0–100 level with its own pair of functions. It reports changes back
 * through SendAsync, which sends only that slider's value for the current show.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.ViewModels
{
    /// <summary>
    /// Three sliders for shaping the running music show: brightness, excitement and background.
    /// The caption names the show being shaped.
    /// A change is saved when the operator stops dragging a slider, not on every movement.
    /// </summary>
    [Bindable]
    public sealed class MusicStyleSlidersViewModel : ObservableObject, IDisposable
    {
        private readonly IMusicModeManager musicModeManager;
        private readonly IStorageManager storageManager;
        private readonly ISessionManager sessionManager;
        private readonly ILogger log;
        private readonly IDisposable statusSubscription;
        /// <summary>
        /// Stays null until a status or a loaded show names a show, and is passed to SetStyleAsync
        /// as it is.
        /// </summary>
        private string? showCode;
        private string showName = string.Empty;

        public MusicStyleSlidersViewModel(
            IMusicModeManager musicModeManager,
            IStorageManager storageManager,
            ISessionManager sessionManager,
            IScheduler scheduler,
            ILogger log)
        {
            this.musicModeManager = musicModeManager;
            this.storageManager = storageManager;
            this.sessionManager = sessionManager;
            this.log = log;

            // The sliders clamp levels to 0–100. Worked values: brightness 0.75 is level 75, shown
            // as "75%". Excitement -0.5 is level 25, shown as "Calmer -0.50"; 0 is level 50, "As
            // built"; so excitement spans -1 to +1. Background 0.15 is level 50, shown as "15%",
            // which caps background at 0.3.
            this.Sliders =
            [
                new MusicStyleFaderViewModel(
                    this,
                    "Brightness",
                    value => value * 100,
                    level => level / 100,
                    level => $"{level:0}%"),
                new MusicStyleFaderViewModel(
                    this,
                    "Excitement",
                    value => (value + 1) * 50,
                    level => (level / 50) - 1,
                    level => System.Math.Round(level) == 50 ? "As built"
                       : level < 50 ? $"Calmer {(level / 50) - 1:0.00}"
                       : $"Wilder +{(level / 50) - 1:0.00}"),
                new MusicStyleFaderViewModel(
                    this,
                    "Background",
                    value => value / 0.3 * 100,
                    level => level / 100 * 0.3,
                    level => $"{(level / 100) * 0.3 * 100:0}%"),
            ];

            // ObserveOn makes ApplyStatus, and the property notifications it raises, run on the
            // scheduler.
            this.statusSubscription = this.musicModeManager.StatusChanged
                .ObserveOn(scheduler)
                .Subscribe(this.ApplyStatus);

            // The current status is applied once at start, so the sliders show values before any
            // change arrives.
            this.ApplyStatus(this.musicModeManager.GetStatus());
        }

        public IReadOnlyList<MusicStyleFaderViewModel> Sliders { get; }

        /// <summary>
        /// These indices match the order in which the constructor built Sliders; ApplyStatus and
        /// SendAsync rely on the same order.
        /// </summary>
        public MusicStyleFaderViewModel BrightnessSlider => this.Sliders[0];
        public MusicStyleFaderViewModel ExcitementSlider => this.Sliders[1];
        public MusicStyleFaderViewModel BackgroundSlider => this.Sliders[2];

        /// <summary>
        /// The caption over the sliders: it names the show being shaped.
        /// </summary>
        public string Caption
            => string.IsNullOrEmpty(this.showName)
            ? "Style"
            : "Style of " + this.showName;

        private void ApplyStatus(MusicModeStatusModel status)
        {
            // Missing excitement or background count as 0, which puts excitement at level 50 ("As
            // built") and background at level 0.
            if (status.ShowCode is not null && status.Brightness.HasValue)
            {
                this.SetShow(status.ShowCode, status.ShowName);
                this.Sliders[0].SetFromShow(status.Brightness.Value);
                this.Sliders[1].SetFromShow(status.Excitement ?? 0);
                this.Sliders[2].SetFromShow(status.Background ?? 0);
                return;
            }

            // The returned task is discarded; LoadShowAsync catches its own errors.
            _ = this.LoadShowAsync(status.ShowCode);
        }

        private async Task LoadShowAsync(string? code)
        {
            try
            {
                var shows = await this.storageManager.ListMusicShows();
                // A null code or a code with no match falls back to the first listed show. An
                // empty list leaves the sliders as they are.
                var show = shows.FirstOrDefault(s => string.Equals(s.Code, code, StringComparison.OrdinalIgnoreCase))
                    ?? shows.FirstOrDefault();
                if (show is null)
                {
                    return;
                }

                this.SetShow(show.Code, show.Name);
                this.Sliders[0].SetFromShow(show.Brightness);
                this.Sliders[1].SetFromShow(show.Excitement);
                this.Sliders[2].SetFromShow(show.Background);
            }
            catch (Exception ex)
            {
                // A failed load is only logged, and the sliders keep their current values.
                this.log.LogDebug(ex, "Music style sliders: loading the show failed");
            }
        }

        /// <summary>
        /// The show code is always updated. The caption falls back to the code when there is no
        /// name, and is re-notified only when the shown name changes.
        /// </summary>
        private void SetShow(string code, string? name)
        {
            this.showCode = code;
            if (this.showName != (name ?? code))
            {
                this.showName = name ?? code;
                this.OnPropertyChanged(nameof(this.Caption));
            }
        }

        internal async Task SendAsync(MusicStyleFaderViewModel slider, double value, bool save)
        {
            // The slider is matched by reference, so exactly one value is set. For example,
            // excitement at level 25 sends (null, -0.5, null).
            double? brightness = (slider == this.Sliders[0]) ? value : null;
            double? excitement = (slider == this.Sliders[1]) ? value : null;
            double? background = (slider == this.Sliders[2]) ? value : null;

            try
            {
                await this.musicModeManager.SetStyleAsync(this.showCode, brightness, excitement, background, save);
                // Only saved changes, which come at the end of a drag, are recorded as activity,
                // under a label such as "Music > Excitement"; previews are not recorded.
                if (save)
                {
                    this.sessionManager.RecordActivity(
                        "Music > " + slider.Header,
                        ActivityOutcomes.Executed);
                }
            }
            catch (Exception ex)
            {
                // The error is logged rather than rethrown, because the sliders discard the
                // returned task.
                this.log.LogWarning(ex, "Music style {Slider} failed: {Message}", slider.Header, ex.Message);
            }
        }

        /// <summary>
        /// Ends the status subscription and then disposes each slider's preview timer.
        /// </summary>
        public void Dispose()
        {
            this.statusSubscription.Dispose();
            foreach (var slider in this.Sliders)
            {
                slider.Dispose();
            }
        }
    }
}

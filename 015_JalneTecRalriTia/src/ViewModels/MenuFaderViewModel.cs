/*
 * Keeps a list of fader strips, makes one of them current for the knob, and cycles the current
 * strip through the switch button or a short press of the selector. A strip added with a timeout
 * becomes the switch-back target. Leaving it arms a one-shot timer whose callback moves onto the
 * scheduler and returns to that strip, unless the current strip is held. Turning the knob,
 * starting a drag or ending one restarts that countdown. Status updates and refreshes go to each
 * strip, and Dispose stops the timer and disposes the strips.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.ViewModels
{
    [Bindable]
    public class MenuFaderViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// The order of this list is the order the switch button cycles through. AddLevelControl
        /// keeps out a second strip with the same Target and TargetCode.
        /// </summary>
        private readonly List<FaderStripViewModel> levelControls = new();
        private readonly IControlSurfaceManager controlSurfaceManager;
        private readonly IScheduler scheduler;
        private readonly ILogger log;

        public string SectionTitle { get; set; } = string.Empty;

        public MenuFaderViewModel(
            IControlSurfaceManager controlSurfaceManager,
            IScheduler scheduler,
            ILogger log)
        {
            this.controlSurfaceManager = controlSurfaceManager;
            this.scheduler = scheduler;
            this.log = log;
            // Moves to the next strip and wraps at the end. With three strips and the last one
            // current, the index goes 2 → 3 → 0. With no current strip, -1 becomes 0, and an empty
            // list does nothing.
            this.SwitchCommand = new RelayCommand(() =>
            {
                if (levelControls.Count == 0)
                {
                    return;
                }

                var index = (currentLevelInfo is null) ? -1 : levelControls.IndexOf(currentLevelInfo);
                index++;
                if (index >= levelControls.Count)
                {
                    index = 0;
                }

                SetCurrent(levelControls[index]);

                // The timer is armed only when the switch lands somewhere other than the
                // switch-back target. Landing on the target, or having no target, disarms any
                // pending countdown.
                if ((switchLevelInfo is not null) && switchTimeout.HasValue && !ReferenceEquals(switchLevelInfo, currentLevelInfo))
                {
                    switchBackTimer.Change(switchTimeout.Value, Timeout.InfiniteTimeSpan);
                    log.LogDebug(
                        "Faders switch to {Fader}; switch-back in {Timeout}",
                        currentLevelInfo?.Header,
                        switchTimeout.Value);
                }
                else
                {
                    switchBackTimer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
                    log.LogDebug("Faders switch to {Fader}; no switch-back", currentLevelInfo?.Header);
                }
            });

            // The timer is created disarmed. The command lambda only reads this field when it
            // runs, after the constructor has assigned it.
            switchBackTimer = new Timer(SwitchBackTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// System.Threading.Timer calls back on a thread-pool thread, so all reads of the current
        /// strip and all property notifications are moved onto the scheduler.
        /// </summary>
        private void SwitchBackTimerCallback(object? state)
        {
            log.LogDebug("Faders switch-back timer fired");
            scheduler.Schedule(() =>
            {
                if (switchLevelInfo is null || ReferenceEquals(currentLevelInfo, switchLevelInfo))
                {
                    log.LogDebug("Faders switch-back: already on {Fader}", currentLevelInfo?.Header);
                    return;
                }

                // Never switch back while the operator is handling the controls
                if (currentLevelInfo?.IsHeld == true)
                {
                    log.LogDebug("Faders switch-back postponed: {Fader} is held", currentLevelInfo.Header);
                    // The countdown restarts with the full timeout, so the check repeats until the
                    // strip is no longer held.
                    ResetSwitchBackTimer();
                    return;
                }

                // Release a hold that is never going to be released
                if (currentLevelInfo?.IsDragging == true)
                {
                    log.LogDebug("Faders {Fader} hold is stale, releasing it", currentLevelInfo.Header);
                    currentLevelInfo.IsDragging = false;
                }

                log.LogDebug("Faders switch-back from {From} to {To}", currentLevelInfo?.Header, switchLevelInfo.Header);
                SetCurrent(switchLevelInfo);
            });
        }

        /// <summary>
        /// Null only until the first strip is added; SetCurrent is only ever given a strip.
        /// </summary>
        private FaderStripViewModel? currentLevelInfo;

        public FaderStripViewModel? Current => currentLevelInfo;

        /// <summary>
        /// Set by AddLevelControl together with the next field; the last strip added with a timeout
        /// wins.
        /// </summary>
        private TimeSpan? switchTimeout;
        private FaderStripViewModel? switchLevelInfo;
        private readonly Timer switchBackTimer;

        /// <summary>
        /// Raises notifications for the properties that are derived from the current strip, so
        /// bindings to header and colours follow the switch.
        /// </summary>
        private void SetCurrent(FaderStripViewModel levelInfo)
        {
            this.currentLevelInfo = levelInfo;

            OnPropertyChanged(nameof(Current));
            OnPropertyChanged(nameof(SwitchHeader));
            OnPropertyChanged(nameof(SliderBackground));
            OnPropertyChanged(nameof(SliderForeground));
        }

        /// <summary>
        /// Shown only with two or more strips, since a single strip has nothing to switch to.
        /// </summary>
        public Microsoft.UI.Xaml.Visibility SwitchButtonVisibility
            => (levelControls.Count > 1) ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;

        public string SwitchHeader => currentLevelInfo?.Header ?? string.Empty;

        /// <summary>
        /// A new gray brush is returned on each read while no strip is current.
        /// </summary>
        public Microsoft.UI.Xaml.Media.Brush SliderBackground
            => currentLevelInfo?.SliderBackground ?? new Microsoft.UI.Xaml.Media.SolidColorBrush(Microsoft.UI.Colors.Gray);
        public Microsoft.UI.Xaml.Media.Brush SliderForeground
            => currentLevelInfo?.SliderForeground ?? new Microsoft.UI.Xaml.Media.SolidColorBrush(Microsoft.UI.Colors.Gray);

        public bool HasLevels => levelControls.Count > 0;

        private bool hasKnobFocus;
        public bool HasKnobFocus
        {
            get => hasKnobFocus;
            set
            {
                if (hasKnobFocus != value)
                {
                    hasKnobFocus = value;
                    OnPropertyChanged(nameof(HasKnobFocus));
                    OnPropertyChanged(nameof(KnobFocusBorderThickness));
                }
            }
        }

        /// <summary>
        /// A uniform border of 2 on each side while the knob has focus, and none otherwise.
        /// </summary>
        public Microsoft.UI.Xaml.Thickness KnobFocusBorderThickness =>
            hasKnobFocus ? new(2) : new(0);

        public void OnStatus(Models.ControlValueStatus status)
        {
            foreach (var levelControl in levelControls)
            {
                levelControl.OnStatus(status);
            }
        }

        /// <summary>
        /// Refreshes the faders that have no control value code yet
        /// </summary>
        public void RefreshTargets()
        {
            foreach (var levelControl in levelControls.Where(x => x.ControlValueCode is null))
            {
                levelControl.Refresh();
            }
        }

        public System.Windows.Input.ICommand SwitchCommand { get; set; }

        /// <summary>
        /// Duplicates compare Target with == and TargetCode case-insensitively, so "abc" and "ABC"
        /// count as the same fader and the second call returns early. The first strip added becomes
        /// current. A non-null switchTimeoutSeconds, for example 30, sets a 30 second timeout and
        /// makes this strip the switch-back target.
        /// </summary>
        public void AddLevelControl(BusinessObject.ContinuousAction action, string header, int? switchTimeoutSeconds, string colorString)
        {
            if (levelControls.Any(x => x.Action.Target == action.Target
                && string.Equals(x.Action.TargetCode, action.TargetCode, StringComparison.OrdinalIgnoreCase)))
            {
                // This fader is already on the screen
                return;
            }

            var levelInfo = new FaderStripViewModel(controlSurfaceManager, action, header, colorString, null, null, false);
            // Starting a drag restarts the countdown, so the strip is not switched away while
            // being touched.
            levelInfo.DragStarted += _ => ResetSwitchBackTimer();
            levelInfo.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName != nameof(FaderStripViewModel.IsDragging))
                {
                    return;
                }

                log.LogDebug("Faders {Fader} held: {IsDragging}", levelInfo.Header, levelInfo.IsDragging);

                if (!levelInfo.IsDragging)
                {
                    // Releasing a drag restarts the countdown, so the full timeout runs from the
                    // moment the operator lets go.
                    ResetSwitchBackTimer();
                }
            };
            levelControls.Add(levelInfo);
            if (currentLevelInfo is null)
            {
                SetCurrent(levelInfo);
            }
            if (switchTimeoutSeconds.HasValue)
            {
                this.switchTimeout = TimeSpan.FromSeconds(switchTimeoutSeconds.Value);
                this.switchLevelInfo = levelInfo;
            }
        }

        // Touching a fader or its switch button (re)starts the switch-back countdown
        private void ResetSwitchBackTimer()
        {
            if (switchTimeout.HasValue)
            {
                switchBackTimer.Change(switchTimeout.Value, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>
        /// Each knob step changes the level by one and restarts the countdown. The countdown
        /// restarts even when there is no strip yet.
        /// </summary>
        public void TurnCCW()
        {
            ResetSwitchBackTimer();
            if (currentLevelInfo is not null)
            {
                currentLevelInfo.Level--;
            }
        }
        public void TurnCW()
        {
            ResetSwitchBackTimer();
            if (currentLevelInfo is not null)
            {
                currentLevelInfo.Level++;
            }
        }

        /// <summary>
        /// A short press does the same as the switch button. The work is synchronous, so an already
        /// completed task is returned.
        /// </summary>
        public Task SelectorPressedShort()
        {
            SwitchCommand.Execute(null);
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            switchBackTimer.Dispose();
            foreach (var levelControl in levelControls)
            {
                levelControl.Dispose();
            }
        }
    }
}

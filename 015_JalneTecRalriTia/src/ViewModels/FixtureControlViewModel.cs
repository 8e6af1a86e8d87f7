/*
 * Lets the user edit a fixture's modifier (intensity, colour channels, multi-range functions and
 * other functions) through a list of setting items, with an optional colour picker. The
 * constructor builds the items from the model and then subscribes in two directions. Modifier
 * changes are pushed to the storage manager for the group members, the single instance or the
 * global control, and red, green and blue are mirrored into the storage properties. Storage state
 * changes pull red, green and blue back into the modifier, but only while this instance is focused
 * and is the most recently constructed one. While Release Control resets modifiers, the
 * suppressModifierUpdates flag stops those resets from being written back.
 */
using Common;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Humanizer;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Uno.Extensions.Navigation;
using Windows.UI;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class FixtureControlViewModel : BaseViewModel
{
    private readonly IFixtureControlSource fixtureControlSource;
    /// <summary>
    /// Serialises the Color setter, so that a colour conversion and the item refresh that follows
    /// it are not interleaved.
    /// </summary>
    private readonly object lockObject = new();
    /// <summary>
    /// Set to true only around the modifier resets in the Release Control actions, so that the
    /// ValueChanged handler skips its storage writes during the reset.
    /// </summary>
    private bool suppressModifierUpdates;
    private FixtureControlModel model;

    public ObservableCollection<SettingItem> SettingItems { get; } = [];

    /// <summary>
    /// Shared by every instance: each constructor stores its own InvokationId here, so only the
    /// last constructed view model passes the check in the CurrentStateChanged handler.
    /// </summary>
    private static volatile int latestInvokationId = 0;




    public FixtureControlViewModel(ILogger<FixtureControlViewModel> logger, IScheduler scheduler, IIoManager ioManager, IMyNavigator navigator, IConfigManager configManager, PortOperationManager portOperationManager, IStorageManager storageManager, ISessionManager sessionManager, IMenuFocusManager menuFocusManager, IMenuManager menuManager, IOutputManager outputManager, IFixtureControlSource fixtureControlSource, FixtureControlModel model) : base(logger, scheduler, ioManager, configManager, portOperationManager, sessionManager, storageManager, menuFocusManager, menuManager, outputManager, navigator)
    {
        this.fixtureControlSource = fixtureControlSource;
        // Completes the model's CompletionSource, if one is set, on the thread pool, and only then
        // navigates back or home.
        BackCommand = new AsyncRelayCommand(async () =>
        {
            await Task.Run(() =>
            {
                this.model.CompletionSource?.SetResult();
            });
            await this.navigator.NavigateBackOrHomeAsync(this);
        });

        // Must run before GetFixtureControlSettings and the subscriptions below, because all of
        // them read this.model.
        this.model = model;

        latestInvokationId = InvokationId;


        var items = GetFixtureControlSettings();

        SettingItems.Clear();

        foreach (var item in items)
        {
            SettingItems.Add(item);

            // Lets any single item trigger a refresh of every item and of the visibility callback.
            item.RefreshAllValues = RefreshValues;

            // Any item value change re-raises Color, so the colour picker follows channel edits
            // made through the list.
            item.ValueChanged?.Subscribe((x) =>
            {
                OnPropertyChanged(nameof(Color));
            });
        }


        Title = model.Title;
        SubTitle = model.SubTitle;

        // Without colour the picker is collapsed and SettingsColumnSpan widens the settings to two
        // columns.
        ColorPickerVisible = this.model.HasColor ? Visibility.Visible : Visibility.Collapsed;

        // Seeds the storage colour values from the current modifier, so the first
        // CurrentStateChanged comparison starts from matching values.
        this.storageManager.FixtureControlRed = model.Modifier.Red;
        this.storageManager.FixtureControlGreen = model.Modifier.Green;
        this.storageManager.FixtureControlBlue = model.Modifier.Blue;

        // p is the name of the changed modifier property. Writes are routed to the group members
        // first, otherwise to the single instance, otherwise to the global control.
        disposables.Add(this.model.Modifier.ValueChanged.Subscribe((p) =>
        {
            if (this.suppressModifierUpdates)
            {
                return;
            }
            if (this.model.GroupMembers != null)
            {
                this.ApplyToGroup(this.model.GroupMembers, p);
            }
            else if (this.model.InstanceId.HasValue)
            {
                this.storageManager.UpdateFixtureControl(this.model.InstanceId.Value, this.model.Modifier, nameof(FixtureControlViewModel), false);
            }
            else
            {
                this.storageManager.UpdateGlobalFixtureControl(this.model.Modifier);
            }

            // Only these three names are mirrored into the storage colour properties; any other
            // property name falls through unchanged.
            switch (p)
            {
                case "Red":
                    this.storageManager.FixtureControlRed = this.model.Modifier.Red;
                    break;
                case "Green":
                    this.storageManager.FixtureControlGreen = this.model.Modifier.Green;
                    break;
                case "Blue":
                    this.storageManager.FixtureControlBlue = this.model.Modifier.Blue;
                    break;
            }

        }));

        // Handled on the injected scheduler. Each channel is compared separately, so only values
        // that really differ are copied into the modifier.
        disposables.Add(this.storageManager.CurrentStateChanged.ObserveOn(this.scheduler).Subscribe((s) =>
        {
            // Ignores storage updates while another view model has focus, or when a newer
            // FixtureControlViewModel has been constructed since this one.
            if (this.menuFocusManager.CurrentViewModel != this || this.InvokationId != latestInvokationId)
            {
                return;
            }

            // Collected across all three channels, so that Color is raised and the items are
            // refreshed once rather than once per channel.
            var changed = false;

            if (s.FixtureControlRed != this.model.Modifier.Red)
            {
                this.model.Modifier.Red = s.FixtureControlRed;
                changed = true;
            }

            if (s.FixtureControlGreen != this.model.Modifier.Green)
            {
                this.model.Modifier.Green = s.FixtureControlGreen;
                changed = true;
            }

            if (s.FixtureControlBlue != this.model.Modifier.Blue)
            {
                this.model.Modifier.Blue = s.FixtureControlBlue;
                changed = true;
            }

            if (changed)
            {
                this.OnPropertyChanged(nameof(Color));
                this.RefreshValues();
            }
        }));
    }

    /// <summary>
    /// Each member decides through ApplyFrom, using the group's other-function ids, whether the
    /// changed property affects it; only members that report true are written to storage.
    /// </summary>
    private void ApplyToGroup(IReadOnlyList<FixtureControlGroupMember> members, string property)
    {
        foreach (var member in members)
        {
            if (member.ApplyFrom(this.model.Modifier, property, model.GroupOtherIds))
            {
                this.storageManager.UpdateFixtureControl(member.InstanceId, member.Modifier, nameof(FixtureControlViewModel), false);
            }
        }
    }

    /// <summary>
    /// Same as the expression overload of GetSettingItem, plus a dialog creator. After each dialog
    /// value is set, the dialog's custom rectangle is repainted with the modifier's resulting
    /// colour. The cast assumes the custom content is the Rectangle made by customContentCreator.
    /// </summary>
    private SettingItem GetColorSettingItem(string key, Expression<Func<FixtureModifier, double>> propExpression, Action<double> setter, Action<object> dialogCreatorAction)
    {
        return SettingItem.Create(this.navigator, key, this.model.Modifier, propExpression, null, null, null, null, null, null,
                (v, s) => v.ToString("P0"), null, null, null,
                (v, d) =>
                {
                    setter(v);
                    if (d is InputIntegerModel m)
                    {
                        ((Rectangle)m.CustomContent!).Fill = new SolidColorBrush(this.model.Modifier.GetColor());
                    }
                }, dialogCreatorAction: dialogCreatorAction);
    }
    /// <summary>
    /// Values show as whole percentages, so 0.5 is shown as "50%".
    /// </summary>
    private SettingItem GetSettingItem(string key, Expression<Func<FixtureModifier, double>> propExpression, Action<double> setter)
    {
        return SettingItem.Create(this.navigator, key, this.model.Modifier, propExpression, null, null, null, null, null, null,
                (v, s) => v.ToString("P0"), null, null, null,
                (v, d) =>
                {
                    setter(v);
                });
    }
    /// <summary>
    /// A function with no stored value has a null getter result, which shows as 0 here.
    /// </summary>
    private SettingItem GetSettingItem(string key, Func<double?> getter, Action<double> setter)
    {
        return SettingItem.Create(this.navigator, key, () => getter() ?? 0,
                v => setter(v), null, null, null, null, null, null,
                (v, s) => v.ToString("P0"), null, null, null,
                (v, d) =>
                {
                    setter(v);
                });
    }
    /// <summary>
    /// Builds the items in a fixed order: intensity, red/green/blue, amber, the whites,
    /// ultraviolet, multi-channel functions, the remaining single functions, and finally a release
    /// action when an instance or group is set.
    /// </summary>
    private List<SettingItem> GetFixtureControlSettings()
    {
        var items = new List<SettingItem>();

        // Gives integer input dialogs a 400 by 30 rounded rectangle, used by the colour items as a
        // live colour preview.
        Action<object> customContentCreator = new((c) =>
        {
            if (c is InputIntegerModel m)
            {
                m.CustomContent = new Rectangle()
                {
                    Width = 400,
                    Height = 30,
                    RadiusX = 5,
                    RadiusY = 5,
                    Fill = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)),
                    Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)),
                };
            }
        });

        var fixtureFunctions = this.model.SingleFunctions;

        // Records functions that already have a dedicated item, so the generic loop further down
        // skips them.
        HashSet<FixtureFunctions> addedFunctions = [];

        // Intensity depends on CanBeDimmed, not on whether an Intensity entry exists in
        // SingleFunctions.
        if (this.model.CanBeDimmed)
        {
            items.Add(SettingItem.Create(this.navigator, "Intensity", this.model.Modifier, (x => x.Intensity), null, null, null, null, null, null,
                (v, s) => v.ToString("P0"), null, null, null,
                (v, d) =>
                {
                    this.model.Modifier.Intensity = v;
                }));

            addedFunctions.Add(FixtureFunctions.Intensity);
        }

        if (fixtureFunctions.Any(x => x.Function == FixtureFunctions.Red))
        {
            items.Add(GetColorSettingItem("Red", x => x.Red, (v) => this.model.Modifier.Red = v, customContentCreator));
            addedFunctions.Add(FixtureFunctions.Red);
        }
        if (fixtureFunctions.Any(x => x.Function == FixtureFunctions.Green))
        {
            items.Add(GetColorSettingItem("Green", x => x.Green, (v) => this.model.Modifier.Green = v, customContentCreator));
            addedFunctions.Add(FixtureFunctions.Green);
        }
        if (fixtureFunctions.Any(x => x.Function == FixtureFunctions.Blue))
        {
            items.Add(GetColorSettingItem("Blue", x => x.Blue, (v) => this.model.Modifier.Blue = v, customContentCreator));
            addedFunctions.Add(FixtureFunctions.Blue);
        }

        if (fixtureFunctions.Any(x => x.Function == FixtureFunctions.Amber))
        {
            items.Add(GetSettingItem("Amber", x => x.Amber, (v) =>
            {
                this.model.Modifier.Amber = v;
            }));
            addedFunctions.Add(FixtureFunctions.Amber);
        }

        if (fixtureFunctions.Any(x => x.Function == FixtureFunctions.White))
        {
            items.Add(GetSettingItem("White", x => x.White, (v) =>
            {
                this.model.Modifier.White = v;
            }));
            addedFunctions.Add(FixtureFunctions.White);
        }

        if (fixtureFunctions.Any(x => x.Function == FixtureFunctions.WarmWhite))
        {
            items.Add(GetSettingItem("Warm White", x => x.WarmWhite, (v) =>
            {
                this.model.Modifier.WarmWhite = v;
            }));
            addedFunctions.Add(FixtureFunctions.WarmWhite);
        }
        if (fixtureFunctions.Any(x => x.Function == FixtureFunctions.CoolWhite))
        {
            items.Add(GetSettingItem("Cool White", x => x.CoolWhite, (v) =>
            {
                this.model.Modifier.CoolWhite = v;
            }));
            addedFunctions.Add(FixtureFunctions.CoolWhite);
        }

        if (fixtureFunctions.Any(x => x.Function == FixtureFunctions.UltraViolet))
        {
            items.Add(GetSettingItem("Ultra Violet", x => x.UltraViolet, (v) =>
            {
                this.model.Modifier.UltraViolet = v;
            }));
            addedFunctions.Add(FixtureFunctions.UltraViolet);
        }

        // Multi-channel functions : one input for the whole function, then a slider
        // per continuous range.
        foreach (var multi in this.model.MultiFunctions)
        {
            // Copied into a local so the closures below capture this function's id rather than the
            // loop variable.
            var multiId = multi.Id;
            var options = new List<InputOption>();
            foreach (var range in multi.ChannelRanges)
            {
                var text = range.Range.Name ?? range.Function.Humanize();
                // Picking an option stores the start value of its range.
                options.Add(new InputOption((double)range.Range.Start, text, null));
            }
            // Without a stored value, use the default range, or else the first one.
            var defaultValue = multi.ChannelRanges.FirstOrDefault(r => r.Range.Default == true)?.Range.Start
                            ?? (double)multi.ChannelRanges.First().Range.Start;

            // The formatter maps the stored value to the range that contains it. For a continuous
            // range 10–20 and a value of 15: (15 − 10) / 10 = 0.5, shown as "Name (50%)". A value
            // that falls in no range is shown as the raw number.
            items.Add(SettingItem.Create(this.navigator, multi.Name ?? multi.Id, () => this.model.Modifier.GetOther(multiId) ?? defaultValue, (v) =>
                {
                    this.model.Modifier.SetOther(multiId, v);
                }, dialogInputOptions: options, formatterFunction: (v, s) =>
                {
                    var value = (byte)v;
                    var range = multi.ChannelRanges.FirstOrDefault(r => value >= r.Range.Start && value <= r.Range.End);
                    if (range != null)
                    {
                        var text = range.Range.Name ?? range.Function.Humanize();
                        if (range.Range.Continuous == true && range.Range.End > range.Range.Start)
                        {
                            var percent = (value - range.Range.Start) / (double)(range.Range.End - range.Range.Start);
                            return $"{text} ({percent:P0})";
                        }
                        return text;
                    }
                    return v.ToString();
                }));

            // One relative slider per continuous range. The getter maps the stored value into 0–1:
            // for range 10–20, a stored value of 15 gives 0.5, and 25 clamps to 1.
            foreach (var range in multi.ChannelRanges.Where(r =>r.Range.Continuous == true && r.Range.End > r.Range.Start))
            {
                var rangeStart = range.Range.Start;
                var rangeEnd = range.Range.End;
                var label = range.Range.Name ?? range.Function.Humanize();
                items.Add(SettingItem.Create(this.navigator, $"  ↳ {label}", () => Math.Clamp(((this.model.Modifier.GetOther(multiId) ?? 0) - rangeStart) / (rangeEnd - rangeStart), 0, 1), (v) =>
                {
                    // The inverse of the getter: for range 10–20, a slider value of 0.5 becomes 10
                    // + 0.5 × 10 = 15, rounded before it is stored.
                    var absolute = rangeStart + v * (rangeEnd - rangeStart);
                    this.model.Modifier.SetOther(multiId, Math.Round(absolute));
                }, null, null, null, null, null, null, (v, s) => v.ToString("P0"), null, () =>
                {
                    var value = this.model.Modifier.GetOther(multiId) ?? 0;
                    return value >= rangeStart && value <= rangeEnd;
                }, null,
                 (v, d) =>
                {
                    var absolute = rangeStart + v * (rangeEnd - rangeStart);
                    this.model.Modifier.SetOther(multiId, Math.Round(absolute));
                }));
            }
        }

        // Adds a generic percentage item for every single function that has no dedicated item yet,
        // stored by function id among the modifier's other values.
        foreach (var fixFunction in fixtureFunctions)
        {
            if (addedFunctions.Contains(fixFunction.Function))
            {
                continue;
            }
            // These five functions never get an item.
            switch (fixFunction.Function)
            {
                case FixtureFunctions.StrobeOpenClose:
                case FixtureFunctions.Control:
                case FixtureFunctions.Sound:
                case FixtureFunctions.Automatic:
                case FixtureFunctions.Manual:
                    continue;
            }

            log.LogDebug("Fixture function: {Function}", fixFunction);

            items.Add(GetSettingItem(fixFunction.Name ?? fixFunction.Function.Humanize(), () => this.model.Modifier.GetOther(fixFunction.Id),
                    (v) =>
                    {
                        this.model.Modifier.SetOther(fixFunction.Id, v);
                    }));
        }

        // For a shared control, offer to release the whole group at once.
        if (this.model.GroupMembers != null)
        {
            var members = this.model.GroupMembers;
            items.Add(SettingItem.CreateAction(this.navigator, "Release Control", async (sender, item) =>
            {
                this.fixtureControlSource.ReleaseFixtureControl(members.Select(x => x.InstanceId).ToList());
                this.suppressModifierUpdates = true;
                this.model.Modifier.Reset();
                foreach (var member in members)
                {
                    member.Modifier.Reset();
                }
                this.suppressModifierUpdates = false;
                this.RefreshValues();
                this.OnPropertyChanged(nameof(Color));
            },
            icon: "eraser"));
        }
        else if (this.model.InstanceId is int instanceId)
        {
            items.Add(SettingItem.CreateAction(this.navigator, "Release Control", async (sender, item) =>
            {
                this.fixtureControlSource.ReleaseFixtureControl([instanceId]);
                this.suppressModifierUpdates = true;
                this.model.Modifier.Reset();
                this.suppressModifierUpdates = false;
                this.RefreshValues();
                this.OnPropertyChanged(nameof(Color));
            },
            icon: "eraser"));
        }

        return items;
    }

    /// <summary>
    /// Derived from the modifier on each read. Setting it converts the picked colour back into the
    /// modifier's channels and refreshes every item.
    /// </summary>
    public Windows.UI.Color Color
    {
        get
        {
            return this.model.Modifier.GetColor();
        }
        set
        {
            try
            {
                lock (this.lockObject)
                {
                    this.model.Modifier.SetFromColor(value);
                    this.RefreshValues();
                }
            }
            catch (Exception e)
            {
                // A failed conversion is logged as a warning and not passed on to the binding, so
                // the modifier keeps whatever state SetFromColor left it in.
                this.log.LogWarning(e, "Failed to set color from color picker: {Message}", e.Message);
            }
        }
    }

    public Visibility ColorPickerVisible { get; }
    /// <summary>
    /// Two columns when there is no colour picker, so the settings take the picker's space.
    /// </summary>
    public int SettingsColumnSpan
    {
        get
        {
            if (!this.model.HasColor)
            {
                return 2;
            }
            return 1;
        }
    }


    /// <summary>
    /// Set from outside. It is invoked after every RefreshValues, so visibility depending on
    /// current values can be re-evaluated.
    /// </summary>
    public Action? RefreshVisibility
    {
        get; set;
    }
    public string Title { get; }
    public string? SubTitle {
        get; set;
    }

    /// <summary>
    /// Re-reads every item's value from its getter. The constructor handlers, the release actions
    /// and the Color setter call it after changing the modifier.
    /// </summary>
    private void RefreshValues()
    {
        foreach (var item in SettingItems)
        {
            item.RefreshValue();
        }
        this.RefreshVisibility?.Invoke();
    }
}

/*
 * Edits an optional time of day with a turn-and-press control. While editing, turning changes the
 * focused hour or minute. Outside edit mode, turning moves focus between items, and a short press
 * steps through the fields. Hour and minute are kept in fields and pushed into Value by
 * UpdateValue, which raises the change notices for the display strings. Focus indices are 1-based
 * here: 1 is the hour, 2 the minute, and 3 and up are further items. The focus manager receives
 * each index minus one.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class InputTimeSpanViewModel : ObservableObject, IItemSelector
{
    private readonly IMenuFocusManager menuFocusManager;

    private bool inEditMode;
    private TimeSpan? value;
    private bool isNull;
    private int hour;
    private int minute;
    private int currentFocusIndex;
    
    public InputTimeSpanViewModel(InputTimeSpanModel model, IMenuFocusManager menuFocusManager)

    {
        this.menuFocusManager = menuFocusManager;
        Title = model.Title;
        HourDownCommand = new RelayCommand(OnHourDown);
        HourUpCommand = new RelayCommand(OnHourUp);
        MinuteDownCommand = new RelayCommand(OnMinuteDown);
        MinuteUpCommand = new RelayCommand(OnMinuteUp);

        AllowNull = model.AllowNull;
        // isNull is set before Value so that UpdateValue sees the right state. For a null initial
        // value, SetProperty finds no change, which leaves hour and minute at 0.
        isNull = !model.InitialValue.HasValue;
        Value = model.InitialValue;
        // Rebuilds Value from hour and minute and drops days and seconds, so an initial 1.02:30:15
        // becomes 02:30:00.
        UpdateValue();
        if (IsNull)
        {
            // A null value starts outside edit mode, with focus on item 4 rather than on the time
            // fields.
            currentFocusIndex = 4;
            inEditMode = false;
            return;
        }
        currentFocusIndex = 1;
        inEditMode = true;
    }

    public string Title { get; }

    public TimeSpan? Value
    {
        get => value;
        set
        {
            if (SetProperty(ref this.value, value))
            {
                isNull = !value.HasValue;
                if (value.HasValue)
                {
                    hour = value.Value.Hours;
                    minute = value.Value.Minutes;
                }
                OnPropertyChanged(nameof(Hour));
                OnPropertyChanged(nameof(Minute));
                OnPropertyChanged(nameof(AmPm));
            }
        }
    }

    private void UpdateValue()
    {
        if (IsNull)
        {
            Value = null;
        }
        else
        {
            Value = new TimeSpan(hour, minute, 0);
        }
    }
    public bool AllowNull { get; }

    public bool IsNull
    {
        get => isNull;
        set
        {
            if (SetProperty(ref isNull, value))
            {
                UpdateValue();
            }
        }
    }

    
    public string Hour
    {
        get
        {
            var d = DateTime.Today;
            d = d.AddHours(hour);
            // "%h" forces the custom 12-hour specifier, because a lone "h" would be read as a
            // standard format. Hour 0 shows "12" and hour 13 shows "1".
            return d.ToString("%h");
        }
    }
    public string Minute => minute.ToString("00");
    public string AmPm
    {
        get
        {
            var d = DateTime.Today;
            d = d.AddHours(hour);
            // The designator comes from the current culture's AM/PM strings, so hour 13 gives "PM"
            // in en-US.
            return d.ToString("tt");
        }
    }

    public ICommand HourDownCommand { get; }
    public ICommand HourUpCommand { get; }
    public ICommand MinuteDownCommand { get; }
    public ICommand MinuteUpCommand { get; }

    public int CurrentFocusIndex
    {
        get => currentFocusIndex;
        set
        {
            SetProperty(ref currentFocusIndex, value);
            // This runs even when the index did not change, so the focus manager and the
            // highlights are refreshed on every set.
            ShowCurrentFocus();
        }
    }

    public void ShowCurrentFocus()
    {
        // Converts the 1-based index to the manager's index, so 1 (the hour) becomes 0.
        menuFocusManager.SetFocusIndex(currentFocusIndex - 1);
        OnPropertyChanged(nameof(HourTextBackground));
        OnPropertyChanged(nameof(MinuteTextBackground));
    }

    public void TurnCCW()
    {
        if (inEditMode)
        {
            // In edit mode on any item past the minute field, turning does nothing.
            switch (CurrentFocusIndex)
            {
                case 1:
                    HourDownCommand.Execute(null);
                    return;

                case 2:
                    MinuteDownCommand.Execute(null);
                    return;
            }
        }
        else
        {
            // Outside edit mode, turning only moves focus, and the index stops at 1.
            if (CurrentFocusIndex > 1)
            {
                CurrentFocusIndex--;
            }
        }
    }

    public void TurnCW()
    {
        if (inEditMode)
        {
            switch (CurrentFocusIndex)
            {
                case 1:
                    HourUpCommand.Execute(null);
                    return;

                case 2:
                    MinuteUpCommand.Execute(null);
                    return;
            }
        }
        else
        {
            // FocusableItemCount is the upper bound of the 1-based index.
            if (CurrentFocusIndex < menuFocusManager.FocusableItemCount)
            {
                CurrentFocusIndex++;
            }
        }
    }

    private void OnHourDown()
    {
        // Hours stop at 0 and 23 without wrapping. At a limit nothing changes, so a null value
        // stays null.
        if (hour > 0)
        {
            hour--;
            // If IsNull was true, its setter already calls UpdateValue. The explicit call covers
            // the case where it was already false.
            IsNull = false;
            UpdateValue();
        }
    }

    private void OnHourUp()
    {
        if (hour < 23)
        {
            hour++;
            IsNull = false;
            UpdateValue();
        }
    }

    private void OnMinuteDown()
    {
        // Minutes wrap between 0 and 59 without carrying into the hour, so 10:00 turned down
        // becomes 10:59.
        if (minute > 0)
        {
            minute--;
        }
        else
        {
            minute = 59;
        }
        IsNull = false;
        UpdateValue();
    }

    private void OnMinuteUp()
    {
        if (minute < 59)
        {
            minute++;
        }
        else
        {
            minute = 0;
        }
        IsNull = false;
        UpdateValue();
    }

    /// <summary>
    /// A new translucent blue brush (alpha 60 of 255) highlights the hour only while it is being
    /// edited. Otherwise the null gives no background.
    /// </summary>
    public Brush? HourTextBackground => inEditMode && CurrentFocusIndex == 1 ? new SolidColorBrush(Windows.UI.Color.FromArgb(60, 0, 0, 255)) : null;

    public Brush? MinuteTextBackground => inEditMode && CurrentFocusIndex == 2 ? new SolidColorBrush(Windows.UI.Color.FromArgb(60, 0, 0, 255)) : null;

    public Task SelectorPressedShort(DependencyObject? focusItem)
    {
        if (CurrentFocusIndex < 3)
        {
            if (inEditMode)
            {
                // A press on the hour moves to the minute. A press on the minute moves to item 3
                // and leaves edit mode.
                CurrentFocusIndex++;
                if (CurrentFocusIndex == 3)
                {
                    inEditMode = false;
                    // The increment refreshed focus while inEditMode was still true, so this
                    // second refresh removes the minute highlight.
                    ShowCurrentFocus();
                }
            }
            else
            {
                // Outside edit mode, a press on the hour or the minute starts editing that field.
                inEditMode = true;
                ShowCurrentFocus();
            }
        }
        else
        {
            // No refresh is needed, because highlights only appear at indices 1 and 2, which this
            // branch never has.
            inEditMode = false;
        }
        return Task.CompletedTask;
    }

    public Task SelectorPressedLong(DependencyObject? focusItem)
    {
        // Long presses are ignored.
        return Task.CompletedTask;
    }

    /// <summary>
    /// When the value is currently null, switch to edit mode so the user can enter a time.
    /// No-op if a value is already set.
    /// </summary>
    public void EnterEditModeIfNull()
    {
        if (!isNull)
        {
            return;
        }
        // The backing fields are written directly, so the focus display, Value and the IsNull
        // notice are each raised by hand afterwards. UpdateValue then uses the hour and minute
        // last held.
        isNull = false;
        inEditMode = true;
        currentFocusIndex = 1;
        ShowCurrentFocus();
        UpdateValue();
        OnPropertyChanged(nameof(IsNull));
    }
}

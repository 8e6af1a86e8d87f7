/*
 * Backs an integer entry dialog whose value comes from stepping commands, keypad digits,
 * min/mid/max/null shortcuts or a 0–100 fader. Every change goes through the Value setter. The
 * setter re-checks the model's inclusive range and nullability, enables or disables the primary
 * button, and passes valid values to the model's realtime callback. The constructor clamps the
 * initial value into range before the first set. IsFaderMode switches between the fader and keypad
 * panels.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Models;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class InputIntegerViewModel : ObservableObject
{
    /// <summary>
    /// Inclusive bounds copied from the model. A Value outside them disables the primary button,
    /// and the fader maps them to 0 and 100.
    /// </summary>
    private readonly int minValue, maxValue;

    private readonly InputIntegerModel model;
    private readonly int stepSize;
    private readonly bool isNullable;
    private int? value;
    private bool isPrimaryButtonEnabled;
    
    public InputIntegerViewModel(InputIntegerModel model, IIoManager ioManager)
    {
        Title = model.Title;
        // A subtitle from the model wins; otherwise the hint text depends on which hardware board
        // the IO manager reports.
        SubTitle = model.SubTitle ?? (ioManager.HardwareBoard == HardwareBoardTypes.BMEZennenex ?
            "Adjust the value with the arrow buttons, press select to save" :
            "Adjust the value with the knob, press to save");

        ValueDownCommand = new RelayCommand(OnValueDown);
        ValueUpCommand = new RelayCommand(OnValueUp);
        DigitCommand = new RelayCommand<string>(p => AddDigit(p!));
        DeleteCommand = new RelayCommand(DeleteDigit);
        MinCommand = new RelayCommand(OnMin);
        MidCommand = new RelayCommand(OnMid);
        MaxCommand = new RelayCommand(OnMax);
        NullCommand = new RelayCommand(OnNull);

        ToggleInputModeCommand = new RelayCommand(() =>
        {
            IsFaderMode = !IsFaderMode;
            OnPropertyChanged(nameof(IsFaderMode));
            OnPropertyChanged(nameof(FaderVisibility));
            OnPropertyChanged(nameof(KeypadVisibility));
            OnPropertyChanged(nameof(ToggleInputModeText));
        });

        IsFaderMode = model.ShowFader;

        // The model must be assigned before any Value assignment below, because the Value setter
        // reads model.IsNullable and model.RealtimeUpdateAction.
        this.model = model;
        this.minValue = model.MinValue;
        this.maxValue = model.MaxValue;
        this.stepSize = model.StepSize;
        this.isNullable = model.IsNullable;
        // Clamps the initial value: below min becomes min, above max becomes max, and null becomes
        // min unless nullable. A null InitialValue makes both comparisons false, so it reaches the
        // third branch.
        if (model.InitialValue < this.minValue)
        {
            Value = this.minValue;
        }
        else if (model.InitialValue > this.maxValue)
        {
            Value = this.maxValue;
        }
        else if (!this.isNullable && model.InitialValue == null)
        {
            Value = this.minValue;
        }
        else
        {
            Value = model.InitialValue;
        }
    }
    public object? CustomContent => model.CustomContent;
    public string Title { get; }

    public string SubTitle { get; }

    public string MinText => isNullable ? "X" : "Min";
    

    public int? Value
    {
        get => value;
        set
        {
            // The steps below run even when SetProperty finds the value unchanged. Comparisons
            // with null are false, so null is valid only on a nullable model, and only valid
            // values reach RealtimeUpdateAction.
            SetProperty(ref this.value, value);
            OnPropertyChanged(nameof(ValueText));
            OnPropertyChanged(nameof(FaderValue));
            var isValid = (this.value >= this.minValue && this.value <= this.maxValue);
            if (model.IsNullable && this.value is null)
                isValid = true;
            IsPrimaryButtonEnabled = isValid;
            if (isValid)
            {
                this.model.RealtimeUpdateAction?.Invoke(value);
            }
        }
    }

    /// <summary>
    /// N0 adds the current culture's group separator and no decimals, e.g. 12345 shows as 12,345
    /// under en-US.
    /// </summary>
    public string ValueText => Value is null ? "X" : string.Format("{0:N0}", Value);

    public bool IsPrimaryButtonEnabled
    {
        get => isPrimaryButtonEnabled;
        set
        {
            SetProperty(ref isPrimaryButtonEnabled, value);
        }
    }

    public ICommand ValueDownCommand { get; }
    public ICommand ValueUpCommand { get; }
    public ICommand DeleteCommand { get; }
    public ICommand DigitCommand { get; }
    public ICommand MinCommand { get; }
    public ICommand MidCommand { get; }
    public ICommand MaxCommand { get; }
    public ICommand NullCommand { get; }
    
    public ICommand ToggleInputModeCommand { get; }

    public bool IsFaderMode { get; private set; }

    public Visibility ToggleInputModeVisibility => model.ShowFader ? Visibility.Visible : Visibility.Collapsed;

    public string ToggleInputModeText => IsFaderMode ? "Enter value" : "Use fader";

    public Visibility FaderVisibility => IsFaderMode ? Visibility.Visible : Visibility.Collapsed;
    public Visibility KeypadVisibility => IsFaderMode ? Visibility.Collapsed : Visibility.Visible;

    /// <summary>
    /// Maps Value linearly onto 0–100, with null shown as min. Example: min 0, max 200, Value 50
    /// gives 25. A zero-width range reports 0.
    /// </summary>
    public double FaderValue
    {
        get
        {
            var range = maxValue - minValue;
            return range > 0 ? ((Value ?? minValue) - minValue) * 100.0 / range : 0;
        }
        set
        {
            // Example: min 10, max 20, fader 33 gives 10 + Round(3.3) = 13; Math.Round rounds
            // halves to even. The equality check skips the setter, and so the realtime callback,
            // when a fader move leaves the integer unchanged.
            var newValue = minValue + (int)Math.Round(Math.Clamp(value, 0, 100) / 100.0 * (maxValue - minValue));
            if (newValue != Value)
            {
                Value = newValue;
            }
        }
    }

    public Visibility IsNullVisible => model.IsNullable ? Visibility.Visible : Visibility.Collapsed;
    
    public void Cancel()
    {
        // Goes through the setter, so the original value is pushed to RealtimeUpdateAction again
        // when it is valid.
        Value = model.InitialValue;
    }
    
    public void AddDigit(string digit)
    {
        // A null Value gives an empty string. Input stops once the text has as many characters as
        // maxValue has digits; max 500 allows three. A typed value above max just leaves the
        // primary button disabled. A lone 0 is replaced rather than prefixed.
        var sValue = Value.ToString();
        if (sValue != "0" && sValue.Length >= maxValue.ToString().Length)
            return;

        if (sValue == "0")
        {
            sValue = digit.ToString();
        }
        else
        {
            sValue += digit;
        }

        Value = int.Parse(sValue);
    }

    public void DeleteDigit()
    {
        string sValue = Value.ToString();
        
        // With one character or none left, a nullable model falls back to null and any other model
        // to 0.
        if (sValue.Length > 1)
        {
            sValue = sValue[..^1];
        }
        else 
        {
            if (model.IsNullable)
            {
                Value = null;
                return;
            }
            else
                sValue = "0";
        }
        Value = int.Parse(sValue);
    }

    private void OnValueDown()
    {
        // A null Value stays null, because null minus the step is null and null < min is false.
        // Underflow snaps to min, except that 0 on a nullable model goes to null. With min 0 and
        // step 5, 3 becomes 0 and then 0 becomes null.
        var newValue = Value - stepSize;
        if (newValue < minValue)
        {
            newValue = Value == 0 && isNullable ? null : minValue;
        }
        Value = newValue;
    }

    private void OnValueUp()
    {
        // From null, stepping up starts at min rather than min plus the step. Overflow snaps to
        // max.
        if (!Value.HasValue)
        {
            Value = minValue;
            return;
        }
        
        var newValue = Value.Value;
        newValue += stepSize;
        if (newValue > maxValue)
        {
            newValue = maxValue;
        }

        Value = newValue;
    }

    private void OnMin()
    {
        // On nullable models the Min button, labelled X by MinText, clears the value instead.
        Value = isNullable ? null : minValue;
    }

    private void OnMid()
    {
        // Integer division rounds toward zero: min 1, max 10 gives 5.
        Value = minValue + (maxValue - minValue) / 2;
    }

    private void OnMax()
    {
        Value = maxValue;
    }

    private void OnNull()
    {
        Value = null;
    }
}

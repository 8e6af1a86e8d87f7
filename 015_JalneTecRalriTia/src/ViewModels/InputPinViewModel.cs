/*
 * Collects a four-digit PIN in one of two modes. In keypad mode digits append to the Value string.
 * In up/down mode a knob or buttons step each of four Digit properties, and savedDigits keeps the
 * real digits once they are shown as X. The mode comes from the host config, and toggling it saves
 * the config again. Both paths feed UpdatePrimaryButtonEnabled. TestPin, run from the command or
 * from the selector after the fourth digit, either returns the PIN through navigation or writes a
 * failure audit and resets all entry state.
 */
using System.Linq;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public partial class InputPinViewModel : ObservableObject, IItemSelector
{
    private readonly ILogger log;
    private readonly InputPinModel model;
    private readonly IMyNavigator navigator;
    /// <summary>
    /// True in up/down mode. It starts from the host config, and each toggle writes it back.
    /// </summary>
    private bool upDownVisible;
    private readonly IConfigManager configManager;
    private readonly IStorageManager storageManager;

    public InputPinViewModel(
        ILogger<InputPinViewModel> logger,
        InputPinModel model, 
        IMyNavigator navigator, 
        IConfigManager configManager, 
        IStorageManager storageManager)
    {
        this.log = logger;
        this.model = model;
        this.navigator = navigator;
        this.configManager = configManager;
        this.storageManager = storageManager;
        Title = model.Title;
        // Each digit's commands pass getter and setter lambdas, so one DigitUp and one DigitDown
        // serve all four Digit properties.
        Digit1UpCommand = new RelayCommand(() => DigitUp(1, () => Digit1, x => Digit1 = x));
        Digit1DownCommand = new RelayCommand(() => DigitDown(1, () => Digit1, x => Digit1 = x));
        Digit2UpCommand = new RelayCommand(() => DigitUp(2, () => Digit2, x => Digit2 = x));
        Digit2DownCommand = new RelayCommand(() => DigitDown(2, () => Digit2, x => Digit2 = x));
        Digit3UpCommand = new RelayCommand(() => DigitUp(3, () => Digit3, x => Digit3 = x));
        Digit3DownCommand = new RelayCommand(() => DigitDown(3, () => Digit3, x => Digit3 = x));
        Digit4UpCommand = new RelayCommand(() => DigitUp(4, () => Digit4, x => Digit4 = x));
        Digit4DownCommand = new RelayCommand(() => DigitDown(4, () => Digit4, x => Digit4 = x));
        TestPinCommand = new AsyncRelayCommand(TestPin);

        ToggleInputType = new RelayCommand(OnToggleInputType);
        DigitCommand = new RelayCommand<string>(p => AddDigit(p!));
        DeleteCommand = new RelayCommand(DeleteDigit);
        ClearCommand = new RelayCommand(ClearDigits);

        this.upDownVisible = this.configManager.CurrentHostConfig.UseUpDownForPinInput;
    }

    public string Title { get; }

    private void OnToggleInputType()
    {
        // The choice is saved at once through SaveHostConfig, so later PIN prompts open in the
        // same mode.
        this.upDownVisible = !this.upDownVisible;
        this.configManager.CurrentHostConfig.UseUpDownForPinInput = this.upDownVisible;
        this.configManager.SaveHostConfig();
        IsInError = false;
        OnPropertyChanged(nameof(UpDownInputVisible));
        OnPropertyChanged(nameof(KeyPadInputVisible));
    }
    
    public void AddDigit(string digit)
    {
        IsInError = false;
        // Keypad entry is capped at four characters. Further digits are ignored but still clear
        // the error flag.
        if (Value.Length >= 4)
            return;
        
        Value += digit;
    }

    public Visibility UpDownInputVisible => this.upDownVisible ? Visibility.Visible : Visibility.Collapsed;
    public Visibility KeyPadInputVisible => this.upDownVisible ? Visibility.Collapsed : Visibility.Visible;
    
    /// <summary>
    /// The toolkit generates the public IsInError property from this field.
    /// </summary>
    [ObservableProperty] private bool isInError;
    private bool isPrimaryButtonEnabled;
    public bool IsPrimaryButtonEnabled
    {
        get => isPrimaryButtonEnabled;
        set
        {
            SetProperty(ref isPrimaryButtonEnabled, value);
        }
    }
    
    private string value = string.Empty;
    public string Value
    {
        get => value;
        set
        {
            // Null is stored as an empty string, so Length checks elsewhere need no null test.
            // Every set recomputes the primary button.
            SetProperty(ref this.value, value ?? string.Empty);
            UpdatePrimaryButtonEnabled();
        }
    }

    public void DeleteDigit()
    {
        IsInError = false;
        string sValue = Value.ToString();
        
        if (sValue.Length > 0)
        {
            sValue = sValue[..^1];
        }
     
        Value = sValue;
    }

    private void ClearDigits()
    {
        Value = "";
    }
    

    private bool IsNumber(string input)
    {
        return int.TryParse(input, out int res);
    }

    /// <summary>
    /// Last numeric digit entered at each position. In up/down mode a set digit shows as X once
    /// another digit is edited or the selector moves on, and this array keeps its real value. Slots
    /// start as '\0', which HasAllDigits treats as unset.
    /// </summary>
    private char[] savedDigits = new char[4];
    
    private string digit1 = "", digit2 = "", digit3 = "", digit4 = "";
    
    public string Digit1
    {
        get => digit1;
        set
        {
            // X and empty strings fail IsNumber, so masking a digit leaves its saved value in
            // place.
            if (IsNumber(value))
                savedDigits[0] = value[0];
            SetProperty(ref digit1, value); 
        }
    }
    
    public string Digit2
    {
        get => digit2;
        set
        {
            if (IsNumber(value))
                savedDigits[1] = value[0];
            SetProperty(ref digit2, value); 
        }
    }

    public string Digit3
    {
        get => digit3;
        set
        {
            if (IsNumber(value))
                savedDigits[2] = value[0];
            SetProperty(ref digit3, value); 
        }
    }

    public string Digit4
    {
        get => digit4;
        set
        {
            if (IsNumber(value))
                savedDigits[3] = value[0];
            SetProperty(ref digit4, value); 
        }
    }
    
    /// <summary>
    /// 1-based position of the digit being edited. CurrentDigit throws for any value outside 1 to
    /// 4.
    /// </summary>
    private int currentDigitPos = 1;
    public int CurrentDigitPos
    {
        get => currentDigitPos;
        set => SetProperty(ref currentDigitPos, value);
    }
    
    /// <summary>
    /// Optional callback assigned from outside, invoked on each up/down digit change.
    /// </summary>
    public Action? ClearError { get; set; }
    
    
    
    public ICommand ToggleInputType { get; }
    
    public ICommand Digit1UpCommand { get; }
    public ICommand Digit1DownCommand { get; }
    public ICommand Digit2UpCommand { get; }
    public ICommand Digit2DownCommand { get; }
    public ICommand Digit3UpCommand { get; }
    public ICommand Digit3DownCommand { get; }
    public ICommand Digit4UpCommand { get; }
    public ICommand Digit4DownCommand { get; }
    public ICommand TestPinCommand { get; }
    
    public ICommand DigitCommand { get; }
    public ICommand DeleteCommand { get; }
    public ICommand ClearCommand { get; }
    
    /// <summary>
    /// Returns both modes to the start: blank digits, empty keypad text, unset saved digits and the
    /// first position.
    /// </summary>
    public void ResetDigits()
    {
        Digit1 = Digit2 = Digit3 = Digit4 = "";
        ClearDigits();
        savedDigits = new char[4];
        CurrentDigitPos = 1;
    }

    /// <summary>
    /// A knob turn runs the down command (counterclockwise) or up command (clockwise) of the
    /// current digit. Any other position is ignored.
    /// </summary>
    public void TurnCCW()
    {
        switch (CurrentDigitPos)
        {
            case 1:
                Digit1DownCommand.Execute(null);
                break;
            case 2:
                Digit2DownCommand.Execute(null);
                break;
            case 3:
                Digit3DownCommand.Execute(null);
                break;
            case 4:
                Digit4DownCommand.Execute(null);
                break;
        }
    }

    public void TurnCW()
    {
        switch (CurrentDigitPos)
        {
            case 1:
                Digit1UpCommand.Execute(null);
                break;
            case 2:
                Digit2UpCommand.Execute(null);
                break;
            case 3:
                Digit3UpCommand.Execute(null);
                break;
            case 4:
                Digit4UpCommand.Execute(null);
                break;
        }
    }
    
    /// <summary>
    /// All four slots must hold '0' to '9'. An untouched slot still holds '\0' and fails.
    /// </summary>
    private bool HasAllDigits()
    {
        foreach (var c in savedDigits)
        {
            if (c < '0' || c > '9')
                return false;
        }

        return true;
    }

    private void UpdatePrimaryButtonEnabled()
    {
        // && binds tighter than ||, so this means up/down mode with all saved digits, or exactly
        // four keypad characters.
        IsPrimaryButtonEnabled = upDownVisible && HasAllDigits() || value.Length == 4;
    }

    private void DigitUp(int digitPos, Func<string> inputFunc, Action<string> outputFunc)
    {
        IsInError = false;
        ClearError?.Invoke();
        CurrentDigitPos = digitPos;
        // An X is swapped for its saved digit, so stepping continues from the hidden value. An
        // empty digit, or a never-set slot whose '\0' fails to parse, starts at 1. At 9 nothing
        // changes and there is no wrap to 0.
        var valueStr = inputFunc();
        if (valueStr == "X")
            valueStr = savedDigits[digitPos - 1].ToString();
        if (int.TryParse(valueStr, out int value))
        {
            if (value < 9)
            {
                value++;
                outputFunc(value.ToString());
            }
        }
        else
        {
            outputFunc("1");
        }
        
        // Only the digit being edited stays visible, and other positions showing a number become
        // X. Editing position 1 on 4, X, 7, empty gives 5, X, X, empty.
        if (digitPos != 1 && IsNumber(Digit1)) Digit1 = "X";
        if (digitPos != 2 && IsNumber(Digit2)) Digit2 = "X";
        if (digitPos != 3 && IsNumber(Digit3)) Digit3 = "X";
        if (digitPos != 4 && IsNumber(Digit4)) Digit4 = "X";
        UpdatePrimaryButtonEnabled();
    }
    
    private void DigitDown(int digitPos, Func<string> inputFunc, Action<string> outputFunc)
    {
        IsInError = false;
        ClearError?.Invoke();
        CurrentDigitPos = digitPos;
        // Mirrors DigitUp: an empty or unparsable digit starts at 0, and at 0 nothing changes.
        var valueStr = inputFunc();
        if (valueStr == "X")
            valueStr = savedDigits[digitPos - 1].ToString();
        if (int.TryParse(valueStr, out int value))
        {
            if (value > 0)
            {
                value--;
                outputFunc(value.ToString());
            }
        }
        else
        {
            outputFunc("0");
        }
        
        if (digitPos != 1 && IsNumber(Digit1)) Digit1 = "X";
        if (digitPos != 2 && IsNumber(Digit2)) Digit2 = "X";
        if (digitPos != 3 && IsNumber(Digit3)) Digit3 = "X";
        if (digitPos != 4 && IsNumber(Digit4)) Digit4 = "X";
        UpdatePrimaryButtonEnabled();
    }

    public bool IsValid(out string enteredPin)
    {
        // Up/down mode builds the PIN from savedDigits; keypad mode uses Value.
        if (upDownVisible)
        {
            var digits = new string(savedDigits);
            enteredPin = digits;
        }
        else
        {
            enteredPin = Value;
        }

        // With no configured PINs, any entry is accepted.
        if (model.CorrectPins is null || !model.CorrectPins.Any())
        {
            return true;
        }
        // The copy is needed because a lambda cannot capture an out parameter. Matching is exact
        // string equality against each configured PIN.
        var enteredDigits = enteredPin;
        return model.CorrectPins.Any(x => x == enteredDigits);
    }

    private string CurrentDigit
    {
        // Routes reads and writes to the Digit property at CurrentDigitPos, so the selector logic
        // needs no per-position code.
        get => CurrentDigitPos switch
        {
            1 => Digit1,
            2 => Digit2,
            3 => Digit3,
            4 => Digit4,
            _ => throw new ArgumentException()
        };
        
        set {
            switch (CurrentDigitPos)
            {
                case 1: Digit1 = value; break;
                case 2: Digit2 = value; break;
                case 3: Digit3 = value; break;
                case 4: Digit4 = value; break;
                default: throw new ArgumentException();
            }
        }
    }

    private async Task TestPin()
    {
        this.log.LogDebug("Testing entered PIN");
        // A match closes the page and hands the PIN back as the navigation result. A mismatch
        // writes a UserPinFailed audit with the model's user id, clears all entry and sets the
        // error flag.
        if (IsValid(out var enteredPin))
        {
            await this.navigator.NavigateBackWithResultAsync(this, result: enteredPin);
        }
        else
        {
            await this.storageManager.AddAudit(AuditTypes.UserPinFailed, AuditSources.Hardware, model.UserId);
            ResetDigits();
            IsInError = true;
        }
    }
    
    public Task SelectorPressedShort(Microsoft.UI.Xaml.DependencyObject focusItem)
    {
        // The selector acts only in up/down mode, and only once the current digit has been set.
        if (!upDownVisible)
            return Task.CompletedTask;
        
        if (CurrentDigit == "")
            return Task.CompletedTask;
        
        // Masking with X keeps the saved digit. After the fourth position the PIN is submitted.
        // Execute starts the async command without awaiting it, so this method returns before the
        // check finishes.
        CurrentDigit = "X";
        
        if (CurrentDigitPos < 4)
        {
            CurrentDigitPos++;
        }
        else
        {
            TestPinCommand.Execute(null);
        }
        return Task.CompletedTask;
    }

    public Task SelectorPressedLong(Microsoft.UI.Xaml.DependencyObject focusItem)
    {
        // Long presses have no action on this page.
        return Task.CompletedTask;
    }
}

/*
 * Backs a text entry dialog whose text comes from alphanumeric keys, delete and clear commands.
 * Every change goes through the Value setter. The setter checks the model's length limits, plus
 * IPv4-style address rules for the IP keyboard types, and sets IsPrimaryButtonEnabled. Enter
 * returns the current text to the caller through navigation. Command-driven edits raise
 * IsUpdatingFromCommand for the duration of the set.
 */
using System.Linq;
using System.Net;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using Microsoft.UI.Xaml.Data;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class InputTextViewModel : ObservableObject
{
    private int minLength;
    private int maxLength;
    private InputTextModel.KeyboardTypes keyboardType;
    private InputTextModel.KeyboardTypes keyboardModifiers;

    /// <summary>
    /// Set when the value is changed programmatically (DeleteDigit, ClearDigits, AddAlpha).
    /// </summary>
    internal bool IsUpdatingFromCommand { get; private set; }
    
    public InputTextViewModel(
        InputTextModel model,
        IMyNavigator navigator)
    {
        Title = model.Title;
        AlphaCommand = new RelayCommand<string>(p => AddAlpha(p!));
        DeleteCommand = new RelayCommand(DeleteDigit);
        ClearCommand = new RelayCommand(ClearDigits);
        // Returns the current text to the caller as the navigation result.
        EnterCommand = new AsyncRelayCommand(() => navigator.NavigateBackWithResultAsync(this, result: this.Value));
        this.minLength = model.MinLength;
        this.maxLength = model.MaxLength;
        // KeyboardType packs a base type in the bits of KeyboardTypeMask and modifier flags in the
        // rest, and these two lines split them apart.
        this.keyboardType = model.KeyboardType & InputTextModel.KeyboardTypes.KeyboardTypeMask;
        this.keyboardModifiers = model.KeyboardType & ~InputTextModel.KeyboardTypes.KeyboardTypeMask;
        // Assigned last because the setter reads the length limits and keyboard type set above.
        this.Value = model.InitialValue;
    }

    public string Title { get; }

    private string value;

    public string Value
    {
        get => value;
        set
        {
            SetProperty(ref this.value, value ?? string.Empty);
            var length = this.value.Length; 
            // The length must lie within min and max, both inclusive.
            var isValid = (length >= this.minLength && length <= this.maxLength);
            if (this.keyboardType == InputTextModel.KeyboardTypes.IpAddress)
            {
                // An empty IP field passes only when minLength is 0; any other text must be a
                // single address.
                if ((this.minLength > 0 || !string.IsNullOrEmpty(this.value)) && !IsValidIp(this.value))
                    isValid = false;
            }
            else if (this.keyboardType == InputTextModel.KeyboardTypes.IpAddressList)
            {
                if (this.minLength > 0 || !string.IsNullOrEmpty(this.value))
                {
                    var parts = this.value.Split(',', StringSplitOptions.TrimEntries);
                    if (parts.Any(x => !IsValidIp(x)))
                        isValid = false;
                }
            }
            IsPrimaryButtonEnabled = isValid;
        }
    }

    private bool IsValidIp(string input)
    {
        if (string.IsNullOrEmpty(input))
            return false;

        // Requiring exactly three dots rejects IPv6 text and short forms such as 10.1 that
        // IPAddress.TryParse would accept.
        if (input.Count(x => x == '.') != 3)
            return false;
        
        return IPAddress.TryParse(input, out _);
    }
    
    private bool isPrimaryButtonEnabled;
    public bool IsPrimaryButtonEnabled
    {
        get => isPrimaryButtonEnabled;
        set
        {
            SetProperty(ref isPrimaryButtonEnabled, value);
        }
    }

    public ICommand DeleteCommand { get; }
    public ICommand ClearCommand { get; }
    public ICommand AlphaCommand { get; }
    public ICommand EnterCommand { get; }

    public InputTextModel.KeyboardTypes KeyboardType => keyboardType;

    public InputTextModel.KeyboardTypes KeyboardModifiers => keyboardModifiers;

    public int MaxLength => maxLength;
    
    private void AddAlpha(string digit)
    {
        // Appending stops at MaxLength.
        if (Value.Length >= this.maxLength)
            return;

        // The flag is true only while the setter runs, so PropertyChanged handlers raised
        // synchronously from SetProperty see it.
        IsUpdatingFromCommand = true;
        Value += digit;
        IsUpdatingFromCommand = false;
    }
    
    private void DeleteDigit()
    {
        string sValue = Value.ToString();
        
        if (sValue.Length > 0)
        {
            // Deleting from empty text leaves it empty.
            sValue = sValue[..^1];
        }
     
        IsUpdatingFromCommand = true;
        Value = sValue;
        IsUpdatingFromCommand = false;
    }

    private void ClearDigits()
    {
        IsUpdatingFromCommand = true;
        Value = "";
        IsUpdatingFromCommand = false;
    }
}

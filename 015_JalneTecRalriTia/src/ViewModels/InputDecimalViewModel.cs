/*
 * Edits a number between the model's limits with step buttons, preset buttons and a digit keypad,
 * optionally allowing an empty value. Every Value assignment reformats ValueText and revalidates.
 * Validation sets the primary button and, when the value is valid and not blank, passes it to the
 * model's realtime update callback. Typed input builds editingString, which is shown as typed
 * until a step or preset command clears it. isEditingFromBlank marks the state after a delete,
 * where the display is blank until the next digit or decimal point.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Models;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System.Windows.Input;
using Windows.System;

namespace JalneTec.RalriTia.ViewModels
{
    [Bindable]
    public class InputDecimalViewModel : ObservableObject
    {
        private readonly double minValue;
        private readonly double maxValue;
        private readonly InputDecimalModel model;
        private readonly double stepSize;
        private readonly bool isNullable;
        private readonly int decimalPlaces;
 
        private double? value;
        /// <summary>
        /// Set by DeleteDigit and cleared by every other entry command.
        /// </summary>
        private bool isEditingFromBlank;
        private bool isPrimaryButtonEnabled;
        /// <summary>
        /// Holds the text being typed, such as "2.", so that a trailing point or zero stays visible
        /// before it changes the number. An empty string means the formatted Value is shown.
        /// </summary>
        private string editingString = "";

        public InputDecimalViewModel(
            InputDecimalModel model,
            IIoManager ioManager)
        {
            Title = model.Title;
            // A subtitle from the model wins; otherwise the hint depends on whether the app runs
            // on a PC board or on hardware with a knob.
            SubTitle = model.SubTitle ?? (ioManager.HardwareBoard != HardwareBoardTypes.PC
                ? "Adjust the value with the knob, press to save"
                : "Adjust the value with the arrow buttons, press select to save");

            ValueDownCommand = new RelayCommand(OnValueDown);
            ValueUpCommand = new RelayCommand(OnValueUp);
            DigitCommand = new RelayCommand<object>(p => AddDigit(p?.ToString()));
            DeleteCommand = new RelayCommand(DeleteDigit);
            DecimalCommand = new RelayCommand(OnDecimal);
            MinCommand = new RelayCommand(OnMin);
            MidCommand = new RelayCommand(OnMid);
            MaxCommand = new RelayCommand(OnMax);
            NullCommand = new RelayCommand(OnNull);

            this.model = model;
            this.minValue = model.MinValue;
            this.maxValue = model.MaxValue;
            this.stepSize = model.StepSize;
            this.isNullable = model.IsNullable;
            this.decimalPlaces = model.DecimalPlaces;

            // Comparisons with a null InitialValue are false, so null falls through. It becomes
            // minValue when nulls are not allowed, and stays null otherwise.
            if (model.InitialValue < this.minValue) {
                Value = this.minValue;
            }
            else if (model.InitialValue > this.maxValue) {
                Value = this.maxValue;
            }
            else if (!isNullable && !model.InitialValue.HasValue) {
                Value = minValue;
            }
            else {
                Value = model.InitialValue;
            }
        }

        public object? CustomContent { get => model.CustomContent; }
        public string Title { get; }
        public string SubTitle { get; }
        public string MinText { get { return isNullable ? "X" : "Min"; } }
        public string Units { get => model.Units ?? ""; }
        /// <summary>
        /// ValueText and validation are refreshed on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public double? Value {
            get { return value; }
            set {
                SetProperty(ref this.value, value);
                OnPropertyChanged(nameof(ValueText));

                UpdateValidation();
            }
        }

        /// <summary>
        /// In the blank state, the result is valid only for a nullable field. Otherwise the value
        /// must lie within the limits, and a null value passes only when nulls are allowed, because
        /// comparisons with null are false.
        /// </summary>
        private void UpdateValidation()
        {
            bool isValid;
            if (isEditingFromBlank) {
                isValid = isNullable;
            }
            else {
                isValid = value >= minValue && value <= maxValue;
                if (isNullable && !Value.HasValue) {
                    isValid = true;
                }
            }
            
            IsPrimaryButtonEnabled = isValid;

            // The callback can receive null for a nullable field. It is skipped while the value is
            // blank or out of range.
            if (isValid && !isEditingFromBlank) {
                this.model.RealtimeUpdateAction?.Invoke(value);
            }
        }

        /// <summary>
        /// The checks run in order. Null shows "X" even in the blank state, so a nullable delete
        /// shows "X" and a non-nullable delete shows an empty string. Typed text is shown without
        /// units.
        /// </summary>
        public string ValueText {
            get {
                if (!Value.HasValue) {
                    return "X";
                }
                if (isEditingFromBlank) {
                    return "";
                }

                if (!string.IsNullOrEmpty(editingString)) {
                    return editingString;
                }

                // Uses fixed-point format with the model's decimal places and the current culture.
                // For example, 3.5 with 2 places gives "3.50", followed by the units when there
                // are any.
                var formattedValue = $"F{decimalPlaces}";
                var valueString = Value.Value.ToString(formattedValue);
                return string.IsNullOrEmpty(Units)
                    ? valueString
                    : $"{valueString} {Units}";
            }
        }
        public bool IsPrimaryButtonEnabled { get => isPrimaryButtonEnabled; set => SetProperty(ref isPrimaryButtonEnabled, value); }
        public ICommand ValueDownCommand { get; }
        public ICommand ValueUpCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand DigitCommand { get; }
        public ICommand DecimalCommand { get; }
        public ICommand MinCommand { get; }
        public ICommand MidCommand { get; }
        public ICommand MaxCommand { get; }
        public ICommand NullCommand { get; }
        /// <summary>
        /// Controls whether the empty-value button is shown, based on the model's nullable flag.
        /// </summary>
        public Visibility IsNullVisible {
            get {
                if (!model.IsNullable) {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Restores the model's initial value as given, without the clamping that the constructor
        /// applies.
        /// </summary>
        public void Cancel() {
            isEditingFromBlank = false;
            editingString = "";
            Value = model.InitialValue;
        }

        /// <summary>
        /// Handles the first digit after a delete, continued typing, an empty value and a fresh
        /// start from the current value. Appended text must parse within the limits and have no
        /// more fractional digits than allowed; otherwise the digit is ignored without feedback.
        /// </summary>
        public void AddDigit(string? digit)
        {
            if (string.IsNullOrEmpty(digit)) return;

            // The first digit after a delete replaces everything and is not checked against the
            // limits. An out-of-range result only disables the button.
            if (this.isEditingFromBlank) {
                isEditingFromBlank = false;
                editingString = digit;
                if (double.TryParse(editingString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double newValue)) {
                    Value = newValue;
                }
                OnPropertyChanged(nameof(ValueText));
                return;
            }

            if (!string.IsNullOrEmpty(editingString)) {
                string newString;
                // A lone "0" is replaced rather than extended, so typing 5 after 0 gives "5" and
                // not "05".
                if (editingString == "0" && digit != "0" && digit != ".") {
                    newString = digit;
                }
                else
                {
                    newString = editingString + digit;
                }

                if (double.TryParse(newString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double newValue) &&
                    newValue >= minValue && newValue <= maxValue)
                {
                    if (newString.Contains('.')) {
                        var parts = newString.Split('.');
                        // For example, with one decimal place, "2.5" plus "3" gives "2.53", whose
                        // two fractional digits reject the keypress.
                        if (parts.Length == 2 && parts[1].Length <= decimalPlaces) {
                            editingString = newString;
                            Value = newValue;
                            OnPropertyChanged(nameof(ValueText));
                        }
                    }
                    else {
                        editingString = newString;
                        Value = newValue;
                        OnPropertyChanged(nameof(ValueText));
                    }
                }
                return;
            }

            // An empty value starts the text from the digit alone, again without a range check.
            if (!Value.HasValue) {
                editingString = digit;
                if (double.TryParse(editingString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double newVal)) {
                    Value = newVal;
                }
                OnPropertyChanged(nameof(ValueText));
                return;
            }

            // Typing continues from the invariant text of the current number. For example, 1.5
            // followed by 2 becomes "1.52" if that is within the limits.
            var currentString = Value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            string updatedString;
            if (currentString == "0" && digit != "0" && digit != ".") {
                updatedString = digit;
            }
            else {
                updatedString = currentString + digit;
            }

            if (double.TryParse(updatedString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double parsedValue) &&
                parsedValue >= minValue && parsedValue <= maxValue)
            {
                if (updatedString.Contains('.')) {
                    var parts = updatedString.Split('.');
                    if (parts.Length == 2 && parts[1].Length <= decimalPlaces) {
                        editingString = updatedString;
                        Value = parsedValue;
                        OnPropertyChanged(nameof(ValueText));
                    }
                }
                else {
                    editingString = updatedString;
                    Value = parsedValue;
                    OnPropertyChanged(nameof(ValueText));
                }
            }
        }

        /// <summary>
        /// Clears the whole entry, not just the last digit, and enters the blank state.
        /// </summary>
        public void DeleteDigit()
        {
            isEditingFromBlank = true;
            editingString = "";
            // For a non-nullable field the value is set to 0, and validation then reports the
            // blank entry as invalid.
            Value = isNullable ? null : 0;
            OnPropertyChanged(nameof(ValueText));
        }

        /// <summary>
        /// Adds a point to the text without changing Value. A blank or empty value becomes "0."
        /// with Value 0.
        /// </summary>
        private void OnDecimal()
        {
            if (isEditingFromBlank) {
                isEditingFromBlank = false;
                editingString = "0.";
                Value = 0;
                OnPropertyChanged(nameof(ValueText));
                return;
            }

            // A second point in the same text is ignored.
            if (!string.IsNullOrEmpty(editingString)) {
                if (!editingString.Contains('.')) {
                    editingString += ".";
                    OnPropertyChanged(nameof(ValueText));
                }
                return;
            }

            if (!Value.HasValue) {
                editingString = "0.";
                Value = 0;
                OnPropertyChanged(nameof(ValueText));
                return;
            }

            // A value that already has a fractional part in its invariant text, such as 1.5, keeps
            // its text unchanged.
            var currentString = Value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (!currentString.Contains('.')) {
                editingString = currentString + ".";
                OnPropertyChanged(nameof(ValueText));
            }
        }

        /// <summary>
        /// Each step command clears the typed text so the formatted value is shown again.
        /// </summary>
        private void OnValueDown()
        {
            isEditingFromBlank = false;
            editingString = "";
            // A null value steps down from 0.
            double? newValue = Value.GetValueOrDefault() - stepSize;
            if (newValue < minValue) {
                // Only a value that is exactly 0 becomes null when it falls below the minimum. For
                // example, with minimum 0, step 0.5 and nullable, 0 becomes null, while 0.3 and an
                // empty value both become 0.
                if (Value == 0 && isNullable) {
                    newValue = null;
                } else {
                    newValue = minValue;
                }
            }
            Value = newValue;
        }

        private void OnValueUp()
        {
            isEditingFromBlank = false;
            editingString = "";
            // Stepping up from empty starts at the minimum instead of adding a step.
            if (!Value.HasValue) {
                Value = minValue;
                return;
            }

            var newValue = Value.Value + stepSize;
            if (newValue > maxValue) {
                newValue = maxValue;
            }
            Value = newValue;
        }

        /// <summary>
        /// For a nullable field this clears the value, which matches MinText showing "X".
        /// </summary>
        private void OnMin()
        {
            isEditingFromBlank = false;
            editingString = "";
            Value = isNullable ? null : minValue;
        }

        private void OnMid()
        {
            isEditingFromBlank = false;
            editingString = "";
            // For example, limits of 0 and 10 give 5. The midpoint is not rounded to the step size
            // or decimal places.
            Value = minValue + (maxValue - minValue) / 2;
        }

        private void OnMax()
        {
            isEditingFromBlank = false;
            editingString = "";
            Value = maxValue;
        }

        /// <summary>
        /// The value is set to null even for a non-nullable field; validation then disables the
        /// primary button.
        /// </summary>
        private void OnNull()
        {
            isEditingFromBlank = false;
            editingString = "";
            Value = null;
        }
    }
}

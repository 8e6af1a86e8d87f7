/*
 * Edits a date with a rotary control, or leaves it empty when the model allows null. Month, day
 * and year are kept as separate integers, and each step command changes one of them and then
 * rebuilds Value. Value drives the enabled state of the primary button. CurrentFocusIndex selects
 * the part being changed, and inEditMode decides what a turn does. In edit mode a turn changes the
 * focused part; otherwise it moves focus between items. A short selector press moves through
 * month, day and year and then leaves edit mode at index 4.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using System.Windows.Input;
using Uno.Extensions.Navigation;
using Windows.UI;

namespace JalneTec.RalriTia.ViewModels
{
    [Bindable]
    public class InputDateViewModel : ObservableObject, IItemSelector {
        private readonly IMenuFocusManager menuFocusManager;
        /// <summary>
        /// When false, a turn moves focus instead of changing a date part.
        /// </summary>
        private bool inEditMode = false;

        private DateOnly minValue;
        private DateOnly maxValue;
        private DateOnly? value;
        private bool isNull;

        /// <summary>
        /// These fields can hold a date outside minValue and maxValue; UpdateValue then disables
        /// the primary button instead of clamping.
        /// </summary>
        private int year;
        private int month;
        private int day;
        private int currentFocusIndex;
        private bool isPrimaryButtonEnabled;

        public InputDateViewModel(InputDateModel model, IMenuFocusManager menuFocusManager) {
            this.menuFocusManager = menuFocusManager;

            Title = model.Title;
            YearDownCommand = new RelayCommand(OnYearDown);
            YearUpCommand = new RelayCommand(OnYearUp);
            MonthDownCommand = new RelayCommand(OnMonthDown);
            MonthUpCommand = new RelayCommand(OnMonthUp);
            DayDownCommand = new RelayCommand(OnDayDown);
            DayUpCommand = new RelayCommand(OnDayUp);


            this.minValue = model.MinValue;
            this.maxValue = model.MaxValue;
            this.AllowNull = model.AllowNull;
            year = DateTime.Today.Year;
            month = DateTime.Today.Month;
            day = DateTime.Today.Day;
            // This is set before Value is assigned. When InitialValue is null, the comparisons
            // below are false and Value stays null, so the setter raises nothing and this flag
            // alone records the empty state.
            this.isNull = model.InitialValue == null;

            if (model.InitialValue < this.minValue) {
                Value = this.minValue;
            }
            else if (model.InitialValue > this.maxValue) {
                Value = this.maxValue;
            }
            else {
                Value = model.InitialValue;
            }
            // With a null initial value, year, month and day still hold today's date; UpdateValue
            // then keeps Value null and enables the primary button.
            UpdateValue();

            // An empty date starts with focus on item 4 and not in edit mode. A set date starts in
            // edit mode on the month.
            if (IsNull)
            {
                currentFocusIndex = 4;
                inEditMode = false;
            }
            else
            {
                currentFocusIndex = 1;
                inEditMode = true;
            }

        }

        public string Title { get; }
        /// <summary>
        /// Assigning a date also copies its parts into year, month and day. Assigning null leaves
        /// those parts unchanged, so a later edit continues from the last date shown.
        /// </summary>
        public DateOnly? Value { get => value;
            set {
                if (SetProperty(ref this.value, value)) {
                    isNull = !value.HasValue;
                    if (value.HasValue) {
                        year = value.Value.Year;
                        month = value.Value.Month;
                        day = value.Value.Day;
                    }
                    OnPropertyChanged(nameof(Year));
                    OnPropertyChanged(nameof(Month));
                    OnPropertyChanged(nameof(Day));
                }
            }
        }
        /// <summary>
        /// Rebuilds Value from year, month and day. DateTime throws for an impossible combination
        /// such as 2023-02-30, and the catch then only disables the primary button.
        /// </summary>
        private void UpdateValue() {
            try {
                var val = new DateTime(year, month, day);
                if (IsNull) {
                    Value = null;
                }
                else {
                    Value = DateOnly.FromDateTime(val);
                }
                // Null counts as valid because the page accepts an empty date. For example, with a
                // minimum of 2024-01-01, a value of 2023-12-31 disables the button.
                IsPrimaryButtonEnabled = Value == null || (Value >= minValue && Value <= maxValue);
            }
            catch (ArgumentOutOfRangeException) {
                IsPrimaryButtonEnabled = false;
            }
        }
        public bool AllowNull { get; }
        /// <summary>
        /// Setting this recomputes Value, so true clears the date and false rebuilds it from the
        /// stored parts.
        /// </summary>
        public bool IsNull {
            get => isNull;
            set {
                if (SetProperty(ref this.isNull, value)) {
                    UpdateValue();
                }
            }
        }
        public string Year => year.ToString("0000");
        public string Month => (new DateTime(year, month, 1)).ToString("MMM");
        public string Day => day.ToString();
        public ICommand YearDownCommand { get; }
        public ICommand YearUpCommand { get; }
        public ICommand MonthDownCommand { get; }
        public ICommand MonthUpCommand { get; }
        public ICommand DayDownCommand { get; }
        public ICommand DayUpCommand { get; }
        /// <summary>
        /// 1 = Edit Month
        /// 2 = Edit Day
        /// 3 = Edit Year
        /// </summary>
        public int CurrentFocusIndex {
            // The setter calls ShowCurrentFocus even when the index is unchanged, so the focus
            // manager and highlights are refreshed on every assignment.
            get => currentFocusIndex;
            set {
                _ = SetProperty(ref currentFocusIndex, value);
                ShowCurrentFocus();
            }
        }
        /// <summary>
        /// The focus manager is zero-based while this index starts at 1, hence the minus one. The
        /// three background properties are raised so the highlight follows the focus.
        /// </summary>
        public void ShowCurrentFocus() {
            menuFocusManager.SetFocusIndex(currentFocusIndex - 1);
            OnPropertyChanged(nameof(YearTextBackground));
            OnPropertyChanged(nameof(MonthTextBackground));
            OnPropertyChanged(nameof(DayTextBackground));
        }
        /// <summary>
        /// Focus moves down but never below 1, so index 1 is the lowest stop outside edit mode.
        /// </summary>
        public void TurnCCW() {
            if (inEditMode) {
                switch (CurrentFocusIndex) {
                    case 1:
                        MonthDownCommand.Execute(null);
                        break;
                    case 2:
                        DayDownCommand.Execute(null);
                        break;
                    case 3:
                        YearDownCommand.Execute(null);
                        break;
                }
            }
            else {
                if (CurrentFocusIndex > 1) {
                    CurrentFocusIndex--;
                }
            }
        }
        public void TurnCW() {
            if (inEditMode) {
                switch (CurrentFocusIndex) {
                    case 1:
                        MonthUpCommand.Execute(null);
                        break;
                    case 2:
                        DayUpCommand.Execute(null);
                        break;
                    case 3:
                        YearUpCommand.Execute(null);
                        break;
                }
            }
            else {
                // The upper stop comes from the focus manager's item count rather than a fixed
                // number.
                if (CurrentFocusIndex < menuFocusManager.FocusableItemCount) {
                    CurrentFocusIndex++;
                }
            }
        }
        public bool IsPrimaryButtonEnabled { get => isPrimaryButtonEnabled; set => SetProperty(ref isPrimaryButtonEnabled, value); }
        /// <summary>
        /// Only the year is bounded by the limits; month and day can still give a date outside
        /// them, which UpdateValue reports by disabling the button.
        /// </summary>
        private void OnYearDown() {
            if (year > minValue.Year) {
                year = year - 1;
                // if we went backward, we might need to go to the end of
                // February instead of at March 31st
                day = int.Min(day, DateTime.DaysInMonth(year, month));
                // Clearing IsNull makes any step turn an empty date into a real one. If the flag
                // was true, its setter has already run UpdateValue once.
                IsNull = false;
                UpdateValue();
            }
        }

        private void OnYearUp() {
            if (year < maxValue.Year) {
                year = year + 1;
                day = int.Min(day, DateTime.DaysInMonth(year, month));
                IsNull = false;
                UpdateValue();
            }
        }

        /// <summary>
        /// The month stops at 1 and 12 and never wraps into another year.
        /// </summary>
        private void OnMonthDown() {
            if (month > 1) {
                month -= 1;
                // if we went backward, we might need to go to the end of
                // February instead of at March 31st
                day = int.Min(day, DateTime.DaysInMonth(year, month));
                IsNull=false;
                UpdateValue();
            }
        }

        private void OnMonthUp() {
            if (month < 12) {
                month += 1;
                day = int.Min(day, DateTime.DaysInMonth(year, month));
                IsNull = false;
                UpdateValue();
            }
        }

        /// <summary>
        /// Called when an empty date must become editable; it does nothing if a date is already
        /// set.
        /// </summary>
        public void EnterEditModeIfNull() {
            if (!isNull) {
                return;
           }
            // The backing fields are written directly, so the IsNull setter does not run.
            // UpdateValue is therefore called by hand and IsNull is raised afterwards. The date
            // comes from the stored parts, which is today for a value that started empty.
            isNull = false;                  // force full date
            inEditMode = true;
            currentFocusIndex = 1;           // month
            ShowCurrentFocus();
            UpdateValue();
            OnPropertyChanged(nameof(IsNull));
        }

        private void OnDayDown() {
            if (day > 1) {
                day -= 1;
                IsNull = false;
                UpdateValue();
            }
        }

        private void OnDayUp() {
            // The upper bound is the length of the current month, so 31 is reached only in 31-day
            // months.
            if (day < DateTime.DaysInMonth(year, month)) {
                day += 1;
                IsNull = false;
                UpdateValue();
            }
        }
        /// <summary>
        /// Returns null, meaning no highlight, unless this part is focused in edit mode. Each read
        /// creates a new translucent brush. The day and year properties follow the same rule for
        /// indexes 2 and 3.
        /// </summary>
        public Brush MonthTextBackground {
            get {
                if (!inEditMode || CurrentFocusIndex != 1) {
                    return null;
                }
                else {
                    return new SolidColorBrush(Color.FromArgb(60, 0, 0, 255));
                }
            }
        }
        public Brush DayTextBackground {
            get {
                if (!inEditMode || CurrentFocusIndex != 2) {
                    return null;
                }
                else {
                    return new SolidColorBrush(Color.FromArgb(60, 0, 0, 255));
                }
            }
        }
        public Brush YearTextBackground {
            get {
                if (!inEditMode || CurrentFocusIndex != 3) {
                    return null;
                }
                else {
                    return new SolidColorBrush(Color.FromArgb(60, 0, 0, 255));
                }
            }
        }

        /// <summary>
        /// Outside edit mode, the press starts editing the focused part. In edit mode, it advances
        /// to the next part. For example, a press on the year (3) moves focus to 4 and ends edit
        /// mode. A press at index 4 or above only clears edit mode.
        /// </summary>
        public Task SelectorPressedShort(DependencyObject focusItem) {
            if (CurrentFocusIndex < 4) {
                if (inEditMode) {
                    CurrentFocusIndex = CurrentFocusIndex + 1;
                    if (CurrentFocusIndex == 4) {
                        inEditMode = false;
                        // The CurrentFocusIndex setter has already refreshed the highlights while
                        // still in edit mode. This second call refreshes them now that edit mode
                        // is off.
                        ShowCurrentFocus();
                    }
                }
                else {
                    inEditMode = true;
                    ShowCurrentFocus();
                }
            }
            else {
                inEditMode = false;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// A long press has no effect on this page.
        /// </summary>
        public Task SelectorPressedLong(DependencyObject focusItem) {
            return Task.CompletedTask;
        }
    }
}

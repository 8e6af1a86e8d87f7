/*
 * Builds the view-model for one row of a settings list: a header, an info or read-only text row,
 * an action button, or an editable value bound to some object's property through a getter and
 * setter pair. The generic Create factories inspect the property's type and pick an editing style.
 * The styles are a fixed list of choices (bool, enums, caller-supplied options), a multi-select
 * over a HashSet of enum values, or a popup that navigates to the InputInteger, InputText,
 * InputTimeSpan or InputDate route and writes the dialog result back. After an accepted popup edit
 * or single-choice press, the handler calls the setter, updates Value, runs the optional save
 * action and then invokes the owner's RefreshAllValues callback. DisplayValue turns Value into
 * text through a renderer, the matching option's text or a culture-formatted default, while
 * StartEdit, CancelEdit and CommitEdit snapshot, restore or save around an edit session.
 */
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using CommunityToolkit.Mvvm.ComponentModel;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Uno.Extensions;
using Uno.Extensions.Navigation;

namespace JalneTec.RalriTia.Models
{

    [Bindable]
    public partial class SettingItem: ObservableModelBase
    {
        /// <summary>
        /// Used only by CommitEdit to block on the async save action; each item creates its own
        /// factory over a new JoinableTaskContext.
        /// </summary>
        private readonly Microsoft.VisualStudio.Threading.JoinableTaskFactory joinableTaskFactory = 
            new Microsoft.VisualStudio.Threading.JoinableTaskFactory(new Microsoft.VisualStudio.Threading.JoinableTaskContext());
        /// <summary>
        /// Grid column span of the row: the constructors set 2 when fullWidth is requested and 1
        /// otherwise.
        /// </summary>
        public int ColSpan { get; set; } = 1;
        public SettingItemTypes Type { get; set; }

        /// <summary>
        /// The action factories switch this to Visible only when they also assign ActionIcon; every
        /// other row keeps it Collapsed.
        /// </summary>
        public Visibility ActionIconVisibility { get; set; } = Visibility.Collapsed;

        public string? ActionIcon { get; set; } = null;

        public bool AutoUpdate { get; set; } = false;

        string? text;
        /// <summary>
        /// When TextFunc is set it wins on every read and the stored text is ignored, so the setter
        /// only matters for rows built without a text function.
        /// </summary>
        public string? Text
        {
            get
            {
                return TextFunc != null ? TextFunc() : text;
            }
            set
            {
                text = value;
            }
        }

        /// <summary>
        /// Rows without VisibleFunc are always Visible; otherwise the function is evaluated on each
        /// read, and RefreshValue raises a change for this property so bindings read it again.
        /// </summary>
        public Visibility Visibility
        {
            get
            {
                return VisibleFunc != null ? VisibleFunc() ? Visibility.Visible : Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Only items built by the generic Create receive a subject; the other constructors leave
        /// it null, so ValueChanged is null for those rows. The integer and decimal popups push
        /// each live dialog value into it while the dialog is open.
        /// </summary>
        readonly ISubject<object>? valueChangedSubject;
        public IObservable<object>? ValueChanged
        {
            get
            {
                // AsObservable hides the subject, so subscribers can listen but cannot push values
                // of their own.
                return valueChangedSubject?.AsObservable();
            }
        }

        /// <summary>
        /// JSON snapshot of Value written by StartEdit and read back by CancelEdit.
        /// </summary>
        string? savedValues;
        /// <summary>
        /// Caller callback run from the Value setter, only after the value actually changed.
        /// </summary>
        Action? whenChanged = null;
        object? value;
        /// <summary>
        /// The setter is private; the popups, option handlers and RefreshValue update it after the
        /// bound property has been written, so Value mirrors the property rather than driving it.
        /// </summary>
        public object? Value
        {
            get => value;
            private set
            {
                // Only when SetProperty reports a change is DisplayValue re-raised and whenChanged
                // run, so assigning an equal value again does nothing.
                if (SetProperty(ref this.value, value))
                {
                    RaisePropertyChanged(nameof(DisplayValue));
                    whenChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// Begins an edit session by serializing the current Value to JSON and remembering which
        /// options are marked current, so CancelEdit can restore both. It must run before
        /// CancelEdit, which reads savedValues. Reading OptionItems here builds the option list if
        /// it was never read before.
        /// </summary>
        public void StartEdit()
        {
            savedValues = Newtonsoft.Json.JsonConvert.SerializeObject(Value);
            checkedOptions.Clear();
            foreach (OptionItem item in OptionItems)
            {
                if (item.IsCurrent)
                {
                    checkedOptions.Add(item);
                }
            }
        }

        /// <summary>
        /// Deserializes the snapshot, writes it to the bound property first and then to Value, and
        /// restores each option's IsCurrent from the set saved by StartEdit. The restore matches
        /// options by reference, so it relies on OptionItems holding the same instances as at
        /// StartEdit; after a RefreshOptionItems in between, no option would be marked.
        /// </summary>
        public void CancelEdit()
        {
            // Deserializing into Value's runtime type makes a snapshot of an int come back as an
            // int instead of the JSON reader's default of long.
            var oldValue = Newtonsoft.Json.JsonConvert.DeserializeObject(savedValues, Value.GetType());
            // The property is restored before Value, so whenChanged, which runs inside the Value
            // setter, already sees the restored property.
            propertySetter(oldValue);
            Value = oldValue;
            foreach (OptionItem item in OptionItems)
            {
                item.IsCurrent = checkedOptions.Contains(item);
            }
        }

        /// <summary>
        /// Ends an edit session by running the save action synchronously through the
        /// JoinableTaskFactory, so the save has finished before RefreshAllValues is invoked.
        /// </summary>
        public void CommitEdit()
        {
            if (saveAction != null)
            {
                joinableTaskFactory.Run(async () => await saveAction());
            }
            RefreshValues();
        }

        /// <summary>
        /// Always ends with a trailing space, like the space the constructors append to Text: Value
        /// 5 with no renderer and no options gives "5 ", and a null text gives just " ".
        /// </summary>
        public string DisplayValue 
        { 
            get
            {
                return (Renderer != null ? Renderer(Value, this) : GetDefaultDisplayText(Value)) + " ";
            }
        }
        
        /// <summary>
        /// Resolution order: first the text of the option whose Value matches, when
        /// SetValueFromOptions is on; then InvalidOptionText whenever it was given and no option
        /// matched, which then replaces any formatted value; then a culture-formatted date or time,
        /// or ToString. A null value with none of these yields null.
        /// </summary>
        private string? GetDefaultDisplayText(object value)
        {
            if (SetValueFromOptions && OptionItems != null && OptionItems.Any())
            {
                // Compares by reference first and then with Equals, so a boxed enum member still
                // matches its option even though each boxing creates a new object.
                var entry = OptionItems.FirstOrDefault(x => x.Value == value || (x.Value?.Equals(value) ?? false));
                if (entry != null)
                {
                    return entry.Text;
                }
            }
            if (InvalidOptionText != null)
            {
                return InvalidOptionText;
            }
            switch (value)
            {
                case null:
                    return null;
                case TimeSpan timeSpan:
                    // DefaultThreadCurrentUICulture is null unless it has been set, and a null
                    // format provider makes ToString use the current culture.
                    return timeSpan.ToString("g", System.Globalization.CultureInfo.DefaultThreadCurrentUICulture);
                case TimeOnly timeSpan:
                    return timeSpan.ToString("t", System.Globalization.CultureInfo.DefaultThreadCurrentUICulture);
                case DateTime timeSpan:
                    return timeSpan.ToString("g", System.Globalization.CultureInfo.DefaultThreadCurrentUICulture);
                case DateOnly timeSpan:
                    return timeSpan.ToString("d", System.Globalization.CultureInfo.DefaultThreadCurrentUICulture);
                default:
                    return value.ToString();
            }
        }
        /// <summary>
        /// Set from Create's setValueFromOptions (default true); the other constructors leave it
        /// false, so their rows never look up option text.
        /// </summary>
        private bool SetValueFromOptions { get; set; }
        public string? InvalidOptionText { get; set; } = null;
        /// <summary>
        /// True only for HashSet-of-enum items; their option presses toggle set membership and skip
        /// the save and refresh step.
        /// </summary>
        public bool IsMultiOption { get; set; } = false;
        public Func<bool>? VisibleFunc { get; set; }

        public Func<string>? TextFunc { get; set; }

        /// <summary>
        /// Receives the boxed Value and this item; when set, DisplayValue uses it instead of
        /// GetDefaultDisplayText.
        /// </summary>
        public Func<object?, SettingItem, string?>? Renderer { get; set; }

        /// <summary>
        /// Built lazily on first read of OptionItems and replaced by RefreshOptionItems.
        /// </summary>
        IList<OptionItem>? optionItems = null;
        /// <summary>
        /// Installed only by the generic Create, so for other rows OptionItems stays null.
        /// </summary>
        Func<object?, IList<OptionItem>>? getOptionItems;
        /// <summary>
        /// The first read builds the list from the current Value, so options equal to it start out
        /// marked current.
        /// </summary>
        public IList<OptionItem>? OptionItems 
        { 
            get
            {
                if (optionItems == null)
                {
                    RefreshOptionItems();
                }
                return optionItems;
            }
            private set
            {
                optionItems = value;
            }
        }

        /// <summary>
        /// Rebuilds the list from the current Value with new OptionItem instances, so references to
        /// the previous instances, such as StartEdit's saved set, no longer match. Does nothing
        /// when no builder was installed.
        /// </summary>
        public void RefreshOptionItems()
        {
            if (getOptionItems != null)
            {
                optionItems = getOptionItems(Value);
            }
        }

        /// <summary>
        /// Bound items re-read their property into Value, which raises DisplayValue only when the
        /// value differs; unbound items with a renderer just re-raise DisplayValue so the renderer
        /// runs again. Visibility and Text are re-raised whenever they come from functions.
        /// </summary>
        public void RefreshValue()
        {
            if (propertyGetter != null)
            {
                Value = propertyGetter();
            }
            else if (Renderer != null)
            {
                RaisePropertyChanged(nameof(DisplayValue));
            }
            if (VisibleFunc != null)
            {
                RaisePropertyChanged(nameof(Visibility));
            }
            if (TextFunc != null)
            {
                RaisePropertyChanged(nameof(Text));
            }
        }
        /// <summary>
        /// Set by the owner; RefreshValues invokes it after CommitEdit and after accepted popup
        /// results or single-choice presses. When it is null, the call is skipped.
        /// </summary>
        public Action RefreshAllValues { get; set; }
        /// <summary>
        /// Raises both notifications unconditionally; option presses need this because a HashSet
        /// mutated in place keeps the same reference, so the Value setter would report no change.
        /// </summary>
        private void RaiseValueChanged()
        {
            RaisePropertyChanged(nameof(Value));
            RaisePropertyChanged(nameof(DisplayValue));
        }
        private void RefreshValues()
        {
            RefreshAllValues?.Invoke();
        }
        /// <summary>
        /// Set by the generic Create for numeric, string, IP address, time and date properties and
        /// by the action factories; it receives the sender used for navigation and this item.
        /// </summary>
        public Func<object, SettingItem, Task>? Popup { get; set; }

        /// <summary>
        /// Convenience overload that takes a lambda such as x =&gt; x.Name, turns it into a
        /// reflection-based getter and setter on target, and forwards every other argument
        /// unchanged. Only a body that is a direct property access is accepted; a field, a method
        /// call or a conversion wrapped around the member ends in ArgumentException.
        /// </summary>
        public static SettingItem Create<T, TProp>(INavigator navigator, string key, T target, Expression<Func<T, TProp>> propExpression, 
            Func<Task>? saveAction = null, IEnumerable<InputOption>? options = null, 
            int? minValue = null, int? maxValue = null, int? minLength = null, int? maxLength = null, Func<TProp?, string, string?>? renderer = null, 
            Func<IList<InputOption>>? getOptions = null, Func<bool>? visible = null, Action? whenChanged = null,
            Action<TProp, object>? realtimeChangedAction = null, Action? cancelAction = null, string? invalidOptionText = null, bool fullWidth = false,
            bool setValueFromOptions = true, Action<object>? dialogCreatorAction = null,
            InputTextModel.KeyboardTypes? keyboardType = null, string? inputTitle = null, Func<int>? maxValueFunc = null,
            bool excludeZeroEnum = false, int? stepSize = null) 
        {
            if (propExpression.Body is MemberExpression me && me.Member is PropertyInfo pi)
            {
                return Create<TProp>(navigator, key, () => (TProp)pi.GetValue(target), (v) => pi.SetValue(target, v), saveAction, options,
                    minValue, maxValue, minLength, maxLength, renderer, getOptions, visible, whenChanged, realtimeChangedAction, cancelAction,
                    invalidOptionText, fullWidth, setValueFromOptions, dialogCreatorAction, keyboardType, inputTitle, maxValueFunc, excludeZeroEnum, stepSize);
            }
            throw new ArgumentException();
        }
        /// <summary>
        /// Main factory: unless the caller passes options or getOptions, it chooses the editing
        /// style from TProp; with either of them the item is a plain choice list and no popup is
        /// built. It then adapts the renderer, constructs the item and installs getOptionItems,
        /// whose press handlers write the chosen value back to the property.
        /// </summary>
        public static SettingItem Create<TProp>(INavigator navigator, string key, Func<TProp?> propertyGetter, Action<TProp?> propertySetter,
            Func<Task>? saveAction = null, IEnumerable<InputOption>? options = null,
            int? minValue = null, int? maxValue = null, int? minLength = null, int? maxLength = null, Func<TProp?, string, string?>? renderer = null,
            Func<IList<InputOption>>? getOptions = null, Func<bool>? visible = null, Action? whenChanged = null, Action<TProp, object>? realtimeChangedAction = null,
            Action? cancelAction = null, string? invalidOptionText = null, bool fullWidth = false, bool setValueFromOptions = true,
            Action<object>? dialogCreatorAction = null, InputTextModel.KeyboardTypes? keyboardType = null, 
            string? inputTitle = null, Func<int>? maxValueFunc = null, bool excludeZeroEnum = false, int? stepSize = null) 
        {
            Func<object, SettingItem, Task>? popup = null;
            bool isMultiOption = false;
            var propertyType = typeof(TProp);
            // One subject per item, captured by the popups and handed to the constructor, so live
            // dialog values reach ValueChanged subscribers.
            ISubject<object> valueChangedSubject = new Subject<object>();
            IList<InputOption>? optionsList = null;
            // Explicit options take precedence; with only getOptions, optionsList stays null here
            // because getOptionItems fetches a fresh list on each build.
            if (options != null)
            {
                optionsList = options.ToList();
            }
            else if (getOptions == null)
            {
                optionsList = new List<InputOption>();
                // Booleans become a Yes and No choice list; the Yes/No renderer is installed only
                // when the caller supplied none.
                if (propertyType == typeof(bool))
                {
                    optionsList.Add(new InputOption(true, "Yes"));
                    optionsList.Add(new InputOption(false, "No"));
                    renderer ??= (v, s) => (bool)Convert.ChangeType(v, typeof(bool)) ? "Yes" : "No";
                }
                else if (propertyType.IsEnum || (Nullable.GetUnderlyingType(propertyType)?.IsEnum ?? false))
                {
                    optionsList.AddRange(Helper.GetEnumNamesAndDisplays(propertyType, excludeZeroEnum)
                        .Select(x => new InputOption(x.FinalValue, x.DisplayName, null)));
                }
                else if (propertyType == typeof(int) || propertyType == typeof(long) || propertyType == typeof(short) || propertyType == typeof(ushort) ||
                         propertyType == typeof(byte) || Nullable.GetUnderlyingType(propertyType) == typeof(int))
                {
                    popup = async (sender, item) =>
                    {
                        // Defaults when not given: the title is the key, the range is 0 to 100 and
                        // the step is 1. maxValueFunc wins over maxValue and is evaluated each
                        // time the popup opens, so the upper bound can change between openings.
                        var dialogData = new InputIntegerModel
                        {
                            Title = inputTitle ?? key,
                            InitialValue = Convert.ToInt32(item.Value),
                            MinValue = minValue ?? 0,
                            MaxValue = maxValueFunc?.Invoke() ?? maxValue ?? 100,
                            StepSize = stepSize ?? 1,
                            IsNullable = Nullable.GetUnderlyingType(propertyType) != null
                        };
                        // Convert.ToInt32 turns a null Value into 0, so for nullable properties
                        // the initial value is put back to null to show an empty field.
                        if (dialogData.IsNullable && item.Value == null)
                        {
                            dialogData.InitialValue = null;
                        }
                        // Whenever the dialog invokes it, the raw int is converted to TProp (for
                        // example 7 becomes (short)7 for a short property) and forwarded to
                        // realtimeChangedAction and ValueChanged, without touching the bound
                        // property.
                        dialogData.RealtimeUpdateAction = (v) =>
                        {
                            TProp? dValue;
                            if (Nullable.GetUnderlyingType(typeof(TProp)) != null)
                            {
                                if (v == null)
                                {
                                    dValue = default;
                                }
                                else
                                {
                                    var type = Nullable.GetUnderlyingType(typeof(TProp));
                                    dValue = (TProp)Convert.ChangeType(v, type);
                                }
                            }
                            else
                            {
                                dValue = (TProp)Convert.ChangeType(v, typeof(TProp));
                            }
                            realtimeChangedAction?.Invoke(dValue, dialogData);
                            valueChangedSubject?.OnNext(dValue);
                        };
                        // AsResult yields Some only when the route returned a value; any other
                        // outcome goes to the cancel branch.
                        var result = await navigator.NavigateRouteForResultAsync<int?>(sender, "InputInteger", data: dialogData).AsResult();
                        if (result.IsSome(out var newValue))
                        {
                            TProp convertedValue;
                            // A nullable property stores default for a null result; a non-nullable
                            // property rejects null with InvalidOperationException before anything
                            // is written.
                            if (Nullable.GetUnderlyingType(propertyType) != null)
                            {
                                if (newValue == null)
                                {
                                    convertedValue = default;
                                }
                                else
                                {
                                    var type = Nullable.GetUnderlyingType(propertyType);
                                    convertedValue = (TProp)Convert.ChangeType(newValue, type);
                                }
                            }
                            else
                            {
                                if (newValue == null)
                                {
                                    throw new InvalidOperationException($"Cannot assign null to non-nullable property of type {propertyType}.");
                                }
                                convertedValue = (TProp)Convert.ChangeType(newValue, propertyType);
                            }
                            // The property is written first, then Value receives the dialog's
                            // int?, then the save action is awaited, and only after it finishes
                            // are all values refreshed.
                            propertySetter(convertedValue);
                            item.Value = newValue;
                            if (saveAction != null)
                            {
                                await saveAction.Invoke();
                            }
                            item.RefreshValues();
                        }
                        else
                        {
                            cancelAction?.Invoke();
                        }
                    };
                }
                else if (propertyType == typeof(double) || propertyType == typeof(float))
                {
                    // Doubles and floats are edited as integer hundredths: 0.25 opens as 25, and a
                    // result of 37 is stored as 0.37. minValue and maxValue are therefore in
                    // hundredths, so the default range 0 to 100 means 0.00 to 1.00.
                    // dialogCreatorAction can adjust the model before navigation.
                    popup = async (sender, item) =>
                    {
                        InputIntegerModel dialogData = new InputIntegerModel()
                        {
                            Title = inputTitle ?? key,
                            InitialValue = (int)Math.Round(Convert.ToDouble(item.Value) * 100),
                            MinValue = minValue ?? 0,
                            MaxValue = maxValueFunc?.Invoke() ?? maxValue ?? 100,
                        };
                        dialogCreatorAction?.Invoke(dialogData);
                        dialogData.RealtimeUpdateAction = (v) =>
                        {
                            // A null live value counts as 0 before being divided back into
                            // hundredths.
                            TProp dValue = (TProp)Convert.ChangeType((double)(v??0) / 100, typeof(TProp));
                            realtimeChangedAction?.Invoke(dValue, dialogData);
                            valueChangedSubject?.OnNext(dValue);
                        };
                        var result = await navigator.NavigateRouteForResultAsync<int?>(sender, "InputInteger", data: dialogData).AsResult();
                        if (result.IsSome(out var newValue))
                        {
                            var convertedValue = (double)(newValue / 100.0);
                            propertySetter((TProp)Convert.ChangeType(convertedValue, propertyType));
                            item.Value = convertedValue;
                            if (saveAction != null)
                            {
                                await saveAction.Invoke();
                            }
                            item.RefreshValues();
                        }
                        else
                        {
                            cancelAction?.Invoke();
                        }
                    };
                }
                else if (propertyType == typeof(string) || propertyType == typeof(System.Net.IPAddress))
                {
                    popup = async (sender, item) =>
                    {
                        InputTextModel dialogData = new InputTextModel()
                        {
                            Title = inputTitle ?? key,
                            InitialValue = item.Value?.ToString(),
                            MinLength = minLength ?? 1,
                            MaxLength = maxLength ?? 40,
                        };
                        if (keyboardType != null)
                        {
                            dialogData.KeyboardType = keyboardType.Value;                    
                        }
                        var result = await navigator.NavigateRouteForResultAsync<string>(sender, "InputText", data: dialogData).AsResult();
                        if (result.IsSome(out var newValue))
                        {
                            // An empty result clears an IPAddress property to default; other text
                            // is parsed with IPAddress.Parse, which throws on text it rejects
                            // before the property is written. Value keeps the text as typed in
                            // both cases.
                            if (propertyType == typeof(System.Net.IPAddress))
                            {
                                if (string.IsNullOrEmpty(newValue))
                                {
                                    propertySetter(default);
                                }
                                else
                                {
                                    System.Net.IPAddress address = System.Net.IPAddress.Parse(newValue);
                                    propertySetter((TProp)Convert.ChangeType(address, propertyType));
                                }
                            }
                            else
                            {
                                propertySetter((TProp)Convert.ChangeType(newValue, propertyType));
                            }
                            item.Value = newValue;
                            if (saveAction != null)
                            {
                                await saveAction.Invoke();
                            }
                            item.RefreshValues();
                        }
                        else
                        {
                            cancelAction?.Invoke();
                        }
                    };
                }
                else if (propertyType == typeof(TimeSpan) || propertyType == typeof(TimeOnly) || Nullable.GetUnderlyingType(propertyType) == typeof(TimeSpan) || Nullable.GetUnderlyingType(propertyType) == typeof(TimeOnly))
                {
                    popup = async (sender, item) =>
                    {
                        InputTimeSpanModel dialogData = new InputTimeSpanModel()
                        {
                            Title = inputTitle ?? key,
                            AllowNull = Nullable.GetUnderlyingType(propertyType) != null
                        };
                        if (item.Value != null)
                        {
                            if (item.Value is TimeOnly timeOnly)
                            {
                                dialogData.InitialValue = timeOnly.ToTimeSpan();
                            }
                            else
                            {
                                dialogData.InitialValue = (TimeSpan)Convert.ChangeType(item.Value, typeof(TimeSpan));
                            }
                        }
                        var result = await navigator.NavigateRouteForResultAsync<TimeSpan>(sender, "InputTimeSpan", data: dialogData).AsResult();
                        if (result.IsSome(out var newValue))
                        {
                            // A TimeSpan.MinValue result is treated as cleared: the property is
                            // set to default and Value to null.
                            if (newValue == TimeSpan.MinValue)
                            {
                                propertySetter(default);
                                item.Value = null;
                            }
                            else
                            {
                                var nonNullableType = Nullable.GetUnderlyingType(propertyType);
                                if ((nonNullableType ?? propertyType) == typeof(TimeOnly))
                                {
                                    // A TimeOnly property receives TimeOnly.FromTimeSpan of the
                                    // result, so 1:30:00 becomes 01:30, while Value keeps the
                                    // TimeSpan.
                                    propertySetter((TProp)Convert.ChangeType(TimeOnly.FromTimeSpan(newValue), nonNullableType ?? propertyType));
                                }
                                else
                                {
                                    propertySetter((TProp)Convert.ChangeType(newValue, nonNullableType ?? propertyType));
                                }
                                item.Value = newValue;
                            }
                            if (saveAction != null)
                            {
                                await saveAction.Invoke();
                            }
                            item.RefreshValues();
                        }
                        else
                        {
                            cancelAction?.Invoke();
                        }
                    };
                }
                else if (propertyType == typeof(DateTime) || propertyType == typeof(DateOnly) || Nullable.GetUnderlyingType(propertyType) == typeof(DateTime) || Nullable.GetUnderlyingType(propertyType) == typeof(DateOnly))
                {
                    popup = async (sender, item) =>
                    {
                        InputDateModel dialogData = new InputDateModel()
                        {
                            Title = inputTitle ?? key,
                            AllowNull = Nullable.GetUnderlyingType(propertyType) != null
                        };
                        if (item.Value != null)
                        {
                            dialogData.InitialValue = item.Value is DateTime dateTime
                                ? DateOnly.FromDateTime(dateTime)
                                : (DateOnly)Convert.ChangeType(item.Value, typeof(DateOnly));
                        }
                        var result = await navigator.NavigateRouteForResultAsync<DateOnly>(sender, "InputDate", data: dialogData).AsResult();
                        if (result.IsSome(out var newValue))
                        {
                            // A DateOnly.MinValue result is treated as cleared: the property is
                            // set to default and Value to null.
                            if (newValue == DateOnly.MinValue)
                            {
                                propertySetter(default);
                                item.Value = null;
                            }
                            else
                            {
                                var nonNullableType = Nullable.GetUnderlyingType(propertyType);
                                if ((nonNullableType ?? propertyType) == typeof(DateTime))
                                {
                                    // A DateTime property is written at midnight of the chosen
                                    // day, so any earlier time of day is replaced.
                                    propertySetter((TProp)Convert.ChangeType(newValue.ToDateTime(TimeOnly.MinValue), typeof(DateTime)));
                                }
                                else
                                {
                                    propertySetter((TProp)Convert.ChangeType(newValue, nonNullableType ?? propertyType));
                                }
                                item.Value = newValue;
                            }
                            if (saveAction != null)
                            {
                                await saveAction.Invoke();
                            }
                            item.RefreshValues();
                        }
                        else
                        {
                            cancelAction?.Invoke();
                        }
                    };
                }
                else if (IsGenericHashSetType(propertyType))
                {
                    var genericArgs = propertyType.GetGenericArguments();

                    if (genericArgs.Length == 1 && genericArgs[0].IsEnum)
                    {
                        optionsList.AddRange(Helper.GetEnumNamesAndDisplays(genericArgs[0], excludeZeroEnum)
                            .Select(x => new InputOption(x.FinalValue, x.DisplayName, null)));
                        isMultiOption = true;
                    }
                }
            }
            // Adapts the typed renderer to the object-based Renderer: a non-null value is
            // converted to TProp through its underlying type for nullables and passed along with
            // the default display text, while a null value calls the renderer with default and
            // null.
            Func<object, SettingItem, string?>? finalRenderer = null;
            if (renderer != null)
            {
                finalRenderer = (v, s) => 
                {
                  if(v == null){return renderer(default, null);}
                  var type = Nullable.GetUnderlyingType(propertyType);
                  TProp? finalValue = (TProp)Convert.ChangeType(v, type??propertyType);
                  return renderer(finalValue, s.GetDefaultDisplayText(finalValue));
                };
            }
            // The getter result is boxed and the setter casts back to TProp; the constructor reads
            // the getter once, so Value starts in step with the property, and the initializer then
            // fills in the remaining settings.
            SettingItem newItem = new SettingItem(key, () => (object?)propertyGetter(), (v) => propertySetter((TProp?)v), finalRenderer, saveAction, whenChanged, fullWidth, valueChangedSubject)
            {
                IsMultiOption = isMultiOption,
                Popup = popup,
                VisibleFunc = visible,
                InvalidOptionText = invalidOptionText,
                SetValueFromOptions = setValueFromOptions
            };
            // Runs on the first OptionItems read and on each RefreshOptionItems; with getOptions,
            // the list is fetched again every time and stored back into optionsList.
            newItem.getOptionItems = (currentValue) =>
            {
                if (getOptions != null)
                {
                    optionsList = getOptions();
                }
                List<OptionItem> retVal = new();
                foreach (var o in optionsList)
                {
                    // Press handler: for a HashSet property it toggles the pressed value's
                    // membership in the live set and flips only this option's mark. For any other
                    // property it writes the value (default for null), stores it in Value, clears
                    // every mark and marks this option alone.
                    var opt = new OptionItem(o.Value, o.Text, (opt, v) =>
                    {
                        if (IsGenericHashSetType(propertyType))
                        {
                            var itemType = propertyType.GetGenericArguments()[0];

                            // The HashSet<T> methods are looked up by reflection because T is only
                            // known as a Type here; the set returned by the getter is changed in
                            // place, so the setter is never called.
                            var addMethod = typeof(HashSet<>).MakeGenericType(itemType).GetMethod("Add")!;
                            var removeMethod = typeof(HashSet<>).MakeGenericType(itemType).GetMethod("Remove")!;
                            var containsMethod = typeof(HashSet<>).MakeGenericType(itemType).GetMethod("Contains")!;
                            var hashSetValue = propertyGetter();

                            if ((bool)containsMethod.Invoke(hashSetValue,new object[] { v}))
                            {
                                removeMethod.Invoke(hashSetValue, new object[] { v });
                                opt.IsCurrent = false;
                            }
                            else
                            {
                                addMethod.Invoke(hashSetValue, new object[] { v });
                                opt.IsCurrent = true;
                            }
                        }
                        else
                        {
                            var type = Nullable.GetUnderlyingType(propertyType);
                            if (v == null)
                            {
                                propertySetter(default);
                            }
                            else
                            {
                                // Converting through the underlying type lets a nullable property
                                // take a plain boxed value, for example an int choice for an int?
                                // property.
                                propertySetter((TProp)Convert.ChangeType(v,type??propertyType));
                            }
                            newItem.Value = v;
                            newItem.ResetCurrentOptions();
                            opt.IsCurrent = true;
                        }
                        // Single-choice items save and refresh after every press; multi-option
                        // items are not saved or refreshed here.
                        if (!isMultiOption)
                        {
                            if (saveAction != null)
                            {
                                // The save is started on the thread pool and not awaited, so
                                // RefreshValues below can run before the save finishes.
                                Task.Run(async () => await saveAction.Invoke());
                            }
                            newItem.RefreshValues();
                        }
                        // For multi-option items this is the only change notification a press
                        // produces.
                        newItem.RaiseValueChanged();
                    });
                    // Initial mark when the list is built: the option matches currentValue by
                    // reference or by Equals.
                    if (o.Value == currentValue || (o.Value?.Equals(currentValue) ?? false))
                    {
                        opt.IsCurrent = true;
                    }
                    retVal.Add(opt);
                }
                // A HashSet value never equals a single option value, so for these properties
                // every mark is recomputed from membership in the property's current set.
                if (IsGenericHashSetType(propertyType))
                {

                    var itemType = propertyType.GetGenericArguments()[0];
                    var containsMethod = typeof(HashSet<>).MakeGenericType(itemType).GetMethod("Contains")!;
                    var hashSetValue = propertyGetter();
                    foreach (var o in retVal)
                    {
                        o.IsCurrent = (bool)containsMethod.Invoke(hashSetValue, new object[] { o.Value });
                    }

                }
                return retVal;
            };
            return newItem;
        }

        /// <summary>
        /// True only for a constructed HashSet&lt;T&gt; itself; a non-generic class derived from
        /// HashSet&lt;T&gt; or another set type returns false.
        /// </summary>
        static bool IsGenericHashSetType(Type type)
        {
            return type.IsGenericType &&
                   typeof(HashSet<>) == type.GetGenericTypeDefinition();
        }

        /// <summary>
        /// Read-only full-width row whose value text is produced by calling valueGetter through a
        /// renderer each time DisplayValue is read; without a getter, the value shows as a lone
        /// space.
        /// </summary>
        public static SettingItem CreateReadonlyText(string key ,Func<string>? valueGetter = null, Func<bool>? visible = null, bool autoUpdate = false)
        {
            return new SettingItem(key, valueGetter, true, SettingItemTypes.Text, visible, autoUpdate);
        }

        /// <summary>
        /// Fixed-text row: the string is stored as Value, so DisplayValue shows it through ToString
        /// plus a trailing space.
        /// </summary>
        public static SettingItem CreateReadonlyText(string key, string value, Func<bool>? visible = null)
        {
            return new SettingItem(key, value, true, SettingItemTypes.Text, visible);
        }

        public static SettingItem CreateHeader(string headerText)
        {
            // The object cast selects the constructor taking a fixed value instead of the one
            // taking a value getter, leaving Value null so DisplayValue is a lone space.
            return new SettingItem(headerText, (object?)null, true, SettingItemTypes.Header);
        }

        /// <summary>
        /// Unlike the text-function overload, this row stays visible unless a visible function is
        /// passed.
        /// </summary>
        public static SettingItem CreateInfo(string infoText, Func<bool>? visible = null)
        {
            return new SettingItem(infoText, (object?)null, true, SettingItemTypes.Info, visible);
        }
        /// <summary>
        /// When no visible function is given, the row hides itself whenever the text function
        /// returns null or an empty string.
        /// </summary>
        public static SettingItem CreateInfo(Func<string>? infoText, Func<bool>? visible = null)
        {
            return new SettingItem(infoText, null, true, SettingItemTypes.Info, visible);
        }
        /// <summary>
        /// Full-width action row whose Popup first shows a yes or no confirmation through
        /// menuFocusManager, passing "Confirm" and the key as its texts, and runs action only on
        /// yes; a no does nothing more.
        /// </summary>
        public static SettingItem CreateConfirmAction(IMenuFocusManager menuFocusManager, INavigator navigator, string key, Func<object, SettingItem, Task> action, string? icon, SettingItemTypes type = SettingItemTypes.Action)
        {
            // The empty string is stored as Value, so the row's value text is a lone space.
            SettingItem newItem = new SettingItem(key, string.Empty, true)
            {
                Popup  = async (sender, item) =>
                {
                    var result = await menuFocusManager.DisplayConfirmYesNo(sender, navigator, "Confirm", key, "Yes", "No");
                    if (result)
                    {
                        await action(sender, item);
                    }
                }
            };
            if (icon != null)
            {
                newItem.ActionIcon = icon;
                newItem.ActionIconVisibility = Visibility.Visible;
            }
            newItem.Type = type;
            return newItem;
        }

        /// <summary>
        /// Same as CreateConfirmAction without the confirmation step: the Popup hands sender and
        /// item straight to action.
        /// </summary>
        public static SettingItem CreateAction(INavigator navigator, string key, Func<object, SettingItem, Task> action, string? icon = null, SettingItemTypes type = SettingItemTypes.Action)
        {
            SettingItem newItem = new SettingItem(key, string.Empty, true)
            {
                Popup = (sender, item) =>
                {
                    return action(sender, item);
                }
            };
            if (icon != null)
            {
                newItem.ActionIcon = icon;
                newItem.ActionIconVisibility = Visibility.Visible;
            }
            newItem.Type = type;
            return newItem;
        }

        /// <summary>
        /// Writes the value field directly, so no change notification or whenChanged runs during
        /// construction; fullWidth maps to ColSpan 2.
        /// </summary>
        private SettingItem(string text, object? value, bool fullWidth = false, SettingItemTypes type = SettingItemTypes.Text, Func<bool>? visible = null, bool autoUpdate = false)
        {
            Text = text + " ";
            this.value = value;
            this.ColSpan = fullWidth ? 2 : 1;
            this.Type = type;
            VisibleFunc = visible;
            AutoUpdate = autoUpdate;
        }

        /// <summary>
        /// Text comes from the function on every read; no trailing space is appended here, unlike
        /// the fixed-text constructors.
        /// </summary>
        private SettingItem(Func<string>? text, object? value, bool fullWidth = false, SettingItemTypes type = SettingItemTypes.Text, Func<bool>? visible = null, bool autoUpdate = false)
        {
            TextFunc = text;
            this.value = value;
            this.ColSpan = fullWidth ? 2 : 1;
            this.Type = type;
            VisibleFunc = visible;
            AutoUpdate = autoUpdate;
            if (type == SettingItemTypes.Info && VisibleFunc == null)
            {
                VisibleFunc = () => !string.IsNullOrEmpty(Text);
            }
        }
        private SettingItem(string text, Func<string?>? valueGetter, bool fullWidth = false, SettingItemTypes type = SettingItemTypes.Text, Func<bool>? visible = null, bool autoUpdate = false)
        {
            Text = text + " ";
            if (valueGetter != null)
            {
                Renderer = (v, item) => valueGetter();
            }
            this.ColSpan = fullWidth ? 2 : 1;
            this.Type = type;
            VisibleFunc = visible;
            AutoUpdate = autoUpdate;
            if (type == SettingItemTypes.Info && VisibleFunc == null)
            {
                VisibleFunc = () => !string.IsNullOrEmpty(Text);
            }
        }

        /// <summary>
        /// Constructor for bound items; VisibleFunc, Popup and the option settings are filled in
        /// afterwards by Create's object initializer.
        /// </summary>
        private SettingItem(string text, Func<object?> propertyGetter, Action<object?>? propertySetter, Func<object, SettingItem, string>? renderer,
            Func<Task>? saveAction, Action? whenChanged, bool fullWidth = false, ISubject<object>? valueChangedSubject = null, bool autoUpdate = false)
        {
            Text = text + " ";
            this.ColSpan = fullWidth ? 2 : 1;
            this.Renderer = renderer;
            AutoUpdate = autoUpdate;
            this.propertyGetter = propertyGetter;
            this.propertySetter = propertySetter;
            this.value = propertyGetter();
            this.saveAction = saveAction;
            this.whenChanged = whenChanged;
            this.valueChangedSubject = valueChangedSubject;
        }
        
        /// <summary>
        /// Null for every row not made by the generic Create; RefreshValue then leaves Value
        /// untouched.
        /// </summary>
        readonly Func<object?>? propertyGetter;
        readonly Action<object?>? propertySetter;
        readonly Func<Task>? saveAction;
        /// <summary>
        /// Filled by StartEdit and read by CancelEdit; OptionItem has no equality override, so
        /// membership is by reference.
        /// </summary>
        HashSet<OptionItem> checkedOptions = new HashSet<OptionItem>();
        public enum SettingItemTypes
        {
            Normal,
            Header,
            Action,
            ActionDanger,
            Text,
            Info
        }

        void SetCurrentOption(OptionItem o)
        {
            foreach (var opt in OptionItems)
            {
                opt.IsCurrent = opt == o;
            }
        }
        void ResetCurrentOptions()
        {
            foreach (var opt in OptionItems)
            {
                opt.IsCurrent = false;
            }
        }
        /// <summary>
        /// One selectable choice: Pressed hands this option and its Value to the handler built in
        /// Create. IsCurrent is a plain property that raises no change notification when the
        /// handlers set it.
        /// </summary>
        public class OptionItem
        {
            public OptionItem(object value, string text, Action<OptionItem, object> chooseAction)
            {
                Value = value;
                Text = text;
                this.chooseAction = chooseAction;
            }
            readonly Action<OptionItem, object> chooseAction;
            public object Value { get; set; }
            public string Text { get; set; }

            public bool IsCurrent { get; set; }
            public void Pressed()
            {
                chooseAction(this, Value);
            }
        }
    }
}

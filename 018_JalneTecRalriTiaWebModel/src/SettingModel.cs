/*
 * Describes one editable setting for a web client and writes values sent back by the client into a
 * property on some target object, found by reflection. Create reads the property from a lambda
 * such as x => x.Volume, captures its current value, picks a UI type from the property's CLR type,
 * and keeps the PropertyInfo, target and change callback in private fields.
 * PopulateFromJsonElement reads those fields, so it must run only on an instance built by Create.
 * It turns the JSON value into a CLR value, compares it with Value, and on a change updates both
 * and fires the callback.
 */
using Destructurama.Attributed;
using JalneTec.RalriTia.Common;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel
{
    public class SettingModel
    {
        /// <summary>
        /// Create stores these names upper-cased in Type, so the serialized values are "TEXT",
        /// "CHECKBOX", "RANGE", "OPTIONS" and "INTEGER"; Unknown is never assigned.
        /// </summary>
        public enum SettingTypes
        {
            Unknown = 0,
            Text = 1,
            Checkbox = 2,
            Range = 3,
            Options = 4,
            Integer = 5

        }

        /// <summary>
        /// Only Create sets these three fields; System.Text.Json writes public properties, so they
        /// never reach the client.
        /// </summary>
        private PropertyInfo propertyInfo;
        private object target;
        private Action modified;

        public string Id { get; set; }
        public string Label { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Description { get; set; }

        /// <summary>
        /// The value read from the target at creation, later replaced by whatever SetValue stores;
        /// incoming values are compared with it to detect a change.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public object Value { get; set; }
        public string Type { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? MinValue { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? MaxValue { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? MinLength { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? MaxLength { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Tooltip { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string LinkUrl { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string LinkText { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public List<InputOptionModel<string>> Options { get; set; }

        /// <summary>
        /// Returns true and invokes the callback only when the stored value changed; an equal value
        /// returns false and leaves the target untouched.
        /// </summary>
        public bool PopulateFromJsonElement(JsonElement input)
        {
            var inputValue = DeserializeJsonElement(input);
            Type propType = propertyInfo.PropertyType;

            // Enum and nullable-enum properties go through Enum.TryParse instead of the
            // Convert.ChangeType path below.
            if (propType.IsEnum || (Nullable.GetUnderlyingType(propType)?.IsEnum ?? false))
            {
                // Handle nullable enums first
                if (inputValue == null && Nullable.GetUnderlyingType(propType) != null)
                {
                    if (Value != null)
                    {
                        SetValue(null);
                        modified?.Invoke();
                        return true;
                    }
                    return false;
                }

                // Parsing is case-sensitive on the value's string form; a JSON number 2 arrives as
                // the double 2, prints as "2" and parses as a numeric enum value, while 2.5 fails
                // and reaches the exception.
                if (Enum.TryParse(Nullable.GetUnderlyingType(propType) ?? propType, inputValue?.ToString(), ignoreCase: false, out object enumValue))
                {
                    if (!object.Equals(Value, enumValue))
                    {
                        SetValue(enumValue);
                        modified?.Invoke();
                        return true;
                    }
                    return false;
                }

                throw new ArgumentException($"Unable to parse enum value: {inputValue}");
            }

            // Handle nullable types
            var underlying = Nullable.GetUnderlyingType(propType);
            // For Nullable<T> properties, null and blank strings both clear the value, so "" or "
            // " resets an int? to null instead of failing conversion.
            if (underlying != null)
            {
                // Treat empty strings as null
                if (inputValue == null || (inputValue is string s && string.IsNullOrWhiteSpace(s)))
                {
                    if (Value == null)
                        return false; // already null

                    SetValue(null);
                    modified?.Invoke();
                    return true;
                }
                // Not empty, treat as underlying type
            }

            // Numbers arrive as doubles, so Convert rounds ties to even for int targets: 7.0 gives
            // 7, 2.5 gives 2, and 300 into a byte throws OverflowException; null for a
            // non-nullable value type throws InvalidCastException.
            var convertedValue = Convert.ChangeType(inputValue, underlying ?? propType);

            // Special case: treat empty string and null as equal for string properties
            if (propType == typeof(string) &&
                string.IsNullOrEmpty((string)Value) &&
                string.IsNullOrEmpty((string)convertedValue))
            {
                return false;
            }

            // Both sides now have the property's type, so a stored 5 and an incoming 5.0 compare
            // equal and nothing is written.
            if (!object.Equals(convertedValue, Value))
            {
                SetValue(convertedValue);
                modified?.Invoke();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Keeps Value and the target property in step; converting to the underlying type lets an
        /// int? property receive a boxed int.
        /// </summary>
        private void SetValue(object newValue)
        {
            Value = newValue;
            Type propType = propertyInfo.PropertyType;
            propertyInfo.SetValue(target, newValue == null ? null :
                       Convert.ChangeType(newValue, Nullable.GetUnderlyingType(propType) ?? propType));
        }

        /// <summary>
        /// Every JSON number, whole or not, becomes a double; objects and arrays throw
        /// NotSupportedException.
        /// </summary>
        static private object DeserializeJsonElement(JsonElement jsonElement)
        {
            switch (jsonElement.ValueKind)
            {
                case JsonValueKind.Undefined:

                case JsonValueKind.Null:
                    return null;

                case JsonValueKind.Number:
                    return jsonElement.GetDouble();

                case JsonValueKind.String:
                    return jsonElement.GetString();

                case JsonValueKind.True:
                case JsonValueKind.False:
                    return jsonElement.GetBoolean();

                default:
                    throw new NotSupportedException($"Unsupported JsonValueKind: {jsonElement.ValueKind}");
            }
        }



        /// <summary>
        /// The Id comes from the label with spaces removed and lower-cased, so "Output Rate" gives
        /// "outputrate" and labels differing only in spaces or case collide.
        /// </summary>
        public static SettingModel Create<T, TProp>(string label, T target, Expression<Func<T, TProp>> propExpression, int? minValue = null, int? maxValue = null, int? minLength = null, int? maxLength = null, IEnumerable<InputOptionModel<string>>? options = null,
            string? help = null, Action onChange = null, string? linkUrl = null, string? linkText = null)
        {
            var labelForPrefs = label.Replace(" ", "").ToLower();
            return Create(labelForPrefs, label, target, propExpression, minValue, maxValue, minLength, maxLength, options, help, onChange, linkUrl, linkText);
        }

        public static SettingModel Create<T, TProp>(string key, string label, T target, Expression<Func<T, TProp>> propExpression, int? minValue = null, int? maxValue = null, int? minLength = null, int? maxLength = null, IEnumerable<InputOptionModel<string>>? options = null,
            string? help = null, Action onChange = null, string? linkUrl = null, string? linkText = null)
        {
            var sm = new SettingModel
            {
                Id = key,
                Label = label,
                MinValue = minValue,
                MaxValue = maxValue,
                MinLength = minLength,
                MaxLength = maxLength,
                modified = onChange,
                Tooltip = help,
                LinkUrl = linkUrl,
                LinkText = linkText
            };

            // Only a direct property access is accepted; a field, a method call or a body wrapped
            // in a conversion throws NotImplementedException.
            if (propExpression.Body is MemberExpression memberExpression)
            {
                if (memberExpression.Member is PropertyInfo propInfo)
                {
                    Type propType = propInfo.PropertyType;
                    sm.Value = propInfo.GetValue(target);
                    sm.propertyInfo = propInfo;
                    sm.target = target;

                    if (propType == typeof(string))
                    {
                        sm.Type = SettingTypes.Text.ToString().ToUpper();
                    }
                    else if (propType == typeof(bool))
                    {
                        sm.Type = SettingTypes.Checkbox.ToString().ToUpper();
                    }
                    else if (propType == typeof(int))
                    {
                        // A null maxValue makes the comparison false, so an unbounded int becomes
                        // RANGE; maxValue 255 gives INTEGER, 100 gives RANGE.
                        sm.Type = (maxValue > 200 ? SettingTypes.Integer : SettingTypes.Range).ToString().ToUpper();
                    }
                    else if (propType == typeof(int?))
                    {
                        sm.Type = SettingTypes.Integer.ToString().ToUpper();
                    }
                    else if (propType == typeof(byte))
                    {
                        sm.Type = SettingTypes.Range.ToString().ToUpper();
                    }
                    else if (propType.IsEnum || (Nullable.GetUnderlyingType(propType)?.IsEnum ?? false))
                    {
                        var optList = new List<InputOptionModel<string>>();
                        optList.AddRange(Helper.GetEnumNamesAndDisplays(propType, false).Select(x =>
                        {
                            return new InputOptionModel<string>(x.EnumValue?.ToString() ?? string.Empty, x.DisplayName);
                        }));
                        sm.Options = optList;
                        sm.Type = SettingTypes.Options.ToString().ToUpper();
                    }
                    else
                    {
                        // treat as string
                        sm.Type = SettingTypes.Text.ToString().ToUpper();
                    }

                    // Caller-supplied options override the type chosen above and replace any
                    // enum-derived list.
                    if (options != null)
                    {
                        sm.Type = SettingTypes.Options.ToString().ToUpper();
                        sm.Options = options.ToList();
                    }

                }
                else
                {
                    throw new NotImplementedException();
                }
            }
            else
            {
                throw new NotImplementedException();
            }
            return sm;
        }
    }
}

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// General helpers for the settings screens.
/// </summary>
public static class Helper
{
    /// <summary>
    /// The values of an enum (or nullable enum) with the names to show: the Display or Description
    /// attribute when present, else the member name. The zero value is left out when asked.
    /// </summary>
    public static List<(object EnumValue, string DisplayName)> GetEnumNamesAndDisplays(Type enumType, bool excludeZero)
    {
        enumType = Nullable.GetUnderlyingType(enumType) ?? enumType;
        var result = new List<(object, string)>();
        foreach (var field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            object value = field.GetValue(null);
            if (excludeZero && Convert.ToInt64(value) == 0)
                continue;
            string display = field.GetCustomAttribute<DisplayAttribute>()?.GetName()
                ?? field.GetCustomAttribute<DescriptionAttribute>()?.Description
                ?? field.Name;
            result.Add((value, display));
        }
        return result;
    }
}

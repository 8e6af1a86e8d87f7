using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// The JSON settings of the stored data (database rows, backups, host configuration): enums as
/// upper-case names, read back whatever their case, and collections replaced rather than appended
/// to when read into an existing object.
/// </summary>
public static class JsonSettings
{
    public static JsonSerializerSettings GetDatabaseSerializerSettings() => new()
    {
        Converters = [new StringEnumConverter(new UpperCaseNamingStrategy(), true)],
        ObjectCreationHandling = ObjectCreationHandling.Replace,
    };
}

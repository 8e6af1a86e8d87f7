using JalneTec.RalriTia.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Serializer settings for the remote wire protocol: enums travel as upper-case names
/// (integer values are still accepted), and $type names are bound through
/// <see cref="WireSerializationBinder"/>.
/// </summary>
internal static class WireJsonSettings
{
    /// <summary>
    /// TypeNameHandling.Auto writes and reads $type only where the declared type differs from the
    /// runtime type, so every such name passes through the binder below before an instance is
    /// created.
    /// </summary>
    public static readonly JsonSerializerSettings JsonSerializerSettings = new()
    {
        Converters = [new StringEnumConverter(new UpperCaseNamingStrategy(), allowIntegerValues: true)],
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto,
        SerializationBinder = new WireSerializationBinder(),
        ContractResolver = new WireContractResolver(),
    };
}

/// <summary>
/// $type gate for untrusted wire JSON: resolve through DefaultSerializationBinder,
/// then allow only primitives, the app's own namespaces, Haukcode.Reactive and a fixed
/// set of framework building blocks (including ValueTuple).
/// </summary>
internal sealed class WireSerializationBinder : ISerializationBinder
{
    private static readonly ISerializationBinder Default = new DefaultSerializationBinder();

    // Framework building blocks only (never System.Diagnostics.Process and friends).
    private static readonly HashSet<Type> SafeFrameworkTypes = new()
    {
        typeof(object), typeof(string), typeof(decimal),
        typeof(DateTime), typeof(DateTimeOffset), typeof(DateOnly), typeof(TimeOnly), typeof(TimeSpan),
        typeof(Guid), typeof(Uri),
        typeof(List<>), typeof(Dictionary<,>), typeof(HashSet<>), typeof(KeyValuePair<,>), typeof(Nullable<>),
        typeof(IList<>), typeof(ICollection<>), typeof(IEnumerable<>), typeof(IReadOnlyList<>),
        typeof(IReadOnlyCollection<>), typeof(IDictionary<,>), typeof(IReadOnlyDictionary<,>),
        typeof(System.Collections.ObjectModel.ReadOnlyCollection<>),
        typeof(ValueTuple<>), typeof(ValueTuple<,>), typeof(ValueTuple<,,>), typeof(ValueTuple<,,,>),
        typeof(ValueTuple<,,,,>), typeof(ValueTuple<,,,,,>), typeof(ValueTuple<,,,,,,>), typeof(ValueTuple<,,,,,,,>),
    };

    public Type BindToType(string? assemblyName, string typeName)
    {
        // Resolve first and check afterwards, so the allow-list is applied to the real Type,
        // including its generic arguments, rather than to the text of the name.
        var type = Default.BindToType(assemblyName, typeName);
        if (!IsAllowed(type))
            throw new JsonSerializationException($"Type '{type.FullName}' is not permitted on the remote wire protocol.");
        return type;
    }

    public void BindToName(Type serializedType, out string? assemblyName, out string? typeName)
    {
        // Names are written unchanged. Only the read path is restricted, so the serializer can
        // emit a $type that this binder would later refuse.
        Default.BindToName(serializedType, out assemblyName, out typeName);
    }

    private static bool IsAllowed(Type type)
    {
        // An array is allowed only when its element type is, so object[] passes but an array of a
        // disallowed type is rejected.
        if (type.IsArray)
        {
            var element = type.GetElementType();
            return element is not null && IsAllowed(element);
        }
        if (type.IsGenericType)
        {
            // The open definition and every argument must pass. List<Process> fails on the
            // argument even though List<> is listed.
            if (!IsLeafAllowed(type.GetGenericTypeDefinition()))
                return false;
            foreach (var argument in type.GetGenericArguments()) // e.g. ValueTuple<AppSettings, List<string>>
                if (!IsAllowed(argument))
                    return false;
            return true;
        }
        return IsLeafAllowed(type);
    }

    private static bool IsLeafAllowed(Type type)
    {
        if (type.IsPrimitive)
            return true;
        var ns = type.Namespace;
        // Ordinal prefix match: any namespace beginning with "JalneTec" passes, including ones that
        // merely share the prefix.
        if (ns is not null && ns.StartsWith("JalneTec", StringComparison.Ordinal))
            return true; // JalneTec.*/RalriTia.*
        if (ns is not null && ns.StartsWith("Haukcode.Reactive", StringComparison.Ordinal))
            return true; // Haukcode.Reactive.Unit
        // Exact Type lookup. Closed generics never reach this point directly because IsAllowed
        // splits them into definition and arguments first.
        return SafeFrameworkTypes.Contains(type);
    }
}

/*
 * Json.NET contract resolver that builds each property as the default resolver would, then marks
 * it ignored when its declared type is constructed from the generic IObservable or IObserver
 * definition.
 */
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JalneTec.RalriTia;

// Ignores properties typed as bare IObservable<T> / IObserver<T> so only plain
// state is serialized.
internal sealed class WireContractResolver : DefaultContractResolver
{
    protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
    {
        var property = base.CreateProperty(member, memberSerialization);
        if (IsBareObservable(property.PropertyType))
        {
            property.Ignored = true;
        }
        return property;
    }

    private static bool IsBareObservable(Type? type)
    {
        // Non-generic types, and types that merely implement these interfaces, are kept, because
        // only the property's own generic definition is compared.
        if (type == null || !type.IsGenericType) return false;
        var def = type.GetGenericTypeDefinition();
        return def == typeof(IObservable<>) || def == typeof(IObserver<>);
    }
}

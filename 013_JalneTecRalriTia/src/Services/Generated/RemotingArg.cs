using Newtonsoft.Json.Linq;

namespace JalneTec.RalriTia.Services.Generated
{
    /// <summary>
    /// Reads a remoting argument that may have come over JSON: a value of the right type, a JToken
    /// or a primitive.
    /// </summary>
    public static class RemotingArg
    {
        /// <summary>
        /// Reads a remoting argument as the given type, converting a JToken to that type and converting an
        /// enum from its string name.
        /// </summary>
        public static T Arg<T>(object value)
        {
            // A value already of the target type is returned as is, before the null check; for a
            // nullable or reference T, null then gives default.
            if (value is T typed)
            {
                return typed;
            }
            if (value == null)
            {
                return default;
            }
            if (value is JToken token)
            {
                return token.ToObject<T>();
            }
            var targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (targetType.IsEnum)
            {
                // Enum names match ignoring case; an unknown name throws.
                return (T)Enum.Parse(targetType, value.ToString(), true);
            }
            // Other primitives are converted to the underlying type, so a nullable target gets its
            // non-null value.
            return (T)Convert.ChangeType(value, targetType);
        }
    }
}

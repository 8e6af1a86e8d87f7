using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A single named value belonging to a <see cref="CustomMenu"/>.
    /// </summary>
    public class CustomMenuSettingData
    {
        public int Id { get; set; }
        /// <summary>The control-value id or code carried by this row.</summary>
        public string Code { get; set; }
        /// <summary>The row's value.</summary>
        public string Value { get; set; }

        public bool OnlyAdmin { get; set; }
        public bool AvailableToGuests { get; set; }
        public bool Enabled { get; set; } = true;

        public string ContentHash { get; set; }

        /// <summary>Moment this row was first created.</summary>
        public DateTimeOffset Created { get; set; }
        /// <summary>Last modification time of the row.</summary>
        public DateTimeOffset? LastModified { get; set; }
        /// <summary>Id of the user that created the row.</summary>
        public int? CreatedUserId { get; set; }
    }

    /// <summary>
    /// Content-only JSON signature of an object: bookkeeping and read-only properties are left out.
    /// </summary>
    public static class CustomMenuSignature
    {
        private static readonly HashSet<string> IgnoredProperties = new(StringComparer.Ordinal)
        {
            nameof(DataEntity.IsSaved),
            nameof(DataEntity.Created),
            nameof(DataEntity.LastModified),
            nameof(DataEntity.CreatedUserId),
            nameof(DataEntity.Age),
            "CustomMenuId"
        };

        private static readonly JsonSerializerSettings Settings = new()
        {
            ContractResolver = new ContentOnlyContractResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        /// <summary>
        /// Null yields an empty string, so two nulls compare equal.
        /// </summary>
        public static string Of(object value) =>
            value is null ? string.Empty : JsonConvert.SerializeObject(value, Settings);

        private sealed class ContentOnlyContractResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                // A property is kept only when its name is not in the ignored set and it is
                // writable or not a property at all. This drops computed values such as Age along
                // with the bookkeeping fields.
                if ((property.PropertyName is null 
                    || !IgnoredProperties.Contains(property.PropertyName)) 
                    && (member is not PropertyInfo pi || pi.CanWrite))
                    return property;
                property.Ignored = true;
                return property;
            }
        }
    }
}

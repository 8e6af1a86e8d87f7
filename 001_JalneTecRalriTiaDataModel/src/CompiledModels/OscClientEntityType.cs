/*
 * Describes the OscClient entity to an Entity Framework Core runtime model without building it by
 * convention scanning: Create adds the entity type, its twelve properties, its primary key and its
 * index, and CreateAnnotations then attaches the relational table mapping to the same
 * RuntimeEntityType. Create must run first, since CreateAnnotations only decorates the object
 * Create returns. Each property is bound to both the public OscClient property and its
 * compiler-named auto-property backing field through reflection, so renaming a property or turning
 * it into a hand-written property changes what these lookups find.
 */
namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    using System;
    using System.Reflection;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Metadata;
    using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

    /// <summary>
    /// Marks the type as internal Entity Framework API surface, which analyzers flag when
    /// application code calls it directly.
    /// </summary>
    [EntityFrameworkInternal]
    public class OscClientEntityType
    {
        /// <summary>
        /// Passing a base entity type makes OscClient derive from it in the model; with the default
        /// null it is a root type.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // The counts declared here are used to size the type's collections, so propertyCount
            // 12 must match the twelve AddProperty calls below and keyCount and unnamedIndexCount
            // the single key and index.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.OscClient",
                typeof(OscClient),
                baseEntityType,
                derivedTypesCount: 0,
                propertyCount: 12,
                unnamedIndexCount: 1,
                keyCount: 1);

            // OnAdd with sentinel 0 means an entity whose OscClientId is still 0 gets a value from
            // the database on insert, while PropertySaveBehavior.Throw makes any change to the key
            // after saving raise an exception.
            var oscClientId = runtimeEntityType.AddProperty(
                "OscClientId",
                typeof(int),
                propertyInfo: typeof(OscClient).GetProperty("OscClientId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OscClient).GetField("<OscClientId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueGenerated: ValueGenerated.OnAdd,
                sentinel: 0);

            // For the bool properties the sentinel false is the value treated as unset, so a
            // default-valued instance reads as not yet assigned.
            var anySource = runtimeEntityType.AddProperty(
                "AnySource",
                typeof(bool),
                propertyInfo: typeof(OscClient).GetProperty("AnySource", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OscClient).GetField("<AnySource>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: false);

            // The sentinel equals default(DateTimeOffset), a zero ticks value with a zero offset,
            // so a Created left at its default counts as unset.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(OscClient).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OscClient).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0, 0, 0, 0, 0)));

            // Nullable value types such as int? and DateTimeOffset? pass nullable: true, which
            // lets the matching column hold NULL.
            var createdUserId = runtimeEntityType.AddProperty(
                "CreatedUserId",
                typeof(int?),
                propertyInfo: typeof(OscClient).GetProperty("CreatedUserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OscClient).GetField("<CreatedUserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                nullable: true);

            var deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(OscClient).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OscClient).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                nullable: true);

            var enabled = runtimeEntityType.AddProperty(
                "Enabled",
                typeof(bool),
                propertyInfo: typeof(OscClient).GetProperty("Enabled", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OscClient).GetField("<Enabled>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: false);

            var feedbackPort = runtimeEntityType.AddProperty(
                "FeedbackPort",
                typeof(int?),
                propertyInfo: typeof(OscClient).GetProperty("FeedbackPort", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OscClient).GetField("<FeedbackPort>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                nullable: true);

            var feedbackTimeoutHours = runtimeEntityType.AddProperty(
                "FeedbackTimeoutHours",
                typeof(int),
                propertyInfo: typeof(OscClient).GetProperty("FeedbackTimeoutHours", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OscClient).GetField("<FeedbackTimeoutHours>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: 0);

            var lastModified = runtimeEntityType.AddProperty(
                "LastModified",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(OscClient).GetProperty("LastModified", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OscClient).GetField("<LastModified>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                nullable: true);

            // Name passes no sentinel or nullable argument, unlike the value-type properties
            // above.
            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(OscClient).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OscClient).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save);

            var sendStatusUpdates = runtimeEntityType.AddProperty(
                "SendStatusUpdates",
                typeof(bool),
                propertyInfo: typeof(OscClient).GetProperty("SendStatusUpdates", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OscClient).GetField("<SendStatusUpdates>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: false);

            // SourceIp is the only column of the unique index added below.
            var sourceIp = runtimeEntityType.AddProperty(
                "SourceIp",
                typeof(string),
                propertyInfo: typeof(OscClient).GetProperty("SourceIp", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OscClient).GetField("<SourceIp>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save);

            // The key contains only OscClientId; SetPrimaryKey then promotes it, because AddKey
            // alone registers an alternate key.
            var key = runtimeEntityType.AddKey(
                new[] { oscClientId });
            runtimeEntityType.SetPrimaryKey(key);

            // unique: true makes the database reject a second OscClient row with the same
            // SourceIp, so an insert or update that duplicates one fails on save; name null leaves
            // the index unnamed, which unnamedIndexCount accounts for.
            var index = runtimeEntityType.AddIndex(
                new[] { sourceIp },
                name: null,
                unique: true);

            // The returned type is the object later passed to CreateAnnotations.
            return runtimeEntityType;
        }

        /// <summary>
        /// Run after Create, on the type it returned, to finish the relational mapping.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // Null function, SQL query, view and view schema annotations mean OscClient is mapped
            // only to a table, not to a function, raw query or view.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            // A null schema leaves the table in the provider's default schema.
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Queries and updates for OscClient target the table named OscClient.
            runtimeEntityType.AddAnnotation("Relational:TableName", "OscClient");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

/*
 * Registers the OscBinding entity with Entity Framework Core's runtime model. Create adds its
 * three properties and a primary key, and CreateAnnotations maps the type to the OscBinding table.
 * Each property is bound to its auto-property backing field with field access preferred, so the
 * property accessors are bypassed. CreateAnnotations needs the entity type that Create returns.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    [EntityFrameworkInternal]
    public class OscBindingEntityType
    {
        /// <summary>
        /// Returns the new entity type so that CreateAnnotations can be applied to it afterwards.
        /// baseEntityType is null unless OscBinding sits under a base type.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.OscBinding",
                typeof(OscBinding),
                baseEntityType,
                propertyCount: 3,
                keyCount: 1);

            // OscBindingId is filled by the database on insert while it holds the sentinel 0.
            // PropertySaveBehavior.Throw turns any change to it after saving into an exception.
            var oscBindingId = runtimeEntityType.AddProperty(
                "OscBindingId",
                typeof(int),
                propertyInfo: typeof(OscBinding).GetProperty("OscBindingId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OscBinding).GetField("<OscBindingId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                propertyAccessMode: PropertyAccessMode.PreferField,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // AddressPath has no nullable flag, so it is a required string column.
            var addressPath = runtimeEntityType.AddProperty(
                "AddressPath",
                typeof(string),
                propertyInfo: typeof(OscBinding).GetProperty("AddressPath", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OscBinding).GetField("<AddressPath>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            // ArgIndex is a required int with no value generation, so its sentinel 0 is an
            // ordinary stored value. An ArgIndex that was never set is indistinguishable from
            // index 0.
            var argIndex = runtimeEntityType.AddProperty(
                "ArgIndex",
                typeof(int),
                propertyInfo: typeof(OscBinding).GetProperty("ArgIndex", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(OscBinding).GetField("<ArgIndex>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0);

            // The primary key is a single column, OscBindingId.
            var key = runtimeEntityType.AddKey(
                new[] { oscBindingId });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Only the table name carries a value. The null schema, view, function and SQL query
        /// entries keep the entity mapped to the OscBinding table in the provider's default schema.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "OscBinding");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

/*
 * Builds Entity Framework Core runtime metadata for the MonitoredAttribute entity, so the model
 * can be loaded from this code rather than assembled by conventions when the context starts.
 * Create registers the entity type with eight scalar properties, no foreign keys, and one primary
 * key on MonitoredAttributeId. CreateAnnotations then adds relational annotations to the entity
 * type Create returns, mapping it to the MonitoredAttribute table.
 */
using System;
using System.Reflection;
using JalneTec.RalriTia.DataModel;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.ChangeTracking.Internal;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.Json;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore.ValueGeneration;

#pragma warning disable 219, 612, 618
#nullable disable

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    [EntityFrameworkInternal]
    public class MonitoredAttributeEntityType
    {
        /// <summary>
        /// A null baseEntityType registers MonitoredAttribute as the root of its own hierarchy,
        /// with no inherited properties or keys.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // The counts give the sizes for the property, key and foreign-key collections, and
            // they match the calls below: eight AddProperty calls, one AddKey call and no foreign
            // keys.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.MonitoredAttribute",
                typeof(MonitoredAttribute),
                baseEntityType,
                propertyCount: 8,
                keyCount: 1,
                foreignKeyCount: 0);

            // PreferField makes EF read and write the auto-property backing field directly,
            // bypassing the property accessors. With OnAdd and sentinel 0, a new entity whose id
            // is still 0 has its id generated on insert, while one set to 5 is inserted with 5.
            // Throw makes any change to the id after saving fail.
            var monitoredAttributeId = runtimeEntityType.AddProperty(
                "MonitoredAttributeId",
                typeof(int),
                propertyInfo: typeof(MonitoredAttribute).GetProperty("MonitoredAttributeId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MonitoredAttribute).GetField("<MonitoredAttributeId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // The sentinel equals default(DateTimeOffset), year 1 with a zero offset, so EF treats
            // an unassigned Created as not set. With no nullable argument the column is required.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(MonitoredAttribute).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MonitoredAttribute).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).Add(new TimeSpan(0, 0, 0, 0, 0)), new TimeSpan(0, 0, 0, 0, 0)));

            // Deleted is the only date that may be null, so a row can exist with no Deleted value.
            var deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(MonitoredAttribute).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MonitoredAttribute).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // No nullable: true is passed here, so DeviceKey is registered as a required string,
            // unlike ExpectedJson and Selector.
            var deviceKey = runtimeEntityType.AddProperty(
                "DeviceKey",
                typeof(string),
                propertyInfo: typeof(MonitoredAttribute).GetProperty("DeviceKey", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MonitoredAttribute).GetField("<DeviceKey>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            // The sentinel false is the bool default, so an entity with Enabled set to false looks
            // the same as one where Enabled was never assigned.
            var enabled = runtimeEntityType.AddProperty(
                "Enabled",
                typeof(bool),
                propertyInfo: typeof(MonitoredAttribute).GetProperty("Enabled", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MonitoredAttribute).GetField("<Enabled>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: false);

            // ExpectedJson is registered as an ordinary nullable string column, with no JSON
            // mapping applied to it.
            var expectedJson = runtimeEntityType.AddProperty(
                "ExpectedJson",
                typeof(string),
                propertyInfo: typeof(MonitoredAttribute).GetProperty("ExpectedJson", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MonitoredAttribute).GetField("<ExpectedJson>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // Kind is registered as a required string, in the same way as DeviceKey.
            var kind = runtimeEntityType.AddProperty(
                "Kind",
                typeof(string),
                propertyInfo: typeof(MonitoredAttribute).GetProperty("Kind", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MonitoredAttribute).GetField("<Kind>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            var selector = runtimeEntityType.AddProperty(
                "Selector",
                typeof(string),
                propertyInfo: typeof(MonitoredAttribute).GetProperty("Selector", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MonitoredAttribute).GetField("<Selector>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // The key holds only MonitoredAttributeId, so the generated id alone identifies a row.
            var key = runtimeEntityType.AddKey(
                new[] { monitoredAttributeId });
            // Without this call the key would exist only as an alternate key, and the entity type
            // would have no primary key.
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // A null function name, SQL query and view name mean the entity is read from a table
            // and not from a function, raw query or view.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            // A null schema leaves the table in the database provider's default schema.
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The table name is given explicitly here, so the table is named MonitoredAttribute.
            runtimeEntityType.AddAnnotation("Relational:TableName", "MonitoredAttribute");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

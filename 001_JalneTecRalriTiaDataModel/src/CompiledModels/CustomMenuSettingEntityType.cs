/*
 * Describes the CustomMenuSetting class to Entity Framework Core as a runtime model entity type.
 * Create registers the type with eleven scalar properties and binds each one by reflection to its
 * property and its auto-property backing field. It then makes the database-generated integer id
 * the sole primary key and returns the entity type. CreateAnnotations adds relational settings to
 * that same entity type, mapping it to a table named CustomMenuSetting.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using JalneTec.RalriTia.DataModel;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    /// <summary>
    /// EntityFrameworkInternal marks this as an Entity Framework internal API, so code outside the
    /// model setup should not call it directly.
    /// </summary>
    [EntityFrameworkInternal]
    public class CustomMenuSettingEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // The declared counts must match what is added below, which is eleven AddProperty
            // calls and one AddKey call. baseEntityType stays null unless the caller passes a
            // parent entity type for inheritance mapping.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.CustomMenuSetting",
                typeof(CustomMenuSetting),
                baseEntityType,
                propertyCount: 11,
                keyCount: 1);

            // Kept in a variable because the primary key below is built from it. OnAdd lets the
            // database assign the id on insert, and an id still equal to the sentinel 0 counts as
            // unset, so EF leaves it for the store to generate. Throw makes saving fail if the id
            // of an already saved entity is changed. DeclaredOnly limits every lookup in this
            // method to members declared on CustomMenuSetting itself, not inherited ones.
            var customMenuSettingId = runtimeEntityType.AddProperty(
                "CustomMenuSettingId",
                typeof(int),
                propertyInfo: typeof(CustomMenuSetting).GetProperty("CustomMenuSettingId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(CustomMenuSetting).GetField("<CustomMenuSettingId>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // Non-nullable booleans use false as their sentinel, the CLR default, so false is the
            // value EF treats as not set by the application.
            runtimeEntityType.AddProperty(
                "AvailableToGuests",
                typeof(bool),
                propertyInfo: typeof(CustomMenuSetting).GetProperty("AvailableToGuests", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(CustomMenuSetting).GetField("<AvailableToGuests>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);

            // Strings and other nullable members are marked nullable: true and carry no sentinel,
            // so their columns accept null.
            runtimeEntityType.AddProperty(
                "Code",
                typeof(string),
                propertyInfo: typeof(CustomMenuSetting).GetProperty("Code", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(CustomMenuSetting).GetField("<Code>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            runtimeEntityType.AddProperty(
                "ContentHash",
                typeof(string),
                propertyInfo: typeof(CustomMenuSetting).GetProperty("ContentHash", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(CustomMenuSetting).GetField("<ContentHash>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // The sentinel equals default(DateTimeOffset) with a zero offset. Unlike the nullable
            // LastModified, this property is not marked nullable, so its column requires a value.
            runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(CustomMenuSetting).GetProperty("Created", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(CustomMenuSetting).GetField("<Created>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0L)));

            // Declared as int?, so the column accepts null when no user id is set.
            runtimeEntityType.AddProperty(
                "CreatedUserId",
                typeof(int?),
                propertyInfo: typeof(CustomMenuSetting).GetProperty("CreatedUserId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(CustomMenuSetting).GetField("<CreatedUserId>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            runtimeEntityType.AddProperty(
                "Enabled",
                typeof(bool),
                propertyInfo: typeof(CustomMenuSetting).GetProperty("Enabled", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(CustomMenuSetting).GetField("<Enabled>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);

            runtimeEntityType.AddProperty(
                "LastBackupContentHash",
                typeof(string),
                propertyInfo: typeof(CustomMenuSetting).GetProperty("LastBackupContentHash", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(CustomMenuSetting).GetField("<LastBackupContentHash>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Nullable DateTimeOffset, so null is stored until a value is assigned, whereas
            // Created always holds one.
            runtimeEntityType.AddProperty(
                "LastModified",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(CustomMenuSetting).GetProperty("LastModified", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(CustomMenuSetting).GetField("<LastModified>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            runtimeEntityType.AddProperty(
                "OnlyAdmin",
                typeof(bool),
                propertyInfo: typeof(CustomMenuSetting).GetProperty("OnlyAdmin", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(CustomMenuSetting).GetField("<OnlyAdmin>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);

            runtimeEntityType.AddProperty(
                "Value",
                typeof(string),
                propertyInfo: typeof(CustomMenuSetting).GetProperty("Value", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(CustomMenuSetting).GetField("<Value>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // The key holds only the id property. SetPrimaryKey then makes it the entity's primary
            // key, and it is the single key that keyCount allows.
            var key = runtimeEntityType.AddKey(
                new[] { customMenuSettingId });
            runtimeEntityType.SetPrimaryKey(key);

            // Returned so the caller can pass the same instance to CreateAnnotations.
            return runtimeEntityType;
        }

        /// <summary>
        /// Expects the entity type returned by Create. A null for function name, schema, SQL query,
        /// view name and view schema means none of these mappings is set. Only the table name
        /// applies, and the schema stays unset.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "CustomMenuSetting");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

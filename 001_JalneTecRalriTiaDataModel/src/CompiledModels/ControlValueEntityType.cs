/*
 * Builds the EF Core runtime metadata for the ControlValue entity. Create registers the entity
 * type with its 22 scalar properties, the primary key on ControlValueId and a unique index on
 * DrivesContinuousActionId, and returns the type. CreateForeignKey1 links that column to
 * ContinuousAction's key and adds the Drives navigation. CreateAnnotations maps the type to the
 * ControlValue table. CreateForeignKey1 looks properties up by name, so it only works after Create
 * has run on this type and after the principal type holds a key on ContinuousActionId.
 */
using System;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.ChangeTracking.Internal;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#pragma warning disable 219, 612, 618
#nullable disable

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    /// <summary>
    /// Holds only static builder methods that take and return runtime model objects; the attribute
    /// marks the type as EF Core internal API.
    /// </summary>
    [EntityFrameworkInternal]
    public class ControlValueEntityType
    {
        /// <summary>
        /// Adds the entity type to the model and returns it so it can be passed on to
        /// CreateForeignKey1 and CreateAnnotations. The count arguments presize the type's
        /// collections and match what gets added: 22 properties, one key and one index here, plus
        /// the single foreign key and navigation added later in CreateForeignKey1. baseEntityType
        /// stays null unless ControlValue is registered as a derived type.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // The entity type is registered under the CLR type's full name, and the property
            // lookups below go through typeof(ControlValue).
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.ControlValue",
                typeof(ControlValue),
                baseEntityType,
                propertyCount: 22,
                navigationCount: 1,
                foreignKeyCount: 1,
                unnamedIndexCount: 1,
                keyCount: 1);

            // Primary key column. ValueGenerated.OnAdd with sentinel 0 means a new entity whose
            // ControlValueId is still 0 gets its value from the database on insert, while any
            // other value is sent as given. PropertySaveBehavior.Throw makes SaveChanges throw if
            // the key is changed after the row has been saved. PreferField has EF read and write
            // the auto-property's backing field directly, bypassing the property accessors, and
            // every property and the navigation in this class use it.
            var ControlValueId = runtimeEntityType.AddProperty(
                "ControlValueId",
                typeof(int),
                propertyInfo: typeof(ControlValue).GetProperty("ControlValueId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<ControlValueId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0);

            // nullable: true allows a null column; string properties added without it, such as
            // Code, ControlId, Kind, Name and PluginName, are required and cannot be saved as
            // null.
            var ChoicesJson = runtimeEntityType.AddProperty(
                "ChoicesJson",
                typeof(string),
                propertyInfo: typeof(ControlValue).GetProperty("ChoicesJson", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<ChoicesJson>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                propertyAccessMode: PropertyAccessMode.PreferField);

            var Code = runtimeEntityType.AddProperty(
                "Code",
                typeof(string),
                propertyInfo: typeof(ControlValue).GetProperty("Code", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<Code>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            // Despite the Id suffix, ControlId, MuteControlId and StatusControlId are plain string
            // columns; no key, index or relationship in this type uses them.
            var ControlId = runtimeEntityType.AddProperty(
                "ControlId",
                typeof(string),
                propertyInfo: typeof(ControlValue).GetProperty("ControlId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<ControlId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            // For non-nullable value types the sentinel is the CLR default, and EF treats a
            // property still holding its sentinel as not set, which decides whether a database
            // default would apply instead of the value in the entity.
            var CounterMax = runtimeEntityType.AddProperty(
                "CounterMax",
                typeof(int),
                propertyInfo: typeof(ControlValue).GetProperty("CounterMax", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<CounterMax>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0);

            var CounterMin = runtimeEntityType.AddProperty(
                "CounterMin",
                typeof(int),
                propertyInfo: typeof(ControlValue).GetProperty("CounterMin", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<CounterMin>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0);

            var CounterStep = runtimeEntityType.AddProperty(
                "CounterStep",
                typeof(int),
                propertyInfo: typeof(ControlValue).GetProperty("CounterStep", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<CounterStep>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0);

            // With a false sentinel, an explicit false cannot be told apart from a value that was
            // never set; the same holds for Enabled, UnmuteOnLevelChange and WrapSelector.
            var CounterWrap = runtimeEntityType.AddProperty(
                "CounterWrap",
                typeof(bool),
                propertyInfo: typeof(ControlValue).GetProperty("CounterWrap", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<CounterWrap>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: false);

            // The sentinel equals default(DateTimeOffset), the smallest representable value with a
            // zero offset, so a Created value never assigned by code counts as not set.
            var Created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(ControlValue).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0, 0, 0, 0, 0)));

            // A nullable int with no relationship attached; the only foreign key in this type is
            // DrivesContinuousActionId.
            var CreatedUserId = runtimeEntityType.AddProperty(
                "CreatedUserId",
                typeof(int?),
                propertyInfo: typeof(ControlValue).GetProperty("CreatedUserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<CreatedUserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                propertyAccessMode: PropertyAccessMode.PreferField);

            var Deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(ControlValue).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                propertyAccessMode: PropertyAccessMode.PreferField);

            // Foreign key column for the Drives relationship built in CreateForeignKey1. It is
            // nullable, so a ControlValue can exist without driving any ContinuousAction, and the
            // SetNull delete behavior relies on that.
            var DrivesContinuousActionId = runtimeEntityType.AddProperty(
                "DrivesContinuousActionId",
                typeof(int?),
                propertyInfo: typeof(ControlValue).GetProperty("DrivesContinuousActionId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<DrivesContinuousActionId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                propertyAccessMode: PropertyAccessMode.PreferField);

            var Enabled = runtimeEntityType.AddProperty(
                "Enabled",
                typeof(bool),
                propertyInfo: typeof(ControlValue).GetProperty("Enabled", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<Enabled>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: false);

            var Kind = runtimeEntityType.AddProperty(
                "Kind",
                typeof(string),
                propertyInfo: typeof(ControlValue).GetProperty("Kind", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<Kind>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            var LastModified = runtimeEntityType.AddProperty(
                "LastModified",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(ControlValue).GetProperty("LastModified", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<LastModified>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                propertyAccessMode: PropertyAccessMode.PreferField);

            var MuteControlId = runtimeEntityType.AddProperty(
                "MuteControlId",
                typeof(string),
                propertyInfo: typeof(ControlValue).GetProperty("MuteControlId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<MuteControlId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                propertyAccessMode: PropertyAccessMode.PreferField);

            var Name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(ControlValue).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            var PluginName = runtimeEntityType.AddProperty(
                "PluginName",
                typeof(string),
                propertyInfo: typeof(ControlValue).GetProperty("PluginName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<PluginName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            var StatusControlId = runtimeEntityType.AddProperty(
                "StatusControlId",
                typeof(string),
                propertyInfo: typeof(ControlValue).GetProperty("StatusControlId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<StatusControlId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                propertyAccessMode: PropertyAccessMode.PreferField);

            // Unlike the int counter properties, StepSize is a double, so its sentinel is 0.0
            // rather than 0.
            var StepSize = runtimeEntityType.AddProperty(
                "StepSize",
                typeof(double),
                propertyInfo: typeof(ControlValue).GetProperty("StepSize", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<StepSize>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0.0);

            var UnmuteOnLevelChange = runtimeEntityType.AddProperty(
                "UnmuteOnLevelChange",
                typeof(bool),
                propertyInfo: typeof(ControlValue).GetProperty("UnmuteOnLevelChange", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<UnmuteOnLevelChange>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: false);

            var WrapSelector = runtimeEntityType.AddProperty(
                "WrapSelector",
                typeof(bool),
                propertyInfo: typeof(ControlValue).GetProperty("WrapSelector", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<WrapSelector>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: false);

            // The key is built from the property object returned above rather than from a name
            // lookup, and SetPrimaryKey makes it the identity that EF uses to track ControlValue
            // instances.
            var key = runtimeEntityType.AddKey(
                new[] { ControlValueId });
            runtimeEntityType.SetPrimaryKey(key);

            // The unique index means no two ControlValue rows can reference the same
            // ContinuousAction. Together with unique: true on the foreign key, this makes the
            // Drives relationship one-to-one rather than many-to-one.
            var index = runtimeEntityType.AddIndex(
                new[] { DrivesContinuousActionId },
                unique: true);

            // The returned type is what CreateForeignKey1 receives as declaringEntityType and what
            // CreateAnnotations receives.
            return runtimeEntityType;
        }

        /// <summary>
        /// Creates the one-to-one relationship from DrivesContinuousActionId to the principal's
        /// ContinuousActionId key and returns it. Both lookups go by name, so Create must already
        /// have added the property on declaringEntityType, and principalEntityType must already
        /// have a key made of ContinuousActionId.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // DeleteBehavior.SetNull means deleting a ContinuousAction sets
            // DrivesContinuousActionId to null on the ControlValue instances EF is tracking,
            // instead of deleting them.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("DrivesContinuousActionId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("ContinuousActionId") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.SetNull,
                unique: true);

            // Drives sits on the dependent side, ControlValue, and no inverse navigation on
            // ContinuousAction is added here. eagerLoaded: false keeps it out of query results
            // unless a query includes it, and lazyLoadingEnabled: true lets a configured lazy
            // loader fill it on first access.
            var drives = declaringEntityType.AddNavigation("Drives",
                runtimeForeignKey,
                onDependent: true,
                typeof(ContinuousAction),
                propertyInfo: typeof(ControlValue).GetProperty("Drives", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlValue).GetField("<Drives>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                eagerLoaded: false,
                lazyLoadingEnabled: true);

            return runtimeForeignKey;
        }

        /// <summary>
        /// Sets the relational mapping: the entity maps to the ControlValue table, and the null
        /// schema, view, function and SQL query annotations leave it on the default schema as a
        /// plain table rather than a view, function or raw query.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The table name matches the CLR type name, so queries and migrations for ControlValue
            // use this table.
            runtimeEntityType.AddAnnotation("Relational:TableName", "ControlValue");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

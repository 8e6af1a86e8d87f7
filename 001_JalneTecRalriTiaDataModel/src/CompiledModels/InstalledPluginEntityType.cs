/*
 * Registers the InstalledPlugin CLR type in an EF Core RuntimeModel and maps it to a relational
 * table. Create adds the entity type with fifteen scalar properties. It binds each one through
 * reflection to its public property and to its auto-property backing field, then makes
 * InstalledPluginId the single primary key. CreateAnnotations takes a RuntimeEntityType, such as
 * the one Create returns, and attaches the table mapping. Function, schema, SQL query and view
 * mappings are all left null.
 */
using System;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
#pragma warning disable 219, 612
#nullable disable warnings
namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    /// <summary>
    /// Carries EF Core's internal-API attribute; the class holds no state and offers only static
    /// builders for the model.
    /// </summary>
    [EntityFrameworkInternal]
    public class InstalledPluginEntityType
    {
        /// <summary>
        /// Works in four steps: register the type, add its properties, add a key, then mark that
        /// key primary. baseEntityType defaults to null, which makes InstalledPlugin a root type
        /// rather than a derived type in an inheritance hierarchy.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // propertyCount and keyCount give the expected sizes of the entity's collections. They
            // equal the fifteen AddProperty calls and the one AddKey call below, so adding or
            // removing a mapped property means changing propertyCount too.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.InstalledPlugin",
                typeof(InstalledPlugin),
                baseEntityType,
                propertyCount: 15,
                keyCount: 1);

            // OnAdd lets the database supply the value on insert. The sentinel of 0 tells EF Core
            // that an entity still holding 0 has no key yet, so the value is left to the store.
            // Throw as after-save behavior makes a change to the key of an already saved row fail
            // at SaveChanges. PreferField makes EF Core read and write the backing field directly
            // instead of going through the property accessors.
            var installedPluginId = runtimeEntityType.AddProperty(
                "InstalledPluginId",
                typeof(int),
                propertyInfo: typeof(InstalledPlugin).GetProperty("InstalledPluginId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InstalledPlugin).GetField("<InstalledPluginId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // Properties passed nullable: true map to nullable columns, so bool? here allows a row
            // with no AutoUpdate value.
            var autoUpdate = runtimeEntityType.AddProperty(
                "AutoUpdate",
                typeof(bool?),
                propertyInfo: typeof(InstalledPlugin).GetProperty("AutoUpdate", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InstalledPlugin).GetField("<AutoUpdate>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var availableVersion = runtimeEntityType.AddProperty(
                "AvailableVersion",
                typeof(string),
                propertyInfo: typeof(InstalledPlugin).GetProperty("AvailableVersion", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InstalledPlugin).GetField("<AvailableVersion>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Code passes no nullable argument, so unlike AvailableVersion it is mapped as a
            // string column that does not accept null.
            var code = runtimeEntityType.AddProperty(
                "Code",
                typeof(string),
                propertyInfo: typeof(InstalledPlugin).GetProperty("Code", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InstalledPlugin).GetField("<Code>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // Created is a non-nullable DateTimeOffset. Its sentinel equals
            // default(DateTimeOffset), the DateTime minimum with a zero offset, which is what an
            // unassigned field holds. It also prefers direct field access.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(InstalledPlugin).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InstalledPlugin).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0L)));

            // CreatedUserId is a plain nullable int column, so a row may have no creating user id.
            var createdUserId = runtimeEntityType.AddProperty(
                "CreatedUserId",
                typeof(int?),
                propertyInfo: typeof(InstalledPlugin).GetProperty("CreatedUserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InstalledPlugin).GetField("<CreatedUserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Enabled uses false, the default for bool, as its sentinel and, like the key and
            // Created, prefers field access.
            var enabled = runtimeEntityType.AddProperty(
                "Enabled",
                typeof(bool),
                propertyInfo: typeof(InstalledPlugin).GetProperty("Enabled", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InstalledPlugin).GetField("<Enabled>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: false);

            // LastModified is nullable, unlike Created, so a row that has never been modified can
            // store null.
            var lastModified = runtimeEntityType.AddProperty(
                "LastModified",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(InstalledPlugin).GetProperty("LastModified", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InstalledPlugin).GetField("<LastModified>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Name, like Code and Source, has no nullable argument and so maps to a required
            // string column.
            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(InstalledPlugin).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InstalledPlugin).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var packageHash = runtimeEntityType.AddProperty(
                "PackageHash",
                typeof(string),
                propertyInfo: typeof(InstalledPlugin).GetProperty("PackageHash", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InstalledPlugin).GetField("<PackageHash>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var packageId = runtimeEntityType.AddProperty(
                "PackageId",
                typeof(string),
                propertyInfo: typeof(InstalledPlugin).GetProperty("PackageId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InstalledPlugin).GetField("<PackageId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // SettingsJson and StateJson are ordinary nullable strings. No value converter is
            // given, so the entity carries the JSON as raw text.
            var settingsJson = runtimeEntityType.AddProperty(
                "SettingsJson",
                typeof(string),
                propertyInfo: typeof(InstalledPlugin).GetProperty("SettingsJson", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InstalledPlugin).GetField("<SettingsJson>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var source = runtimeEntityType.AddProperty(
                "Source",
                typeof(string),
                propertyInfo: typeof(InstalledPlugin).GetProperty("Source", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InstalledPlugin).GetField("<Source>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var stateJson = runtimeEntityType.AddProperty(
                "StateJson",
                typeof(string),
                propertyInfo: typeof(InstalledPlugin).GetProperty("StateJson", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InstalledPlugin).GetField("<StateJson>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var version = runtimeEntityType.AddProperty(
                "Version",
                typeof(string),
                propertyInfo: typeof(InstalledPlugin).GetProperty("Version", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InstalledPlugin).GetField("<Version>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // The key consists of InstalledPluginId alone. AddKey creates it and SetPrimaryKey
            // then promotes it; a key that is only added is an alternate key.
            var key = runtimeEntityType.AddKey(
                new[] { installedPluginId });
            runtimeEntityType.SetPrimaryKey(key);

            // Returns the populated entity type so the caller can pass it on to CreateAnnotations
            // or further setup.
            return runtimeEntityType;
        }

        /// <summary>
        /// Adds the relational annotations that EF Core reads when it maps this entity to SQL.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // With a null function name, schema, SQL query, view name and view schema, the entity
            // maps to a table only, in the provider's default schema.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The table name matches the type name, so rows of InstalledPlugin are read from and
            // written to the table InstalledPlugin.
            runtimeEntityType.AddAnnotation("Relational:TableName", "InstalledPlugin");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

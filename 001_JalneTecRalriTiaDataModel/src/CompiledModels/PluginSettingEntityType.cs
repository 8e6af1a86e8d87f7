/*
 * Registers the PluginSetting class with an Entity Framework Core runtime model and maps it to a
 * relational table. Create adds the entity type with six scalar properties and a single-column
 * primary key, then returns the type. CreateAnnotations takes such an entity type and attaches the
 * relational mapping that names its table. The entity type must be in the model before its
 * annotations are added.
 */
using System;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using JalneTec.RalriTia.DataModel;
#pragma warning disable 219, 612, 618
#nullable disable

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    [EntityFrameworkInternal]
    public class PluginSettingEntityType
    {
        /// <summary>
        /// The propertyCount and keyCount arguments match the six AddProperty calls and the single
        /// AddKey call below, so they must change whenever a property or key is added or removed. A
        /// null baseEntityType registers the type with no inheritance parent.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.PluginSetting",
                typeof(PluginSetting),
                baseEntityType,
                propertyCount: 6,
                keyCount: 1);

            // Both the public property and the auto-property's backing field are passed. With
            // OnAdd and a sentinel of 0, an unset id of 0 lets the store generate the key on
            // insert. The Throw save behavior makes changing the id after saving an error.
            var pluginSettingId = runtimeEntityType.AddProperty(
                "PluginSettingId",
                typeof(int),
                propertyInfo: typeof(PluginSetting).GetProperty("PluginSettingId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(PluginSetting).GetField("<PluginSettingId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // ContentHash, LastBackupContentHash and Value are marked nullable, so their columns
            // accept nulls.
            runtimeEntityType.AddProperty(
                "ContentHash",
                typeof(string),
                propertyInfo: typeof(PluginSetting).GetProperty("ContentHash", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(PluginSetting).GetField("<ContentHash>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                nullable: true,
                sentinel: null);

            // The sentinel equals default(DateTimeOffset), which is the value a new, unassigned
            // Created holds. The property is not marked nullable.
            runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(PluginSetting).GetProperty("Created", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(PluginSetting).GetField("<Created>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0L)));

            runtimeEntityType.AddProperty(
                "LastBackupContentHash",
                typeof(string),
                propertyInfo: typeof(PluginSetting).GetProperty("LastBackupContentHash", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(PluginSetting).GetField("<LastBackupContentHash>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                nullable: true,
                sentinel: null);

            // Unlike the other string properties, PluginName is not marked nullable, so it maps to
            // a required column.
            runtimeEntityType.AddProperty(
                "PluginName",
                typeof(string),
                propertyInfo: typeof(PluginSetting).GetProperty("PluginName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(PluginSetting).GetField("<PluginName>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                sentinel: null);

            runtimeEntityType.AddProperty(
                "Value",
                typeof(string),
                propertyInfo: typeof(PluginSetting).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(PluginSetting).GetField("<Value>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                nullable: true,
                sentinel: null);

            // The key covers PluginSettingId alone. SetPrimaryKey must follow AddKey because it
            // promotes an existing key of this entity type to primary.
            var key = runtimeEntityType.AddKey(
                new[] { pluginSettingId });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Adds relational mapping annotations to the entity type. Null function, SQL query and
        /// view annotations leave the type mapped only to a table. A null schema leaves schema
        /// selection to the database provider.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Rows are stored in a table named PluginSetting, which matches the class name.
            runtimeEntityType.AddAnnotation("Relational:TableName", "PluginSetting");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

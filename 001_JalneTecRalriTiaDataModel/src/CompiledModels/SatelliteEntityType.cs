/*
 * Builds the read-only runtime metadata for the Satellite entity, so that Entity Framework Core
 * can use it in place of building the model from conventions. Create registers the entity type
 * with eleven mapped properties and a primary key on SatelliteId, and returns it.
 * CreateAnnotations then takes that same returned object and adds the relational mapping that
 * points it at the Satellite table. Create has to run first, since CreateAnnotations works on the
 * entity type that Create returns.
 */
using System;
using JalneTec.RalriTia.DataModel;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    [EntityFrameworkInternal]
    public class SatelliteEntityType
    {
        /// <summary>
        /// baseEntityType is null unless the caller passes a parent type, so by default Satellite
        /// is registered as a root type.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // propertyCount and keyCount size the entity's internal storage, so they must keep
            // matching the eleven AddProperty calls and the single AddKey call below if a property
            // or key is added or removed.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.Satellite",
                typeof(Satellite),
                baseEntityType,
                propertyCount: 11,
                navigationCount: 1,
                keyCount: 1);

            // The database assigns the key on insert (OnAdd). A value of 0, the sentinel, tells EF
            // the key is still unset, so a new Satellite whose SatelliteId is 0 gets a generated
            // id. Changing the key after the entity has been saved throws rather than writing the
            // new value.
            var SatelliteId = runtimeEntityType.AddProperty(
                "SatelliteId",
                typeof(int),
                propertyInfo: typeof(Satellite).GetProperty("SatelliteId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Satellite).GetField("<SatelliteId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // Address is a required string: nullable false marks the column NOT NULL, so saving a
            // Satellite whose Address is null fails.
            var Address = runtimeEntityType.AddProperty(
                "Address",
                typeof(string),
                propertyInfo: typeof(Satellite).GetProperty("Address", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Satellite).GetField("<Address>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false);

            // ContentHash may be null, which lets a row exist before any hash has been stored.
            var ContentHash = runtimeEntityType.AddProperty(
                "ContentHash",
                typeof(string),
                propertyInfo: typeof(Satellite).GetProperty("ContentHash", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Satellite).GetField("<ContentHash>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // Created is required and has no value generation, so EF stores whatever value the
            // entity holds. The sentinel equals default(DateTimeOffset), year 1 with zero offset,
            // which is the value an unassigned Created would carry.
            var Created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(Satellite).GetProperty("Created", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Satellite).GetField("<Created>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0L)));

            // Deleted is the only nullable DateTimeOffset here, so null and a set timestamp are
            // two distinct states of the row.
            var Deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(Satellite).GetProperty("Deleted", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Satellite).GetField("<Deleted>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // Enabled is a required bool whose sentinel, false, is its CLR default.
            var Enabled = runtimeEntityType.AddProperty(
                "Enabled",
                typeof(bool),
                propertyInfo: typeof(Satellite).GetProperty("Enabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Satellite).GetField("<Enabled>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                sentinel: false);

            // LastBackupContentHash is an optional string like ContentHash, so both can be null at
            // once.
            var LastBackupContentHash = runtimeEntityType.AddProperty(
                "LastBackupContentHash",
                typeof(string),
                propertyInfo: typeof(Satellite).GetProperty("LastBackupContentHash", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Satellite).GetField("<LastBackupContentHash>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // Name is required in the same way as Address.
            var Name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(Satellite).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Satellite).GetField("<Name>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false);

            // Port is a required int with sentinel 0. It has no generated value, so a port of 0 is
            // saved as given.
            var Port = runtimeEntityType.AddProperty(
                "Port",
                typeof(int),
                propertyInfo: typeof(Satellite).GetProperty("Port", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Satellite).GetField("<Port>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                sentinel: 0);

            // SettingsValue is held as an optional plain string, and this metadata maps it without
            // any converter.
            var SettingsValue = runtimeEntityType.AddProperty(
                "SettingsValue",
                typeof(string),
                propertyInfo: typeof(Satellite).GetProperty("SettingsValue", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Satellite).GetField("<SettingsValue>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // Type is a required string property. Because the local variable is named Type, it
            // hides System.Type inside this method, although the typeof expressions still compile.
            var Type = runtimeEntityType.AddProperty(
                "Type",
                typeof(string),
                propertyInfo: typeof(Satellite).GetProperty("Type", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Satellite).GetField("<Type>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false);

            // The key is built from the SatelliteId property object returned above, not from its
            // name, so the property has to be added before this call.
            var key = runtimeEntityType.AddKey(
                new[] { SatelliteId });
            // Promoting the key to primary is what makes SatelliteId the identity EF uses for
            // tracking and for updates.
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Expects the entity type returned by Create and adds relational metadata to it. This
        /// table-mapping information is kept separate from the property definitions.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // The null annotations for function, SQL query and view state that Satellite maps to
            // none of them, so only the table mapping applies.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            // A null schema leaves the table in the provider's default schema.
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Maps the entity to a table named Satellite. Renaming the table in the database
            // requires changing this value.
            runtimeEntityType.AddAnnotation("Relational:TableName", "Satellite");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            // ViewSchema is null to match the null ViewName, since no view mapping exists.
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

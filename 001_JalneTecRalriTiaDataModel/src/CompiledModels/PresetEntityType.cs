/*
 * Declares the EF Core runtime metadata for the Preset entity in code. Create adds the entity type
 * to a RuntimeModel and registers its 19 scalar properties, each tied to the public property and
 * its backing field. It also makes PresetId a store-generated primary key. CreateAnnotations must
 * then run on the returned RuntimeEntityType to map it to the Preset table, and it ends by handing
 * the type to the optional Customize hook. No foreign keys or navigations are declared, so Preset
 * has no relationship to other entity types here.
 */
using System;
using System.Reflection;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618
#nullable disable

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    [EntityFrameworkInternal]
    public partial class PresetEntityType
    {
        /// <summary>
        /// Returns the newly registered entity type. baseEntityType stays null for a root type and
        /// otherwise names the type Preset derives from in the model. No table mapping is added
        /// here, so the result is incomplete until CreateAnnotations runs on the same instance.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // propertyCount and keyCount match what this method adds below: 19 properties and one
            // key. The string is the entity type name the model registers Preset under.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.Preset",
                typeof(Preset),
                baseEntityType,
                propertyCount: 19,
                keyCount: 1);

            // This key column is filled by the database on insert. A PresetId of 0, the sentinel,
            // marks a new entity whose key is still to be generated. PropertySaveBehavior.Throw
            // makes EF throw if the key is changed after the entity has been saved. Like every
            // property here, it names the auto-property's backing field, which EF reads and writes
            // directly instead of going through the setter.
            var presetId = runtimeEntityType.AddProperty(
                "PresetId",
                typeof(int),
                propertyInfo: typeof(Preset).GetProperty("PresetId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<PresetId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // Value-type properties registered without nullable: true, such as this bool, map to
            // required columns. Their sentinel equals the type's default, here false.
            var availableAsScene = runtimeEntityType.AddProperty(
                "AvailableAsScene",
                typeof(bool),
                propertyInfo: typeof(Preset).GetProperty("AvailableAsScene", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<AvailableAsScene>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);

            // Strings registered without nullable: true, here Code, Content and Name, map to
            // non-nullable columns. A Preset saved with any of them null is rejected by the
            // database.
            var code = runtimeEntityType.AddProperty(
                "Code",
                typeof(string),
                propertyInfo: typeof(Preset).GetProperty("Code", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<Code>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var content = runtimeEntityType.AddProperty(
                "Content",
                typeof(string),
                propertyInfo: typeof(Preset).GetProperty("Content", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<Content>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The sentinel, 0001-01-01 at offset zero, equals default(DateTimeOffset). Created has
            // no value generation, so an unset Created is stored as that value rather than filled
            // in.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(Preset).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0, 0, 0, 0, 0)));

            // This is a nullable int with no foreign key declared on it in this type, so it is
            // stored as a plain value.
            var createdUserId = runtimeEntityType.AddProperty(
                "CreatedUserId",
                typeof(int?),
                propertyInfo: typeof(Preset).GetProperty("CreatedUserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<CreatedUserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Deleted and LastModified are optional columns. Neither has value generation, so EF
            // stores exactly what the entity holds and sets neither itself.
            var deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(Preset).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Dimmer's sentinel is 0.0, the double default. EF compares against it when deciding
            // whether the database default below applies.
            var dimmer = runtimeEntityType.AddProperty(
                "Dimmer",
                typeof(double),
                propertyInfo: typeof(Preset).GetProperty("Dimmer", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<Dimmer>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0.0);
            // This gives the Dimmer column a database default of 1.0. Because the sentinel is 0.0,
            // inserting a Preset whose Dimmer is 0.0 leaves the column out, so the row stores 1.0.
            // A Preset with Dimmer 0.5 is sent and kept as 0.5.
            dimmer.AddAnnotation("Relational:DefaultValue", 1.0);

            // EffectCode, PresetType and SceneColor are optional strings, unlike Code, Content and
            // Name.
            var effectCode = runtimeEntityType.AddProperty(
                "EffectCode",
                typeof(string),
                propertyInfo: typeof(Preset).GetProperty("EffectCode", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<EffectCode>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Favorite, IsAmbient, OnlyAdmin and ReleaseAtEnd follow AvailableAsScene. Each is a
            // required bool column with false as sentinel and no database default, so false is
            // written as is.
            var favorite = runtimeEntityType.AddProperty(
                "Favorite",
                typeof(bool),
                propertyInfo: typeof(Preset).GetProperty("Favorite", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<Favorite>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);

            var isAmbient = runtimeEntityType.AddProperty(
                "IsAmbient",
                typeof(bool),
                propertyInfo: typeof(Preset).GetProperty("IsAmbient", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<IsAmbient>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);

            var lastModified = runtimeEntityType.AddProperty(
                "LastModified",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(Preset).GetProperty("LastModified", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<LastModified>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(Preset).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var onlyAdmin = runtimeEntityType.AddProperty(
                "OnlyAdmin",
                typeof(bool),
                propertyInfo: typeof(Preset).GetProperty("OnlyAdmin", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<OnlyAdmin>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);

            var presetType = runtimeEntityType.AddProperty(
                "PresetType",
                typeof(string),
                propertyInfo: typeof(Preset).GetProperty("PresetType", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<PresetType>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var releaseAtEnd = runtimeEntityType.AddProperty(
                "ReleaseAtEnd",
                typeof(bool),
                propertyInfo: typeof(Preset).GetProperty("ReleaseAtEnd", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<ReleaseAtEnd>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);

            var sceneColor = runtimeEntityType.AddProperty(
                "SceneColor",
                typeof(string),
                propertyInfo: typeof(Preset).GetProperty("SceneColor", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<SceneColor>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // SceneSortOrder and SerializationVersion are required ints. Neither has generation or
            // a default value, so their sentinel 0 only mirrors the int default and a 0 is stored
            // as 0.
            var sceneSortOrder = runtimeEntityType.AddProperty(
                "SceneSortOrder",
                typeof(int),
                propertyInfo: typeof(Preset).GetProperty("SceneSortOrder", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<SceneSortOrder>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0);

            var serializationVersion = runtimeEntityType.AddProperty(
                "SerializationVersion",
                typeof(int),
                propertyInfo: typeof(Preset).GetProperty("SerializationVersion", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Preset).GetField("<SerializationVersion>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0);

            // The primary key is the single column PresetId. AddKey creates the key, and
            // SetPrimaryKey then promotes it to primary, filling the one slot reserved by
            // keyCount: 1.
            var key = runtimeEntityType.AddKey(
                new[] { presetId });
            runtimeEntityType.SetPrimaryKey(key);

            // The caller passes this same instance to CreateAnnotations.
            return runtimeEntityType;
        }

        /// <summary>
        /// Sets the relational mapping. Table name is Preset, and the schema, view, view schema,
        /// function and SQL query are all null, so the type maps only to that table in the
        /// connection's default schema.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "Preset");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);

            // This runs last so an implementation of Customize sees, and can override, the
            // annotations above. If no part of the partial class implements it, the call has no
            // effect.
            Customize(runtimeEntityType);
        }

        /// <summary>
        /// Declared without a body. As a void partial method with no access modifier, it may be
        /// implemented in at most one other part of the class and may be left unimplemented.
        /// </summary>
        static partial void Customize(RuntimeEntityType runtimeEntityType);
    }
}

/*
 * Builds the EF Core runtime metadata for the Sound entity. Create adds 21 properties and a
 * single-column primary key to a RuntimeModel, and CreateAnnotations maps the resulting entity
 * type to the Sound table with no schema, view, function or SQL query. Each property is bound to
 * its public instance property and to its auto-property backing field, found by reflection.
 * Properties passed nullable: true may hold NULL. Properties of non-nullable value types carry
 * their type's default as sentinel, and strings without the flag are required. CreateAnnotations
 * works on the entity type that Create returns, so Create runs first.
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
    public partial class SoundEntityType
    {
        /// <summary>
        /// With baseEntityType left null, Sound is registered as a root entity type with no parent.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // 21 is the exact number of AddProperty calls below, from SoundId to Volume, and
            // keyCount 1 matches the single AddKey. Both numbers are kept equal to what is
            // actually added.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.Sound",
                typeof(Sound),
                baseEntityType,
                propertyCount: 21,
                keyCount: 1);

            // The store generates SoundId on insert. While it equals the sentinel 0 the entity
            // counts as new and takes its value from the database, and changing it after saving
            // throws.
            var soundId = runtimeEntityType.AddProperty(
                "SoundId",
                typeof(int),
                propertyInfo: typeof(Sound).GetProperty("SoundId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<SoundId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // nullable: true allows NULL for AudioRouting. Without the flag, as for Code, Name and
            // FileFormat, a string property is required.
            var audioRouting = runtimeEntityType.AddProperty(
                "AudioRouting",
                typeof(string),
                propertyInfo: typeof(Sound).GetProperty("AudioRouting", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<AudioRouting>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Bits is a non-nullable int, and its sentinel 0 is default(int), the value EF Core
            // treats as not set.
            var bits = runtimeEntityType.AddProperty(
                "Bits",
                typeof(int),
                propertyInfo: typeof(Sound).GetProperty("Bits", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<Bits>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0);

            // Bytes is a long, so sizes above int.MaxValue (2,147,483,647) fit. The sentinel 0L
            // matches that type.
            var bytes = runtimeEntityType.AddProperty(
                "Bytes",
                typeof(long),
                propertyInfo: typeof(Sound).GetProperty("Bytes", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<Bytes>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0L);

            // Channels uses the same int sentinel 0 as Bits.
            var channels = runtimeEntityType.AddProperty(
                "Channels",
                typeof(int),
                propertyInfo: typeof(Sound).GetProperty("Channels", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<Channels>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0);

            // No nullable argument is passed, so Code is a required string.
            var code = runtimeEntityType.AddProperty(
                "Code",
                typeof(string),
                propertyInfo: typeof(Sound).GetProperty("Code", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<Code>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // ContentHash and Description below are optional strings, so NULL is stored when they
            // are unset.
            var contentHash = runtimeEntityType.AddProperty(
                "ContentHash",
                typeof(string),
                propertyInfo: typeof(Sound).GetProperty("ContentHash", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<ContentHash>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // The sentinel is default(DateTimeOffset): year 1, midnight, zero offset, the same as
            // in the other compiled entity types.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(Sound).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0, 0, 0, 0, 0)));

            // This property is an int? flagged nullable, so no sentinel is passed and NULL is
            // allowed.
            var createdUserId = runtimeEntityType.AddProperty(
                "CreatedUserId",
                typeof(int?),
                propertyInfo: typeof(Sound).GetProperty("CreatedUserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<CreatedUserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Deleted and LastModified are nullable DateTimeOffset values. No sentinel is passed,
            // so EF Core's default for the type, null, applies.
            var deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(Sound).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var description = runtimeEntityType.AddProperty(
                "Description",
                typeof(string),
                propertyInfo: typeof(Sound).GetProperty("Description", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<Description>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // DurationMS is a double, while InPointMS and OutPointMS are int?. The duration can
            // therefore hold fractions of a millisecond, but the in and out points cannot.
            var durationMS = runtimeEntityType.AddProperty(
                "DurationMS",
                typeof(double),
                propertyInfo: typeof(Sound).GetProperty("DurationMS", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<DurationMS>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0.0);

            // This bool's sentinel is false, its type default, and OnlyAdmin below follows the
            // same rule.
            var favorite = runtimeEntityType.AddProperty(
                "Favorite",
                typeof(bool),
                propertyInfo: typeof(Sound).GetProperty("Favorite", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<Favorite>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);

            // Like Code and Name, FileFormat has no nullable flag and is therefore required.
            var fileFormat = runtimeEntityType.AddProperty(
                "FileFormat",
                typeof(string),
                propertyInfo: typeof(Sound).GetProperty("FileFormat", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<FileFormat>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // This property is an int? and may be NULL. A non-null int counts up to 2,147,483,647
            // ms, about 24.8 days.
            var inPointMS = runtimeEntityType.AddProperty(
                "InPointMS",
                typeof(int?),
                propertyInfo: typeof(Sound).GetProperty("InPointMS", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<InPointMS>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var lastModified = runtimeEntityType.AddProperty(
                "LastModified",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(Sound).GetProperty("LastModified", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<LastModified>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(Sound).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var onlyAdmin = runtimeEntityType.AddProperty(
                "OnlyAdmin",
                typeof(bool),
                propertyInfo: typeof(Sound).GetProperty("OnlyAdmin", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<OnlyAdmin>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);

            var outPointMS = runtimeEntityType.AddProperty(
                "OutPointMS",
                typeof(int?),
                propertyInfo: typeof(Sound).GetProperty("OutPointMS", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<OutPointMS>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // SampleRate uses the int sentinel 0.
            var sampleRate = runtimeEntityType.AddProperty(
                "SampleRate",
                typeof(int),
                propertyInfo: typeof(Sound).GetProperty("SampleRate", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<SampleRate>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0);

            // Volume's sentinel is 0.0, the double default.
            var volume = runtimeEntityType.AddProperty(
                "Volume",
                typeof(double),
                propertyInfo: typeof(Sound).GetProperty("Volume", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Sound).GetField("<Volume>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0.0);

            // The key has one column, SoundId. AddKey takes an array so that the same call also
            // serves keys of several columns.
            var key = runtimeEntityType.AddKey(
                new[] { soundId });
            // SetPrimaryKey needs a key that already exists, so AddKey runs first.
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Adds the relational mapping to an entity type built by Create, then passes it to
        /// Customize.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // The null values record that Sound is not mapped to a function, raw SQL query or
            // view, and that no schema is set. Only the table name below gets a value.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "Sound");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);

            // Customize runs after every annotation above is set, so an implementation can read or
            // replace them. With no implementation elsewhere in this partial class, the call does
            // nothing.
            Customize(runtimeEntityType);
        }

        /// <summary>
        /// This is a partial hook with no body here, and another part of the class may supply one.
        /// </summary>
        static partial void Customize(RuntimeEntityType runtimeEntityType);
    }
}

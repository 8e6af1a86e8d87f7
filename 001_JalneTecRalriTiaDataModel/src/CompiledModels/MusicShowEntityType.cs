/*
 * Describes the MusicShow entity to Entity Framework Core's runtime model. Create registers the
 * type with its eleven scalar properties and a single-column primary key. CreateAnnotations then
 * adds the relational mapping to the MusicShow table. Each property is tied by reflection to both
 * its public property and its auto-property backing field, and all of them prefer the field, so EF
 * Core reads and writes values without running the property accessors. CreateAnnotations works on
 * the RuntimeEntityType that Create returns, so Create must run first for a given model.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    /// <summary>
    /// EntityFrameworkInternal marks the class as EF Core internal-surface code, whose APIs may
    /// change between EF Core releases without notice.
    /// </summary>
    [EntityFrameworkInternal]
    public class MusicShowEntityType
    {
        /// <summary>
        /// Adds MusicShow to the supplied model and returns the new entity type. baseEntityType
        /// stays null unless the caller places MusicShow under a base type in an inheritance
        /// hierarchy.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // The counts match the 11 properties and the 1 key added below.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.MusicShow",
                typeof(MusicShow),
                baseEntityType,
                propertyCount: 11,
                keyCount: 1);

            // MusicShowId is the identity column. ValueGenerated.OnAdd lets the database supply
            // the id on insert while the value still equals the sentinel 0.
            // PropertySaveBehavior.Throw makes EF Core throw if the id is changed after the row
            // has been saved. For example, a new MusicShow with MusicShowId 0 gets its id from the
            // database, while one created with 5 makes EF Core send 5 instead of asking for a
            // generated value.
            var musicShowId = runtimeEntityType.AddProperty(
                "MusicShowId",
                typeof(int),
                propertyInfo: typeof(MusicShow).GetProperty("MusicShowId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MusicShow).GetField("<MusicShowId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                propertyAccessMode: PropertyAccessMode.PreferField,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // Code has no nullable flag, so unlike Description it is a required column, as are
            // Name and Zones. <Code>k__BackingField is the name C# gives an auto-property's hidden
            // field. DeclaredOnly restricts both lookups to members declared on MusicShow itself,
            // so giving Code a hand-written body or moving it to a base class leaves the field
            // lookup empty.
            var code = runtimeEntityType.AddProperty(
                "Code",
                typeof(string),
                propertyInfo: typeof(MusicShow).GetProperty("Code", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MusicShow).GetField("<Code>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            // The sentinel is default(DateTimeOffset), midnight on 1 January of year 1 with a zero
            // offset, which EF Core treats as "not set". Unlike MusicShowId, Created has no value
            // generation configured, so EF Core will not supply a value on insert.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(MusicShow).GetProperty("Created", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MusicShow).GetField("<Created>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0L)));

            // CreatedUserId is an int? with nullable: true, so a show may be saved with no
            // creating user id, and null rather than 0 marks that case.
            var createdUserId = runtimeEntityType.AddProperty(
                "CreatedUserId",
                typeof(int?),
                propertyInfo: typeof(MusicShow).GetProperty("CreatedUserId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MusicShow).GetField("<CreatedUserId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // CrossfadeMS is a plain required int. Its sentinel 0 is only the CLR default, and
            // with no value generation, 0 is stored as an ordinary value.
            var crossfadeMS = runtimeEntityType.AddProperty(
                "CrossfadeMS",
                typeof(int),
                propertyInfo: typeof(MusicShow).GetProperty("CrossfadeMS", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MusicShow).GetField("<CrossfadeMS>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0);

            // Deleted and LastModified are nullable DateTimeOffset columns, so no sentinel is
            // given, and null is their unset state.
            var deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(MusicShow).GetProperty("Deleted", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MusicShow).GetField("<Deleted>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // Description, like PaletteGroupCode below, is an optional string and may be saved as
            // null.
            var description = runtimeEntityType.AddProperty(
                "Description",
                typeof(string),
                propertyInfo: typeof(MusicShow).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MusicShow).GetField("<Description>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            var lastModified = runtimeEntityType.AddProperty(
                "LastModified",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(MusicShow).GetProperty("LastModified", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MusicShow).GetField("<LastModified>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(MusicShow).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MusicShow).GetField("<Name>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            var paletteGroupCode = runtimeEntityType.AddProperty(
                "PaletteGroupCode",
                typeof(string),
                propertyInfo: typeof(MusicShow).GetProperty("PaletteGroupCode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MusicShow).GetField("<PaletteGroupCode>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // Zones is stored as one required string column, not as a related table.
            var zones = runtimeEntityType.AddProperty(
                "Zones",
                typeof(string),
                propertyInfo: typeof(MusicShow).GetProperty("Zones", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MusicShow).GetField("<Zones>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);

            // The primary key consists of MusicShowId alone and uses the property object captured
            // above rather than a name lookup.
            var key = runtimeEntityType.AddKey(
                new[] { musicShowId });
            // SetPrimaryKey promotes the key just added; without it the entity type would have a
            // key but no primary key.
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// Attaches relational mapping annotations to the entity type that Create returned. Only
        /// TableName carries a value. The others are set to null, so MusicShow maps to a table and
        /// not to a view, function or SQL query.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            // A null schema leaves the table in the database provider's default schema.
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The table name equals the class name, so renaming the table in the database means
            // changing this string.
            runtimeEntityType.AddAnnotation("Relational:TableName", "MusicShow");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

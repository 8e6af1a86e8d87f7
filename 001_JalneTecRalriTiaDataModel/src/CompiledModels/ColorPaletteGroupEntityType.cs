/*
 * Describes the ColorPaletteGroup row to Entity Framework Core's runtime model. Create registers
 * the entity type with its eight properties and an integer primary key, and CreateAnnotations then
 * maps it to the ColorPaletteGroup table. CreateAnnotations works on the RuntimeEntityType that
 * Create returns, so Create must run first. Each property is bound both to its public property and
 * to its auto-property backing field, so renaming a property or giving it a body changes the field
 * name looked up here.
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
    public partial class ColorPaletteGroupEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // propertyCount and keyCount match the eight AddProperty calls and the single AddKey
            // call below, so adding or removing a property means keeping the count in step.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.ColorPaletteGroup",
                typeof(ColorPaletteGroup),
                baseEntityType,
                propertyCount: 8,
                keyCount: 1);

            // The key takes a generated value on add. A new ColorPaletteGroup whose
            // ColorPaletteGroupId is still 0, the sentinel, counts as having no key yet, while one
            // set to 5 is sent as 5. PropertySaveBehavior.Throw makes changing the key of a saved
            // row an error.
            var colorPaletteGroupId = runtimeEntityType.AddProperty(
                "ColorPaletteGroupId",
                typeof(int),
                propertyInfo: typeof(ColorPaletteGroup).GetProperty("ColorPaletteGroupId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ColorPaletteGroup).GetField("<ColorPaletteGroupId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // Code, Name and PaletteCodes omit nullable: true, so with nullable reference types
            // disabled in this file the model treats them as required strings.
            var code = runtimeEntityType.AddProperty(
                "Code",
                typeof(string),
                propertyInfo: typeof(ColorPaletteGroup).GetProperty("Code", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ColorPaletteGroup).GetField("<Code>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The sentinel is default(DateTimeOffset), year 1 at offset zero, which is the value
            // an unset Created holds.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(ColorPaletteGroup).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ColorPaletteGroup).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0, 0, 0, 0, 0)));

            var createdUserId = runtimeEntityType.AddProperty(
                "CreatedUserId",
                typeof(int?),
                propertyInfo: typeof(ColorPaletteGroup).GetProperty("CreatedUserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ColorPaletteGroup).GetField("<CreatedUserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(ColorPaletteGroup).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ColorPaletteGroup).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var lastModified = runtimeEntityType.AddProperty(
                "LastModified",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(ColorPaletteGroup).GetProperty("LastModified", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ColorPaletteGroup).GetField("<LastModified>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Properties are added key first and then in name order, not in the class's
            // declaration order, where Name and PaletteCodes come before Created.
            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(ColorPaletteGroup).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ColorPaletteGroup).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var paletteCodes = runtimeEntityType.AddProperty(
                "PaletteCodes",
                typeof(string),
                propertyInfo: typeof(ColorPaletteGroup).GetProperty("PaletteCodes", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ColorPaletteGroup).GetField("<PaletteCodes>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The primary key has one column, ColorPaletteGroupId. The key is built first and then
            // marked as primary.
            var key = runtimeEntityType.AddKey(
                new[] { colorPaletteGroupId });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // Null function, schema, SQL query and view annotations leave the type mapped only to
            // the table named below, in the default schema.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "ColorPaletteGroup");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);

            // Customize is called last, so any body given to this partial method sees the finished
            // annotations. With no body, C# drops the call under the rules for partial void
            // methods.
            Customize(runtimeEntityType);
        }

        static partial void Customize(RuntimeEntityType runtimeEntityType);
    }
}

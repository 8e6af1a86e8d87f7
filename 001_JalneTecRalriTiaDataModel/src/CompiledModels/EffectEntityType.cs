/*
 * Registers the Effect row with Entity Framework Core's runtime model as an eleven-property entity
 * keyed by a generated EffectId, then maps it to the Effect table. Create builds the type and
 * returns it. CreateAnnotations takes that same RuntimeEntityType and adds the relational mapping,
 * so it must run after Create. The type declares no foreign keys or navigations, so building it
 * needs no other entity type first.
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
    public partial class EffectEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // propertyCount: 11 matches the AddProperty calls below and keyCount: 1 the single
            // AddKey. No navigation, foreign key or index counts are passed because none are
            // added.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.Effect",
                typeof(Effect),
                baseEntityType,
                propertyCount: 11,
                keyCount: 1);

            // EffectId 0 is the sentinel, so an Effect added with EffectId 0 gets a generated
            // value when inserted. PropertySaveBehavior.Throw rejects any change to the key after
            // the row is saved.
            var effectId = runtimeEntityType.AddProperty(
                "EffectId",
                typeof(int),
                propertyInfo: typeof(Effect).GetProperty("EffectId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Effect).GetField("<EffectId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            var code = runtimeEntityType.AddProperty(
                "Code",
                typeof(string),
                propertyInfo: typeof(Effect).GetProperty("Code", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Effect).GetField("<Code>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // Colors, PaletteCode, CreatedUserId, Deleted and LastModified pass nullable: true and
            // may hold null. Code, Generator, Name and Parameters do not, so the model treats them
            // as required.
            var colors = runtimeEntityType.AddProperty(
                "Colors",
                typeof(string),
                propertyInfo: typeof(Effect).GetProperty("Colors", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Effect).GetField("<Colors>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Created is not nullable, and its sentinel is default(DateTimeOffset), so an unset
            // Created looks the same as year 1 at offset zero.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(Effect).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Effect).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0, 0, 0, 0, 0)));

            var createdUserId = runtimeEntityType.AddProperty(
                "CreatedUserId",
                typeof(int?),
                propertyInfo: typeof(Effect).GetProperty("CreatedUserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Effect).GetField("<CreatedUserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(Effect).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Effect).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // BindingFlags.DeclaredOnly limits both lookups to members declared on Effect itself,
            // so a property inherited from a base class would not be found here.
            var generator = runtimeEntityType.AddProperty(
                "Generator",
                typeof(string),
                propertyInfo: typeof(Effect).GetProperty("Generator", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Effect).GetField("<Generator>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var lastModified = runtimeEntityType.AddProperty(
                "LastModified",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(Effect).GetProperty("LastModified", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Effect).GetField("<LastModified>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(Effect).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Effect).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // Create adds no foreign key for PaletteCode, so the model stores it as a plain string
            // and does not tie it to another row.
            var paletteCode = runtimeEntityType.AddProperty(
                "PaletteCode",
                typeof(string),
                propertyInfo: typeof(Effect).GetProperty("PaletteCode", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Effect).GetField("<PaletteCode>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var parameters = runtimeEntityType.AddProperty(
                "Parameters",
                typeof(string),
                propertyInfo: typeof(Effect).GetProperty("Parameters", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Effect).GetField("<Parameters>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // AddKey builds a one-column key on EffectId, and SetPrimaryKey makes it the key EF
            // uses for identity and change tracking.
            var key = runtimeEntityType.AddKey(
                new[] { effectId });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The table name is Effect. The null schema, function, SQL query and view annotations
            // mean the type maps to that table alone, in the default schema.
            runtimeEntityType.AddAnnotation("Relational:TableName", "Effect");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);

            // Customize runs after every annotation is set. If this partial method has no body, C#
            // removes the call.
            Customize(runtimeEntityType);
        }

        /// <summary>
        /// The method is declared partial and void, so leaving it without a body is legal.
        /// </summary>
        static partial void Customize(RuntimeEntityType runtimeEntityType);
    }
}

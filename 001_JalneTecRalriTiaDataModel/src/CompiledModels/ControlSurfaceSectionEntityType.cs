/*
 * Builds the Entity Framework Core runtime metadata for the ControlSurfaceSection entity: its
 * columns, keys, index, its relationship to ControlSurface and its table mapping. Create registers
 * nine scalar properties, a primary key on ControlSurfaceSectionId and a unique index, and returns
 * the entity type. CreateForeignKey1 then finds properties on that entity by name, so it must run
 * after Create and after the ControlSurface entity has a key on ControlSurfaceId. It adds the
 * required, cascading foreign key and a navigation on each side. CreateAnnotations maps the entity
 * to the ControlSurfaceSection table.
 */
namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    using System.Collections.Generic;
    using System.Reflection;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Metadata;
    using Microsoft.EntityFrameworkCore.Metadata.Internal;
    using Microsoft.EntityFrameworkCore.Storage;
    using Microsoft.EntityFrameworkCore.Storage.Json;
    using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

    [EntityFrameworkInternal]
    public class ControlSurfaceSectionEntityType
    {
        /// <summary>
        /// A null baseEntityType registers the entity with no base type. The counts passed to
        /// AddEntityType are size hints for the metadata collections filled here and in
        /// CreateForeignKey1.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.ControlSurfaceSection",
                typeof(ControlSurfaceSection),
                baseEntityType,
                propertyCount: 9,
                navigationCount: 2,
                foreignKeyCount: 1,
                unnamedIndexCount: 1,
                keyCount: 1);

            // PreferField makes EF read and write the auto-property's backing field directly
            // rather than going through the accessors. With ValueGenerated.OnAdd and sentinel 0, a
            // new section whose Id is still 0 gets its value from the store on insert, while an Id
            // of 5 is sent as is. PropertySaveBehavior.Throw makes a change to the Id after it is
            // saved raise an exception.
            var controlSurfaceSectionId = runtimeEntityType.AddProperty(
                "ControlSurfaceSectionId",
                typeof(int),
                propertyInfo: typeof(ControlSurfaceSection).GetProperty("ControlSurfaceSectionId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceSection).GetField(
                    "<ControlSurfaceSectionId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0,
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw);
            // A non-nullable bool whose sentinel is false; nothing generates it, so false is
            // stored as an ordinary value.
            var bankScoped = runtimeEntityType.AddProperty(
                "BankScoped",
                typeof(bool),
                propertyInfo: typeof(ControlSurfaceSection).GetProperty("BankScoped", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceSection).GetField(
                    "<BankScoped>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: false);
            // This is the foreign key column to ControlSurface, wired up in CreateForeignKey1. It
            // is also the first column of the unique index below.
            var controlSurfaceId = runtimeEntityType.AddProperty(
                "ControlSurfaceId",
                typeof(int),
                propertyInfo: typeof(ControlSurfaceSection).GetProperty("ControlSurfaceId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceSection).GetField(
                    "<ControlSurfaceId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0);
            // Nullable, so a section with no column count is stored as NULL rather than 0.
            var gridColumns = runtimeEntityType.AddProperty(
                "GridColumns",
                typeof(int?),
                propertyInfo: typeof(ControlSurfaceSection).GetProperty("GridColumns", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceSection).GetField(
                    "<GridColumns>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);
            // Unlike Label, this omits nullable: true, so the model treats InputMode as a
            // required, non-nullable column.
            var inputMode = runtimeEntityType.AddProperty(
                "InputMode",
                typeof(string),
                propertyInfo: typeof(ControlSurfaceSection).GetProperty("InputMode", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceSection).GetField(
                    "<InputMode>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);
            // Label is optional and may be null.
            var label = runtimeEntityType.AddProperty(
                "Label",
                typeof(string),
                propertyInfo: typeof(ControlSurfaceSection).GetProperty("Label", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceSection).GetField(
                    "<Label>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);
            var layoutReversed = runtimeEntityType.AddProperty(
                "LayoutReversed",
                typeof(bool),
                propertyInfo: typeof(ControlSurfaceSection).GetProperty("LayoutReversed", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceSection).GetField(
                    "<LayoutReversed>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: false);
            // Ordinal is non-nullable with sentinel 0. It is paired with ControlSurfaceId in the
            // unique index, which orders sections within their surface.
            var ordinal = runtimeEntityType.AddProperty(
                "Ordinal",
                typeof(int),
                propertyInfo: typeof(ControlSurfaceSection).GetProperty("Ordinal", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceSection).GetField(
                    "<Ordinal>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0);
            var widgetType = runtimeEntityType.AddProperty(
                "WidgetType",
                typeof(string),
                propertyInfo: typeof(ControlSurfaceSection).GetProperty("WidgetType", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceSection).GetField(
                    "<WidgetType>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField);
            // The primary key is the single generated ControlSurfaceSectionId column.
            var key = runtimeEntityType.AddKey(
                new[] { controlSurfaceSectionId });
            runtimeEntityType.SetPrimaryKey(key);
            // The unique index allows one ordinal per surface. For example, sections
            // (ControlSurfaceId 3, Ordinal 0) and (3, 0) conflict, while (3, 0) and (4, 0) may
            // both exist.
            var index = runtimeEntityType.AddIndex(
                new[] { controlSurfaceId, ordinal },
                unique: true);

            return runtimeEntityType;
        }

        /// <summary>
        /// The principal passed in must be the ControlSurface entity type and must already have a
        /// key on its own ControlSurfaceId property, because FindKey looks that key up here. The
        /// returned foreign key is shared by the navigations added on both entities.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // Cascade means deleting a ControlSurface also deletes its sections. With required set
            // to true, every section must reference an existing surface through a non-null
            // ControlSurfaceId.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("ControlSurfaceId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("ControlSurfaceId") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            // This is the dependent-side reference from a section to its owning surface. With
            // eagerLoaded false, it stays unloaded unless the query asks for it.
            var controlSurface = declaringEntityType.AddNavigation("ControlSurface",
                runtimeForeignKey,
                onDependent: true,
                typeof(ControlSurface),
                propertyInfo: typeof(ControlSurfaceSection).GetProperty("ControlSurface", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceSection).GetField(
                    "<ControlSurface>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                eagerLoaded: false);

            // This is the principal-side collection on ControlSurface, typed as
            // ICollection<ControlSurfaceSection>. It is bound to the same foreign key, so EF keeps
            // it consistent with each section's ControlSurface reference.
            var sections = principalEntityType.AddNavigation("Sections",
                runtimeForeignKey,
                onDependent: false,
                typeof(ICollection<ControlSurfaceSection>),
                propertyInfo: typeof(ControlSurface).GetProperty("Sections", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField(
                    "<Sections>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                eagerLoaded: false);

            return runtimeForeignKey;
        }

        /// <summary>
        /// The null schema, view, function and SQL query annotations leave a plain table mapping in
        /// the default schema. The only explicit value is the table name ControlSurfaceSection.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "ControlSurfaceSection");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

/*
 * Describes to Entity Framework Core, at run time, how the SatelliteButton class maps onto the
 * database, so the model need not be built from conventions on startup. Create registers the
 * type's five int properties, its primary key and three indexes. The three CreateForeignKey
 * methods then link it to ButtonAppearance, Satellite and TriggerAction. CreateAnnotations sets
 * the relational table details. Create must run before the foreign-key methods, because they look
 * up the properties Create added on this type and the matching properties and keys on the
 * principal types.
 */
namespace JalneTec.RalriTia.DataModel.CompiledModels;

[global::Microsoft.EntityFrameworkCore.Infrastructure.EntityFrameworkInternalAttribute]
public partial class SatelliteButtonEntityType
{
    /// <summary>
    /// Builds this type's entry in the shared RuntimeModel and returns it so the caller can pass it
    /// to the foreign-key and annotation methods. baseEntityType defaults to null, which registers
    /// SatelliteButton with no base entity type.
    /// </summary>
    public static global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType Create(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeModel model, global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType baseEntityType = null)
    {
        // These counts match what this method and the foreign-key methods add: five properties,
        // one key, three unnamed indexes, three foreign keys and two navigations declared on this
        // type. The third navigation, Buttons, is added to Satellite instead.
        var runtimeEntityType = model.AddEntityType(
            "JalneTec.RalriTia.DataModel.SatelliteButton",
            typeof(global::JalneTec.RalriTia.DataModel.SatelliteButton),
            baseEntityType,
            propertyCount: 5,
            navigationCount: 2,
            foreignKeyCount: 3,
            unnamedIndexCount: 3,
            keyCount: 1);

        // Primary key column. With OnAdd and sentinel 0, a new entity whose value is still 0 is
        // treated as unset and gets its value from the database on insert. Because
        // afterSaveBehavior is Throw, changing the key after it is saved, say from 7 to 8, makes
        // SaveChanges throw instead of writing the update. PreferField makes EF read and write the
        // auto-property backing field directly rather than go through the property.
        var satelliteButtonId = runtimeEntityType.AddProperty(
            "SatelliteButtonId",
            typeof(int),
            propertyInfo: typeof(global::JalneTec.RalriTia.DataModel.SatelliteButton).GetProperty("SatelliteButtonId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(global::JalneTec.RalriTia.DataModel.SatelliteButton).GetField("<SatelliteButtonId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            propertyAccessMode: global::Microsoft.EntityFrameworkCore.PropertyAccessMode.PreferField,
            nullable: false,
            concurrencyToken: false,
            valueGenerated: global::Microsoft.EntityFrameworkCore.Metadata.ValueGenerated.OnAdd,
            beforeSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
            afterSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Throw,
            maxLength: null,
            unicode: null,
            precision: null,
            scale: null,
            sentinel: 0);

        // Foreign key to ButtonAppearance. It is never generated, so the application must set it,
        // and because it is non-nullable the relationship is always required.
        var buttonAppearanceId = runtimeEntityType.AddProperty(
            "ButtonAppearanceId",
            typeof(int),
            propertyInfo: typeof(global::JalneTec.RalriTia.DataModel.SatelliteButton).GetProperty("ButtonAppearanceId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(global::JalneTec.RalriTia.DataModel.SatelliteButton).GetField("<ButtonAppearanceId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            propertyAccessMode: global::Microsoft.EntityFrameworkCore.PropertyAccessMode.PreferField,
            nullable: false,
            concurrencyToken: false,
            valueGenerated: global::Microsoft.EntityFrameworkCore.Metadata.ValueGenerated.Never,
            beforeSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
            afterSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
            maxLength: null,
            unicode: null,
            precision: null,
            scale: null,
            sentinel: 0);

        // Plain int column with no key, index or relationship attached in this model. It is saved
        // as given and may be changed after insert.
        var buttonIndex = runtimeEntityType.AddProperty(
            "ButtonIndex",
            typeof(int),
            propertyInfo: typeof(global::JalneTec.RalriTia.DataModel.SatelliteButton).GetProperty("ButtonIndex", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(global::JalneTec.RalriTia.DataModel.SatelliteButton).GetField("<ButtonIndex>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            propertyAccessMode: global::Microsoft.EntityFrameworkCore.PropertyAccessMode.PreferField,
            nullable: false,
            concurrencyToken: false,
            valueGenerated: global::Microsoft.EntityFrameworkCore.Metadata.ValueGenerated.Never,
            beforeSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
            afterSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
            maxLength: null,
            unicode: null,
            precision: null,
            scale: null,
            sentinel: 0);

        // Foreign key to Satellite. Unlike the other two foreign keys it gets a non-unique index,
        // so many buttons can share one satellite.
        var satelliteId = runtimeEntityType.AddProperty(
            "SatelliteId",
            typeof(int),
            propertyInfo: typeof(global::JalneTec.RalriTia.DataModel.SatelliteButton).GetProperty("SatelliteId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(global::JalneTec.RalriTia.DataModel.SatelliteButton).GetField("<SatelliteId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            propertyAccessMode: global::Microsoft.EntityFrameworkCore.PropertyAccessMode.PreferField,
            nullable: false,
            concurrencyToken: false,
            valueGenerated: global::Microsoft.EntityFrameworkCore.Metadata.ValueGenerated.Never,
            beforeSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
            afterSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
            maxLength: null,
            unicode: null,
            precision: null,
            scale: null,
            sentinel: 0);

        // Foreign key to TriggerAction. Like ButtonAppearanceId it is set by the application and
        // can be updated after insert.
        var triggerActionId = runtimeEntityType.AddProperty(
            "TriggerActionId",
            typeof(int),
            propertyInfo: typeof(global::JalneTec.RalriTia.DataModel.SatelliteButton).GetProperty("TriggerActionId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(global::JalneTec.RalriTia.DataModel.SatelliteButton).GetField("<TriggerActionId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            propertyAccessMode: global::Microsoft.EntityFrameworkCore.PropertyAccessMode.PreferField,
            nullable: false,
            concurrencyToken: false,
            valueGenerated: global::Microsoft.EntityFrameworkCore.Metadata.ValueGenerated.Never,
            beforeSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
            afterSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
            maxLength: null,
            unicode: null,
            precision: null,
            scale: null,
            sentinel: 0);

        // Single-column key on SatelliteButtonId. It becomes the primary key on the next line, and
        // any other entity referencing a button would target it.
        var key = runtimeEntityType.AddKey(
            new[] { satelliteButtonId });
        runtimeEntityType.SetPrimaryKey(key);
        // A unique index here makes the ButtonAppearance relationship one-to-one: saving two
        // buttons that both hold ButtonAppearanceId 5 breaks this index.
        var index = runtimeEntityType.AddIndex(
            new[] { buttonAppearanceId },
            name: null,
            unique: true);

        // This overload passes no name or uniqueness, so the index is unnamed and non-unique. It
        // backs the one-to-many link from Satellite.
        var index0 = runtimeEntityType.AddIndex(
            new[] { satelliteId });

        // Unique for the same reason as the ButtonAppearanceId index, so each TriggerAction
        // belongs to at most one button.
        var index1 = runtimeEntityType.AddIndex(
            new[] { triggerActionId },
            name: null,
            unique: true);

        return runtimeEntityType;
    }

    /// <summary>
    /// Links ButtonAppearanceId to the principal ButtonAppearance type and gives SatelliteButton a
    /// ButtonAppearance reference navigation. The returned foreign key is what the caller keeps.
    /// </summary>
    public static global::Microsoft.EntityFrameworkCore.Metadata.RuntimeForeignKey CreateForeignKey1(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType declaringEntityType, global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType principalEntityType)
    {
        // The ! operators only silence nullable warnings. The principal must already expose a
        // ButtonAppearanceId property with a key on it. unique plus required makes this a
        // mandatory one-to-one link. Cascade means deleting a ButtonAppearance also deletes the
        // button that references it.
        var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("ButtonAppearanceId")! },
            principalEntityType.FindKey(new[] { principalEntityType.FindProperty("ButtonAppearanceId")! })!,
            principalEntityType,
            deleteBehavior: global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade,
            unique: true,
            required: true,
            ownership: false);

        // onDependent true puts the navigation on SatelliteButton, the side that holds the foreign
        // key. It is filled through the property's backing field.
        declaringEntityType.AddNavigation("ButtonAppearance",
            runtimeForeignKey,
            onDependent: true,
            typeof(global::JalneTec.RalriTia.DataModel.ButtonAppearance),
            propertyInfo: typeof(global::JalneTec.RalriTia.DataModel.SatelliteButton).GetProperty("ButtonAppearance", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(global::JalneTec.RalriTia.DataModel.SatelliteButton).GetField("<ButtonAppearance>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            propertyAccessMode: global::Microsoft.EntityFrameworkCore.PropertyAccessMode.PreferField);

        return runtimeForeignKey;
    }

    /// <summary>
    /// Links SatelliteId to Satellite as a required one-to-many relationship. The only navigation
    /// is the collection on the principal, so SatelliteButton itself has no navigation back to its
    /// Satellite.
    /// </summary>
    public static global::Microsoft.EntityFrameworkCore.Metadata.RuntimeForeignKey CreateForeignKey2(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType declaringEntityType, global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType principalEntityType)
    {
        // unique false allows many buttons per satellite. With Cascade, deleting the Satellite
        // with SatelliteId 3 also deletes every button whose SatelliteId is 3.
        var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("SatelliteId")! },
            principalEntityType.FindKey(new[] { principalEntityType.FindProperty("SatelliteId")! })!,
            principalEntityType,
            deleteBehavior: global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade,
            unique: false,
            required: true);

        // onDependent false attaches the navigation to the principal, Satellite.Buttons. Its
        // property and backing field are therefore read from the Satellite type, not
        // SatelliteButton. eagerLoaded false means the collection is only loaded when a query asks
        // for it.
        principalEntityType.AddNavigation("Buttons",
            runtimeForeignKey,
            onDependent: false,
            typeof(global::System.Collections.Generic.ICollection<global::JalneTec.RalriTia.DataModel.SatelliteButton>),
            propertyInfo: typeof(global::JalneTec.RalriTia.DataModel.Satellite).GetProperty("Buttons", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(global::JalneTec.RalriTia.DataModel.Satellite).GetField("<Buttons>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            propertyAccessMode: global::Microsoft.EntityFrameworkCore.PropertyAccessMode.PreferField,
            eagerLoaded: false);

        return runtimeForeignKey;
    }

    /// <summary>
    /// Mirrors CreateForeignKey1 for TriggerAction: a required one-to-one link held on
    /// SatelliteButton, with a reference navigation on the dependent side.
    /// </summary>
    public static global::Microsoft.EntityFrameworkCore.Metadata.RuntimeForeignKey CreateForeignKey3(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType declaringEntityType, global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType principalEntityType)
    {
        // The principal must already have a TriggerActionId property with a key defined on it.
        // Cascade means deleting the TriggerAction also deletes the button that uses it.
        var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("TriggerActionId")! },
            principalEntityType.FindKey(new[] { principalEntityType.FindProperty("TriggerActionId")! })!,
            principalEntityType,
            deleteBehavior: global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade,
            unique: true,
            required: true,
            ownership: false);

        // The navigation goes on SatelliteButton and uses its backing field, matching the access
        // mode of the other members.
        declaringEntityType.AddNavigation("TriggerAction",
            runtimeForeignKey,
            onDependent: true,
            typeof(global::JalneTec.RalriTia.DataModel.TriggerAction),
            propertyInfo: typeof(global::JalneTec.RalriTia.DataModel.SatelliteButton).GetProperty("TriggerAction", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            fieldInfo: typeof(global::JalneTec.RalriTia.DataModel.SatelliteButton).GetField("<TriggerAction>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
            propertyAccessMode: global::Microsoft.EntityFrameworkCore.PropertyAccessMode.PreferField);

        return runtimeForeignKey;
    }

    /// <summary>
    /// Records the relational mapping as annotations on the finished entity type, then hands the
    /// type to the optional Customize hook.
    /// </summary>
    public static void CreateAnnotations(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType runtimeEntityType)
    {
        // The null entries state that the type maps to no table-valued function, raw SQL query,
        // view or view schema. A null schema leaves the table in the database's default schema.
        runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
        runtimeEntityType.AddAnnotation("Relational:Schema", null);
        runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
        // The only non-null mapping: rows are stored in and read from the SatelliteButton table.
        runtimeEntityType.AddAnnotation("Relational:TableName", "SatelliteButton");
        runtimeEntityType.AddAnnotation("Relational:ViewName", null);
        runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);

        // Runs last, so any customization sees every annotation already in place and can overwrite
        // it.
        Customize(runtimeEntityType);
    }

    /// <summary>
    /// A partial method with no body here. If no other part of the class implements it, the call
    /// above does nothing.
    /// </summary>
    static partial void Customize(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType runtimeEntityType);
}

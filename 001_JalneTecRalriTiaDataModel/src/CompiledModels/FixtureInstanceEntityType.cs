/*
 * Describes the FixtureInstance row to Entity Framework Core's runtime model, including its two
 * optional links, one to FixtureProfile and one to Zone. Create registers seventeen properties,
 * the primary key and a non-unique index on each link column. CreateForeignKey1 and
 * CreateForeignKey2 then wire each link as a foreign key, with a reference navigation on
 * FixtureInstance and a FixtureInstances collection on the other side, and CreateAnnotations maps
 * the type to the FixtureInstance table. The foreign-key methods look up properties and keys by
 * name, so they can only run after Create has built this type and the principal types have their
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618
#nullable disable

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    [EntityFrameworkInternal]
    public partial class FixtureInstanceEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // The counts match what follows: seventeen AddProperty calls, one key, two unnamed
            // indexes, and two navigations and two foreign keys declared on this type by the two
            // CreateForeignKey methods.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.FixtureInstance",
                typeof(FixtureInstance),
                baseEntityType,
                propertyCount: 17,
                navigationCount: 2,
                foreignKeyCount: 2,
                unnamedIndexCount: 2,
                keyCount: 1);

            // A new FixtureInstance with FixtureInstanceId 0 is treated as unkeyed and gets a
            // generated value when added. Changing the key of a saved row throws.
            var fixtureInstanceId = runtimeEntityType.AddProperty(
                "FixtureInstanceId",
                typeof(int),
                propertyInfo: typeof(FixtureInstance).GetProperty("FixtureInstanceId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<FixtureInstanceId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            var code = runtimeEntityType.AddProperty(
                "Code",
                typeof(string),
                propertyInfo: typeof(FixtureInstance).GetProperty("Code", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<Code>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // Copies, CosmosId and StartChannel are plain ints with sentinel 0, the value they
            // hold when never set. Create neither generates nor limits them.
            var copies = runtimeEntityType.AddProperty(
                "Copies",
                typeof(int),
                propertyInfo: typeof(FixtureInstance).GetProperty("Copies", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<Copies>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0);

            var cosmosId = runtimeEntityType.AddProperty(
                "CosmosId",
                typeof(int),
                propertyInfo: typeof(FixtureInstance).GetProperty("CosmosId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<CosmosId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0);

            // Created has no nullable flag, and its sentinel is default(DateTimeOffset), year 1 at
            // offset zero.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(FixtureInstance).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0, 0, 0, 0, 0)));

            // CustomOptions, DimmerCurve, HiddenFunctions, IntensityTrims and PluginProfileCode
            // are nullable strings, so null is a valid value for each.
            var customOptions = runtimeEntityType.AddProperty(
                "CustomOptions",
                typeof(string),
                propertyInfo: typeof(FixtureInstance).GetProperty("CustomOptions", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<CustomOptions>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(FixtureInstance).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var dimmerCurve = runtimeEntityType.AddProperty(
                "DimmerCurve",
                typeof(string),
                propertyInfo: typeof(FixtureInstance).GetProperty("DimmerCurve", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<DimmerCurve>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Enabled is a non-nullable bool whose sentinel is false, which is the value a row
            // created without setting it carries.
            var enabled = runtimeEntityType.AddProperty(
                "Enabled",
                typeof(bool),
                propertyInfo: typeof(FixtureInstance).GetProperty("Enabled", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<Enabled>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);

            // FixtureProfileId is an int? with nullable: true, which makes the FixtureProfile link
            // optional. A FixtureInstance with null here has no profile.
            var fixtureProfileId = runtimeEntityType.AddProperty(
                "FixtureProfileId",
                typeof(int?),
                propertyInfo: typeof(FixtureInstance).GetProperty("FixtureProfileId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<FixtureProfileId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var hiddenFunctions = runtimeEntityType.AddProperty(
                "HiddenFunctions",
                typeof(string),
                propertyInfo: typeof(FixtureInstance).GetProperty("HiddenFunctions", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<HiddenFunctions>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var intensityTrims = runtimeEntityType.AddProperty(
                "IntensityTrims",
                typeof(string),
                propertyInfo: typeof(FixtureInstance).GetProperty("IntensityTrims", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<IntensityTrims>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Name and Personality, like Code, omit nullable: true, so the model treats them as
            // required strings.
            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(FixtureInstance).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var personality = runtimeEntityType.AddProperty(
                "Personality",
                typeof(string),
                propertyInfo: typeof(FixtureInstance).GetProperty("Personality", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<Personality>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var pluginProfileCode = runtimeEntityType.AddProperty(
                "PluginProfileCode",
                typeof(string),
                propertyInfo: typeof(FixtureInstance).GetProperty("PluginProfileCode", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<PluginProfileCode>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var startChannel = runtimeEntityType.AddProperty(
                "StartChannel",
                typeof(int),
                propertyInfo: typeof(FixtureInstance).GetProperty("StartChannel", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<StartChannel>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0);

            // ZoneId is nullable in the same way, so an instance may belong to no zone.
            var zoneId = runtimeEntityType.AddProperty(
                "ZoneId",
                typeof(int?),
                propertyInfo: typeof(FixtureInstance).GetProperty("ZoneId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<ZoneId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var key = runtimeEntityType.AddKey(
                new[] { fixtureInstanceId });
            runtimeEntityType.SetPrimaryKey(key);

            // Each link column gets its own non-unique index, so several instances can share a
            // profile or a zone. For example, two instances that both have FixtureProfileId 3 are
            // allowed, unlike under InputTrigger's unique indexes.
            var index = runtimeEntityType.AddIndex(
                new[] { fixtureProfileId });

            var index0 = runtimeEntityType.AddIndex(
                new[] { zoneId });

            return runtimeEntityType;
        }

        /// <summary>
        /// Links FixtureInstance.FixtureProfileId to the FixtureProfile key. FindProperty and
        /// FindKey work by name, so this type must already have FixtureProfileId and the principal
        /// type must have a key on a property of the same name. Both navigations sit on this one
        /// foreign key, so they describe a single one-to-many relationship.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // No deleteBehavior or unique argument is passed, so the library defaults apply. The
            // key is not unique, and many instances may point at one profile.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("FixtureProfileId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("FixtureProfileId") }),
                principalEntityType);

            // onDependent: true puts this reference navigation on FixtureInstance, the side that
            // holds the foreign key.
            var fixtureProfile = declaringEntityType.AddNavigation("FixtureProfile",
                runtimeForeignKey,
                onDependent: true,
                typeof(FixtureProfile),
                propertyInfo: typeof(FixtureInstance).GetProperty("FixtureProfile", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<FixtureProfile>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // onDependent: false adds the inverse collection on FixtureProfile, typed
            // ICollection<FixtureInstance> and bound to that class's backing field.
            var fixtureInstances = principalEntityType.AddNavigation("FixtureInstances",
                runtimeForeignKey,
                onDependent: false,
                typeof(ICollection<FixtureInstance>),
                propertyInfo: typeof(FixtureProfile).GetProperty("FixtureInstances", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureProfile).GetField("<FixtureInstances>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The foreign key is returned for the caller, and by this point its navigations are
            // already attached to both entity types.
            return runtimeForeignKey;
        }

        /// <summary>
        /// Follows the same pattern as CreateForeignKey1, but for ZoneId. The Zone reference on
        /// FixtureInstance and the FixtureInstances collection on Zone sit on one optional foreign
        /// key, and the principal type must already have a key on a property named ZoneId.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey2(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("ZoneId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("ZoneId") }),
                principalEntityType);

            var zone = declaringEntityType.AddNavigation("Zone",
                runtimeForeignKey,
                onDependent: true,
                typeof(Zone),
                propertyInfo: typeof(FixtureInstance).GetProperty("Zone", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(FixtureInstance).GetField("<Zone>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // This collection has the same name as FixtureProfile's, FixtureInstances. The two
            // stay distinct because each is added to, and looked up on, its own principal type.
            var fixtureInstances = principalEntityType.AddNavigation("FixtureInstances",
                runtimeForeignKey,
                onDependent: false,
                typeof(ICollection<FixtureInstance>),
                propertyInfo: typeof(Zone).GetProperty("FixtureInstances", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Zone).GetField("<FixtureInstances>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Maps the type to the FixtureInstance table in the default schema. The null function,
            // SQL query and view annotations keep it from being read through any of those.
            runtimeEntityType.AddAnnotation("Relational:TableName", "FixtureInstance");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);

            // Customize runs once the annotations are in place. A partial void method with no
            // implementation has its call removed.
            Customize(runtimeEntityType);
        }

        static partial void Customize(RuntimeEntityType runtimeEntityType);
    }
}

/*
 * Describes the InputTrigger row to Entity Framework Core's runtime model: twenty-six properties,
 * a generated key, and two optional one-to-one links, to ContinuousAction and to TriggerAction.
 * Create registers the properties, the key and two unique indexes. CreateForeignKey1 and
 * CreateForeignKey2 each add a cascading unique foreign key and a reference navigation for one
 * link, and CreateAnnotations maps the type to the InputTrigger table. The foreign-key methods
 * find properties and keys by name, so they need Create to have run on this type and the principal
 * types to have their keys. Unlike FixtureInstance's links, these add no navigation on the
 * principal side.
 */
using System;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618
#nullable disable

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    [EntityFrameworkInternal]
    public partial class InputTriggerEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // navigationCount: 2 covers the ContinuousAction and TriggerAction references, both
            // declared on this type. foreignKeyCount and unnamedIndexCount are 2 for the two links
            // and their unique indexes.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.InputTrigger",
                typeof(InputTrigger),
                baseEntityType,
                propertyCount: 26,
                navigationCount: 2,
                foreignKeyCount: 2,
                unnamedIndexCount: 2,
                keyCount: 1);

            // InputTriggerId 0 is the unset sentinel. A new trigger left at 0 gets a generated
            // value when added, and changing the key once saved throws.
            var inputTriggerId = runtimeEntityType.AddProperty(
                "InputTriggerId",
                typeof(int),
                propertyInfo: typeof(InputTrigger).GetProperty("InputTriggerId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<InputTriggerId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // Address, ExternalId, InputJsonPath, StartPayload, StopPayload and
            // ValueTransformScriptCode are nullable strings. Code, DmxTriggerMode, Mode, Name and
            // Type omit nullable: true and so are required.
            var address = runtimeEntityType.AddProperty(
                "Address",
                typeof(string),
                propertyInfo: typeof(InputTrigger).GetProperty("Address", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<Address>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Channel, Port and UniverseId are non-nullable ints whose sentinel is 0, so an unset
            // value and an explicit 0 look the same to the model.
            var channel = runtimeEntityType.AddProperty(
                "Channel",
                typeof(int),
                propertyInfo: typeof(InputTrigger).GetProperty("Channel", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<Channel>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0);

            var code = runtimeEntityType.AddProperty(
                "Code",
                typeof(string),
                propertyInfo: typeof(InputTrigger).GetProperty("Code", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<Code>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // ContinuousActionId is the nullable foreign-key column for the ContinuousAction link.
            // Null means the trigger has no continuous action.
            var continuousActionId = runtimeEntityType.AddProperty(
                "ContinuousActionId",
                typeof(int?),
                propertyInfo: typeof(InputTrigger).GetProperty("ContinuousActionId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<ContinuousActionId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Created's sentinel is default(DateTimeOffset), year 1 at offset zero.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(InputTrigger).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0, 0, 0, 0, 0)));

            // CreatedUserId is nullable and, unlike the two action ids, has no foreign key or
            // index on this type.
            var createdUserId = runtimeEntityType.AddProperty(
                "CreatedUserId",
                typeof(int?),
                propertyInfo: typeof(InputTrigger).GetProperty("CreatedUserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<CreatedUserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Deleted and LastModified are nullable DateTimeOffset values, and null means no time
            // is recorded.
            var deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(InputTrigger).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // DmxTriggerMode is stored as a plain required string. The model adds no conversion or
            // constraint, so any text is accepted.
            var dmxTriggerMode = runtimeEntityType.AddProperty(
                "DmxTriggerMode",
                typeof(string),
                propertyInfo: typeof(InputTrigger).GetProperty("DmxTriggerMode", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<DmxTriggerMode>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // Enabled is a non-nullable bool whose sentinel is false. Create gives the column no
            // default of its own.
            var enabled = runtimeEntityType.AddProperty(
                "Enabled",
                typeof(bool),
                propertyInfo: typeof(InputTrigger).GetProperty("Enabled", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<Enabled>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);

            var externalId = runtimeEntityType.AddProperty(
                "ExternalId",
                typeof(string),
                propertyInfo: typeof(InputTrigger).GetProperty("ExternalId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<ExternalId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var inputJsonPath = runtimeEntityType.AddProperty(
                "InputJsonPath",
                typeof(string),
                propertyInfo: typeof(InputTrigger).GetProperty("InputJsonPath", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<InputJsonPath>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // InputMax and InputMin are doubles with sentinel 0.0, and Create adds no rule tying
            // one to the other. A trigger saved without setting either has both at 0.
            var inputMax = runtimeEntityType.AddProperty(
                "InputMax",
                typeof(double),
                propertyInfo: typeof(InputTrigger).GetProperty("InputMax", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<InputMax>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0.0);

            var inputMin = runtimeEntityType.AddProperty(
                "InputMin",
                typeof(double),
                propertyInfo: typeof(InputTrigger).GetProperty("InputMin", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<InputMin>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0.0);

            var lastModified = runtimeEntityType.AddProperty(
                "LastModified",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(InputTrigger).GetProperty("LastModified", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<LastModified>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var mode = runtimeEntityType.AddProperty(
                "Mode",
                typeof(string),
                propertyInfo: typeof(InputTrigger).GetProperty("Mode", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<Mode>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(InputTrigger).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var port = runtimeEntityType.AddProperty(
                "Port",
                typeof(int),
                propertyInfo: typeof(InputTrigger).GetProperty("Port", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<Port>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0);

            // SatelliteUnitApiId is a nullable int with no foreign key or index added for it,
            // unlike ContinuousActionId and TriggerActionId.
            var satelliteUnitApiId = runtimeEntityType.AddProperty(
                "SatelliteUnitApiId",
                typeof(int?),
                propertyInfo: typeof(InputTrigger).GetProperty("SatelliteUnitApiId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<SatelliteUnitApiId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // StartPayload and StopPayload are separate nullable strings, so a trigger may carry
            // either, both or neither.
            var startPayload = runtimeEntityType.AddProperty(
                "StartPayload",
                typeof(string),
                propertyInfo: typeof(InputTrigger).GetProperty("StartPayload", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<StartPayload>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var stopPayload = runtimeEntityType.AddProperty(
                "StopPayload",
                typeof(string),
                propertyInfo: typeof(InputTrigger).GetProperty("StopPayload", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<StopPayload>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Threshold is a byte, so it ranges from 0 to 255. Its sentinel is written (byte)0 so
            // that it matches the property's type rather than being an int 0.
            var threshold = runtimeEntityType.AddProperty(
                "Threshold",
                typeof(byte),
                propertyInfo: typeof(InputTrigger).GetProperty("Threshold", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<Threshold>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: (byte)0);

            // TriggerActionId is the nullable foreign key for the TriggerAction link and is set up
            // the same way as ContinuousActionId.
            var triggerActionId = runtimeEntityType.AddProperty(
                "TriggerActionId",
                typeof(int?),
                propertyInfo: typeof(InputTrigger).GetProperty("TriggerActionId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<TriggerActionId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var type = runtimeEntityType.AddProperty(
                "Type",
                typeof(string),
                propertyInfo: typeof(InputTrigger).GetProperty("Type", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<Type>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var universeId = runtimeEntityType.AddProperty(
                "UniverseId",
                typeof(int),
                propertyInfo: typeof(InputTrigger).GetProperty("UniverseId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<UniverseId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0);

            // ValueTransformScriptCode is only a nullable string, and the model ties it to no
            // other entity type.
            var valueTransformScriptCode = runtimeEntityType.AddProperty(
                "ValueTransformScriptCode",
                typeof(string),
                propertyInfo: typeof(InputTrigger).GetProperty("ValueTransformScriptCode", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<ValueTransformScriptCode>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var key = runtimeEntityType.AddKey(
                new[] { inputTriggerId });
            // AddKey builds the key and SetPrimaryKey makes it the one used for identity. The two
            // indexes below are separate from it.
            runtimeEntityType.SetPrimaryKey(key);

            // The unique indexes on ContinuousActionId and TriggerActionId let one action row be
            // referenced by at most one trigger. A second trigger saved with ContinuousActionId 7,
            // while another already holds 7, breaks the index.
            var index = runtimeEntityType.AddIndex(
                new[] { continuousActionId },
                unique: true);

            var index0 = runtimeEntityType.AddIndex(
                new[] { triggerActionId },
                unique: true);

            // Create returns before any foreign key exists, because the links are added by the two
            // methods below.
            return runtimeEntityType;
        }

        /// <summary>
        /// Links ContinuousActionId to the ContinuousAction key. Both sides are found by that name,
        /// so the principal type must already have a key on a property named ContinuousActionId.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // unique: true matches the unique index from Create and makes the link one-to-one.
            // DeleteBehavior.Cascade means EF treats deleting a ContinuousAction as deleting the
            // InputTrigger that references it.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("ContinuousActionId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("ContinuousActionId") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                unique: true);

            // Only the dependent-side reference is added, so ContinuousAction gets no navigation
            // back to its trigger and the link can be followed only from InputTrigger.
            var continuousAction = declaringEntityType.AddNavigation("ContinuousAction",
                runtimeForeignKey,
                onDependent: true,
                typeof(ContinuousAction),
                propertyInfo: typeof(InputTrigger).GetProperty("ContinuousAction", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<ContinuousAction>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The foreign key is returned for the caller, and its navigation is already attached
            // to this type.
            return runtimeForeignKey;
        }

        /// <summary>
        /// Builds the TriggerAction link the same way: matching property names on both sides, a
        /// unique cascading foreign key and a single reference navigation on InputTrigger.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey2(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // Deleting a TriggerAction cascades to the InputTrigger that references it, as with
            // ContinuousAction.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("TriggerActionId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("TriggerActionId") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                unique: true);

            // The TriggerAction reference is bound to InputTrigger's auto-property backing field,
            // so renaming the property changes that field name as well.
            var triggerAction = declaringEntityType.AddNavigation("TriggerAction",
                runtimeForeignKey,
                onDependent: true,
                typeof(TriggerAction),
                propertyInfo: typeof(InputTrigger).GetProperty("TriggerAction", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputTrigger).GetField("<TriggerAction>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Maps the type to the InputTrigger table in the default schema. The null function,
            // SQL query and view annotations keep it a table mapping.
            runtimeEntityType.AddAnnotation("Relational:TableName", "InputTrigger");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);

            // Customize runs last, so any implementation sees the finished annotations. An
            // unimplemented partial void method has its call removed.
            Customize(runtimeEntityType);
        }

        /// <summary>
        /// The method is declared partial and void, so it may be left without a body.
        /// </summary>
        static partial void Customize(RuntimeEntityType runtimeEntityType);
    }
}

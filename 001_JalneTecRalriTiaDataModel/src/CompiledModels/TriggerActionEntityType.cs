/*
 * Builds the Entity Framework Core runtime metadata for the TriggerAction entity without running
 * model building at startup. Create registers the entity type, its nineteen scalar properties and
 * its single primary key on the given RuntimeModel, then returns the new RuntimeEntityType.
 * CreateAnnotations takes such an entity type and adds the relational mapping, which places the
 * entity in a table named TriggerAction in the default schema. The counts given to AddEntityType,
 * the property definitions and the backing-field names must stay in step with the TriggerAction
 * class, because every property is bound by reflection to the members declared on that class.
 */
using System;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using JalneTec.RalriTia.DataModel;

#pragma warning disable 219, 612, 618
#nullable disable

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    /// <summary>
    /// Marks the type as Entity Framework infrastructure rather than application API, so using it
    /// directly outside the model setup raises an analyzer warning.
    /// </summary>
    [EntityFrameworkInternal]
    public class TriggerActionEntityType
    {
        /// <summary>
        /// baseEntityType is passed straight to AddEntityType; it is null unless TriggerAction
        /// takes part in an inheritance hierarchy.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // propertyCount and keyCount presize the runtime collections: nineteen AddProperty
            // calls and one AddKey call follow, so adding or removing a property means updating
            // these numbers as well.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.TriggerAction",
                typeof(TriggerAction),
                baseEntityType,
                propertyCount: 19,
                keyCount: 1);

            // The key is generated on insert, and the sentinel of 0 marks an unset key, so a new
            // TriggerAction with TriggerActionId 0 gets its value from the database. Throw as the
            // after-save behavior makes any change to the key of an already saved row fail instead
            // of being written. DeclaredOnly means GetProperty and GetField return null if the
            // member is moved to a base class.
            var triggerActionId = runtimeEntityType.AddProperty(
                "TriggerActionId",
                typeof(int),
                propertyInfo: typeof(TriggerAction).GetProperty("TriggerActionId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<TriggerActionId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                valueGenerated: ValueGenerated.OnAdd,
                sentinel: 0);

            // ValueGenerated.Never means false is stored as an ordinary value and is not treated
            // as a missing one to be filled by the store.
            var afterTouchDimmer = runtimeEntityType.AddProperty(
                "AfterTouchDimmer",
                typeof(bool),
                propertyInfo: typeof(TriggerAction).GetProperty("AfterTouchDimmer", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<AfterTouchDimmer>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.Never,
                sentinel: false);

            // Without nullable: true, a string property is required, so saving a TriggerAction
            // whose ControlValueOperation is null fails on the database's NOT NULL rule.
            var controlValueOperation = runtimeEntityType.AddProperty(
                "ControlValueOperation",
                typeof(string),
                propertyInfo: typeof(TriggerAction).GetProperty("ControlValueOperation", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<ControlValueOperation>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // This string and PlayCode are the only strings marked nullable, so they are the only
            // strings that may be saved as NULL.
            var controlValueSetValue = runtimeEntityType.AddProperty(
                "ControlValueSetValue",
                typeof(string),
                propertyInfo: typeof(TriggerAction).GetProperty("ControlValueSetValue", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<ControlValueSetValue>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // The nullable double maps to a nullable column, so a missing step amount is kept as
            // NULL and not as 0.
            var controlValueStepAmount = runtimeEntityType.AddProperty(
                "ControlValueStepAmount",
                typeof(double?),
                propertyInfo: typeof(TriggerAction).GetProperty("ControlValueStepAmount", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<ControlValueStepAmount>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // The sentinel of 0.0 is the value EF treats as unset for DimmerScale; no value
            // generation is configured here, so 0.0 is still saved as written.
            var dimmerScale = runtimeEntityType.AddProperty(
                "DimmerScale",
                typeof(double),
                propertyInfo: typeof(TriggerAction).GetProperty("DimmerScale", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<DimmerScale>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0.0);

            // Fade durations are plain ints with no generation, so 0 is written as a real duration
            // of zero milliseconds.
            var fadeInDurationMS = runtimeEntityType.AddProperty(
                "FadeInDurationMS",
                typeof(int),
                propertyInfo: typeof(TriggerAction).GetProperty("FadeInDurationMS", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<FadeInDurationMS>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.Never,
                sentinel: 0);

            var fadeOutDurationMS = runtimeEntityType.AddProperty(
                "FadeOutDurationMS",
                typeof(int),
                propertyInfo: typeof(TriggerAction).GetProperty("FadeOutDurationMS", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<FadeOutDurationMS>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.Never,
                sentinel: 0);

            // Loop can be null, so a missing loop setting stays distinct from a count of 0.
            var loop = runtimeEntityType.AddProperty(
                "Loop",
                typeof(int?),
                propertyInfo: typeof(TriggerAction).GetProperty("Loop", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<Loop>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Mode is a required string, like OutputEventOperation, TargetState and Type below.
            var mode = runtimeEntityType.AddProperty(
                "Mode",
                typeof(string),
                propertyInfo: typeof(TriggerAction).GetProperty("Mode", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<Mode>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var outputEventOperation = runtimeEntityType.AddProperty(
                "OutputEventOperation",
                typeof(string),
                propertyInfo: typeof(TriggerAction).GetProperty("OutputEventOperation", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<OutputEventOperation>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var playCode = runtimeEntityType.AddProperty(
                "PlayCode",
                typeof(string),
                propertyInfo: typeof(TriggerAction).GetProperty("PlayCode", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<PlayCode>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // The sentinel is written as (byte)0 so that its type matches the byte property; a
            // plain 0 would be an int.
            var priority = runtimeEntityType.AddProperty(
                "Priority",
                typeof(byte),
                propertyInfo: typeof(TriggerAction).GetProperty("Priority", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<Priority>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: (byte)0);

            // Same mapping as AfterTouchDimmer: false is saved as given and never replaced by a
            // generated value.
            var runToCompletion = runtimeEntityType.AddProperty(
                "RunToCompletion",
                typeof(bool),
                propertyInfo: typeof(TriggerAction).GetProperty("RunToCompletion", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<RunToCompletion>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.Never,
                sentinel: false);

            // Both target references are plain nullable ints; no navigation or foreign key is
            // declared for them in this entity type, so the model adds no relationship rule for
            // these columns.
            var targetBankIndex = runtimeEntityType.AddProperty(
                "TargetBankIndex",
                typeof(int?),
                propertyInfo: typeof(TriggerAction).GetProperty("TargetBankIndex", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<TargetBankIndex>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var targetControlSurfaceId = runtimeEntityType.AddProperty(
                "TargetControlSurfaceId",
                typeof(int?),
                propertyInfo: typeof(TriggerAction).GetProperty("TargetControlSurfaceId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<TargetControlSurfaceId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var targetState = runtimeEntityType.AddProperty(
                "TargetState",
                typeof(string),
                propertyInfo: typeof(TriggerAction).GetProperty("TargetState", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<TargetState>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var type = runtimeEntityType.AddProperty(
                "Type",
                typeof(string),
                propertyInfo: typeof(TriggerAction).GetProperty("Type", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<Type>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // Volume mirrors DimmerScale: a non-nullable double whose 0.0 sentinel only matters if
            // a store default is added later.
            var volume = runtimeEntityType.AddProperty(
                "Volume",
                typeof(double),
                propertyInfo: typeof(TriggerAction).GetProperty("Volume", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(TriggerAction).GetField("<Volume>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0.0);

            // The key consists of the single property triggerActionId, matching keyCount: 1 above.
            var key = runtimeEntityType.AddKey(
                new[] { triggerActionId });
            // Adding a key alone doesn't make it primary; SetPrimaryKey is needed so that tracking
            // and updates identify rows by TriggerActionId.
            runtimeEntityType.SetPrimaryKey(key);

            // The returned type is the one CreateAnnotations expects, so CreateAnnotations can
            // only run after Create has produced it.
            return runtimeEntityType;
        }

        /// <summary>
        /// Relational annotations are kept separate from Create and applied to the entity type that
        /// Create returned.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // A null function name means the entity is not mapped to a database function.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            // A null schema places the table in the database's default schema.
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            // A null SqlQuery means rows come from the table and not from a raw SQL query.
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The table name is fixed here, so renaming the table means editing this string.
            runtimeEntityType.AddAnnotation("Relational:TableName", "TriggerAction");
            // Null view name and view schema leave the entity mapped to the table for reads as
            // well as writes.
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

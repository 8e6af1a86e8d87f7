/*
 * Builds the EF Core runtime metadata for the ContinuousAction entity as part of a compiled model,
 * so it doesn't have to be discovered by convention at startup. Create registers the entity type
 * on the given RuntimeModel, adds its seven scalar properties and makes ContinuousActionId the
 * primary key. Each property is bound both to its public CLR property and to the
 * compiler-generated auto-property backing field. CreateAnnotations takes the entity type that
 * Create returned and maps it to the ContinuousAction table.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#pragma warning disable 219, 612

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    [EntityFrameworkInternal]
    public class ContinuousActionEntityType
    {
        /// <summary>
        /// Returns the new entity type, which the caller then passes to CreateAnnotations. A null
        /// baseEntityType registers the type with no base type in an inheritance hierarchy.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // The counts describe the members added below: seven properties, one key, and no
            // foreign keys, indexes, complex properties or triggers. Adding a property or key here
            // means changing the matching count as well.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.ContinuousAction",
                typeof(ContinuousAction),
                baseEntityType,
                sharedClrType: false,
                indexerPropertyInfo: null,
                propertyBag: false,
                propertyCount: 7,
                foreignKeyCount: 0,
                unnamedIndexCount: 0,
                keyCount: 1,
                complexPropertyCount: 0,
                namedIndexCount: 0,
                triggerCount: 0);

            // The DeclaredOnly lookups find members declared on ContinuousAction itself, not
            // inherited ones. With PreferField, EF reads and writes the backing field directly
            // instead of calling the property accessors. OnAdd means the key is generated when the
            // entity is inserted, and a key still equal to the sentinel 0 counts as not yet set.
            // With Throw, changing the key after the entity has been saved raises an exception.
            var continuousActionId = runtimeEntityType.AddProperty(
                "ContinuousActionId",
                typeof(int),
                propertyInfo: typeof(ContinuousAction).GetProperty("ContinuousActionId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ContinuousAction).GetField("<ContinuousActionId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // Sentinel false is the CLR default that EF compares against to tell whether this
            // non-nullable flag has been given a value.
            var inverted = runtimeEntityType.AddProperty(
                "Inverted",
                typeof(bool),
                propertyInfo: typeof(ContinuousAction).GetProperty("Inverted", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ContinuousAction).GetField("<Inverted>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                sentinel: false);

            // Loop is a nullable int, so no sentinel is given; null is the unset state.
            var loop = runtimeEntityType.AddProperty(
                "Loop",
                typeof(int?),
                propertyInfo: typeof(ContinuousAction).GetProperty("Loop", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ContinuousAction).GetField("<Loop>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // MaxValue and MinValue are non-nullable doubles with sentinel 0.0. Nothing in this
            // metadata requires MinValue to be at most MaxValue.
            var maxValue = runtimeEntityType.AddProperty(
                "MaxValue",
                typeof(double),
                propertyInfo: typeof(ContinuousAction).GetProperty("MaxValue", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ContinuousAction).GetField("<MaxValue>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                sentinel: 0.0);

            var minValue = runtimeEntityType.AddProperty(
                "MinValue",
                typeof(double),
                propertyInfo: typeof(ContinuousAction).GetProperty("MinValue", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ContinuousAction).GetField("<MinValue>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                sentinel: 0.0);

            // Target is a required int whose sentinel is 0.
            var target = runtimeEntityType.AddProperty(
                "Target",
                typeof(int),
                propertyInfo: typeof(ContinuousAction).GetProperty("Target", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ContinuousAction).GetField("<Target>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                sentinel: 0);

            // TargetCode is a nullable string. No maximum length or other facet is set here.
            var targetCode = runtimeEntityType.AddProperty(
                "TargetCode",
                typeof(string),
                propertyInfo: typeof(ContinuousAction).GetProperty("TargetCode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ContinuousAction).GetField("<TargetCode>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // The key has one part, ContinuousActionId, and it is registered and then promoted to
            // the primary key.
            var key = runtimeEntityType.AddKey(
                new[] { continuousActionId });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        /// <summary>
        /// The null annotations record that the type has no explicit schema and is not mapped to a
        /// function, raw SQL query or view. Only the table name carries a value.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The table name is the literal "ContinuousAction", so renaming the CLR class does not
            // change the table this type is mapped to.
            runtimeEntityType.AddAnnotation("Relational:TableName", "ContinuousAction");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

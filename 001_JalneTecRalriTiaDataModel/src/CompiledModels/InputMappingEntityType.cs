/*
 * Builds the compiled Entity Framework Core metadata for the InputMapping entity. Create registers
 * the CLR type on a RuntimeModel and adds eight scalar properties, each bound to its
 * auto-property's compiler-generated backing field with field access preferred. It then makes
 * InputMappingId the single primary key. CreateAnnotations takes the RuntimeEntityType that Create
 * returns and attaches relational annotations that map it to the InputMapping table, so Create
 * must run first.
 */
using System;
using System.Numerics;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.ChangeTracking.Internal;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.Json;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#pragma warning disable 219, 612, 618
#nullable disable

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    [EntityFrameworkInternal]
    public class InputMappingEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // sharedClrType false ties the InputMapping CLR type to this one entity type. The
            // property and key counts given here match the eight AddProperty calls and the one
            // AddKey call below.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.InputMapping",
                typeof(InputMapping),
                baseEntityType,
                sharedClrType: false,
                propertyCount: 8,
                keyCount: 1);

            // The key is generated on add, so a value equal to the sentinel 0 counts as unset and
            // the database supplies the id on insert. For example, a new InputMapping whose id is
            // still 0 gets its id from the store. Because afterSaveBehavior is Throw, changing the
            // id of an entity that has already been saved raises an exception.
            var inputMappingId = runtimeEntityType.AddProperty(
                "InputMappingId",
                typeof(int),
                propertyInfo: typeof(InputMapping).GetProperty("InputMappingId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputMapping).GetField("<InputMappingId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: false,
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.OnAdd,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // The sentinel equals default(DateTimeOffset): year 1 with a zero offset. No value
            // generation is configured, so this value is simply treated as unset.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(InputMapping).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputMapping).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0, 0, 0, 0, 0)));

            // Nullable, so null is a valid stored value and no sentinel is needed.
            var deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(InputMapping).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputMapping).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                propertyAccessMode: PropertyAccessMode.PreferField);

            // The sentinel false is the CLR default for bool.
            var enabled = runtimeEntityType.AddProperty(
                "Enabled",
                typeof(bool),
                propertyInfo: typeof(InputMapping).GetProperty("Enabled", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputMapping).GetField("<Enabled>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: false);

            // The string column accepts null.
            var portType = runtimeEntityType.AddProperty(
                "PortType",
                typeof(string),
                propertyInfo: typeof(InputMapping).GetProperty("PortType", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputMapping).GetField("<PortType>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true,
                propertyAccessMode: PropertyAccessMode.PreferField);

            // Like the next two properties, this is a non-nullable int whose CLR default 0 serves
            // as the sentinel.
            var startCosmosId = runtimeEntityType.AddProperty(
                "StartCosmosId",
                typeof(int),
                propertyInfo: typeof(InputMapping).GetProperty("StartCosmosId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputMapping).GetField("<StartCosmosId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0);

            // The sentinel is 0, with no value generation configured.
            var startUniverseId = runtimeEntityType.AddProperty(
                "StartUniverseId",
                typeof(int),
                propertyInfo: typeof(InputMapping).GetProperty("StartUniverseId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputMapping).GetField("<StartUniverseId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0);

            // Again the sentinel is 0, with no value generation configured.
            var universeCount = runtimeEntityType.AddProperty(
                "UniverseCount",
                typeof(int),
                propertyInfo: typeof(InputMapping).GetProperty("UniverseCount", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(InputMapping).GetField("<UniverseCount>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0);

            // The key consists of InputMappingId alone.
            var key = runtimeEntityType.AddKey(
                new[] { inputMappingId });
            // AddKey only registers the key. This call promotes it to the primary key.
            runtimeEntityType.SetPrimaryKey(key);

            // The caller passes this instance to CreateAnnotations.
            return runtimeEntityType;
        }

        /// <summary>
        /// Each annotation is written directly onto the runtime entity type.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // A null value records that no table-valued function mapping applies.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            // With a null schema, the table resolves in the database's default schema.
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            // No raw SQL query mapping applies.
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The entity maps to the InputMapping table, whose name matches the CLR type name.
            runtimeEntityType.AddAnnotation("Relational:TableName", "InputMapping");
            // No view mapping applies.
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            // Since there is no view, no view schema is needed either.
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

#pragma warning disable 219, 612
using JalneTec.RalriTia.DataModel;
using System;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Conventions.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore.Storage.Json;

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    /// <summary>
    /// Marks the type as Entity Framework internal API, which the framework may change between
    /// releases without keeping compatibility.
    /// </summary>
    [EntityFrameworkInternal]
    public class OutputEntityType
    {
        /// <summary>
        /// Returns the new entity type so the caller can pass it to CreateAnnotations;
        /// baseEntityType stays null unless Output sits in an inheritance hierarchy.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType? baseEntityType = null)
        {
            // propertyCount 25 and keyCount 1 match the 25 AddProperty calls and the single AddKey
            // call below, so both numbers must be kept in step when properties or keys change.
            // Output is a plain CLR type with no shared type, indexer, property bag or
            // discriminator.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.Output",
                typeof(Output),
                baseEntityType,
                sharedClrType: false,
                indexerPropertyInfo: null,
                propertyBag: false,
                discriminatorProperty: null,
                discriminatorValue: null,
                propertyCount: 25,
                keyCount: 1);

            // OutputId is generated by the store on insert, and sentinel 0 marks it as not yet
            // set: an Output created with OutputId 0 lets the database assign the key, while a
            // nonzero value is sent as given. PropertySaveBehavior.Throw makes any change to the
            // key after saving raise an error. PreferField makes the framework read and write the
            // backing field directly, bypassing the property accessors. The null-forgiving lookups
            // return null if the member is renamed or inherited, because DeclaredOnly limits them
            // to members declared on Output itself.
            var outputId = runtimeEntityType.AddProperty(
                "OutputId",
                typeof(int),
                typeof(Output).GetProperty("OutputId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<OutputId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);
            
            // An int with no nullable argument maps to a required column. Its sentinel 0 equals
            // the CLR default, so an unset value and an explicit 0 look the same to the framework.
            var channelOffset = runtimeEntityType.AddProperty(
                "ChannelOffset",
                typeof(int),
                typeof(Output).GetProperty("ChannelOffset", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<ChannelOffset>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                sentinel: 0);

            // Code is a string without nullable: true, so its column is required and saving an
            // Output whose Code is null fails.
            var code = runtimeEntityType.AddProperty(
                "Code",
                typeof(string),
                typeof(Output).GetProperty("Code", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<Code>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never);
            
            // The sentinel is default(DateTimeOffset), year 1 with a zero offset, which is the
            // value of Created on a new Output until it is assigned. The framework never fills it
            // in because ValueGenerated is Never.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                typeof(Output).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0L)));

            // Deleted is nullable and has no sentinel, so null is the default state and a row
            // counts as deleted only when a timestamp is stored.
            var deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                typeof(Output).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never);

            // Destination, DestinationAddress and DeviceId are optional strings, so a null value
            // is stored as a database null.
            var destination = runtimeEntityType.AddProperty(
                "Destination",
                typeof(string),
                typeof(Output).GetProperty("Destination", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<Destination>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never);

            var destinationAddress = runtimeEntityType.AddProperty(
                "DestinationAddress",
                typeof(string),
                typeof(Output).GetProperty("DestinationAddress", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<DestinationAddress>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never);

            var deviceId = runtimeEntityType.AddProperty(
                "DeviceId",
                typeof(string),
                typeof(Output).GetProperty("DeviceId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<DeviceId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never);

            // Enabled's sentinel false is the bool default, so a new Output starts out disabled
            // unless the caller sets it.
            var enabled = runtimeEntityType.AddProperty(
                "Enabled",
                typeof(bool),
                typeof(Output).GetProperty("Enabled", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<Enabled>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                sentinel: false);

            // Name, like Code, is a required string column.
            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                typeof(Output).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never);

            // Options is an optional string column. The framework stores it as one text value and
            // does not interpret its contents.
            var options = runtimeEntityType.AddProperty(
                "Options",
                typeof(string),
                typeof(Output).GetProperty("Options", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<Options>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never);

            // OutputProtocol and OutputType are optional strings, unlike the numeric
            // ProtocolVersion below, which is required.
            var outputProtocol = runtimeEntityType.AddProperty(
                "OutputProtocol",
                typeof(string),
                typeof(Output).GetProperty("OutputProtocol", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<OutputProtocol>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never);

            var outputType = runtimeEntityType.AddProperty(
                "OutputType",
                typeof(string),
                typeof(Output).GetProperty("OutputType", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<OutputType>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never);

            // PortId is an optional string, separate from the required int SubPort registered
            // further down.
            var portId = runtimeEntityType.AddProperty(
                "PortId",
                typeof(string),
                typeof(Output).GetProperty("PortId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<PortId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never);

            // ProtocolVersion is a required int with sentinel 0, the same pattern as
            // ChannelOffset.
            var protocolVersion = runtimeEntityType.AddProperty(
                "ProtocolVersion",
                typeof(int),
                typeof(Output).GetProperty("ProtocolVersion", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<ProtocolVersion>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                sentinel: 0);

            // The sentinel is cast to byte so that its type matches the property's CLR type. An
            // uncast 0 would be an int, which does not match the byte property.
            var sendPriority = runtimeEntityType.AddProperty(
                "SendPriority",
                typeof(byte),
                typeof(Output).GetProperty("SendPriority", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<SendPriority>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                sentinel: (byte)0);

            // SendSync follows the same required-bool pattern as Enabled, with false as its
            // sentinel.
            var sendSync = runtimeEntityType.AddProperty(
                "SendSync",
                typeof(bool),
                typeof(Output).GetProperty("SendSync", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<SendSync>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                sentinel: false);

            // SourceCreatedUtc is a nullable DateTimeOffset, so unlike Created it may be left
            // empty.
            var sourceCreatedUtc = runtimeEntityType.AddProperty(
                "SourceCreatedUtc",
                typeof(DateTimeOffset?),
                typeof(Output).GetProperty("SourceCreatedUtc", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<SourceCreatedUtc>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never);

            // SourceDeviceKey and SourceSelector are optional strings.
            var sourceDeviceKey = runtimeEntityType.AddProperty(
                "SourceDeviceKey",
                typeof(string),
                typeof(Output).GetProperty("SourceDeviceKey", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<SourceDeviceKey>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never);

            var sourceSelector = runtimeEntityType.AddProperty(
                "SourceSelector",
                typeof(string),
                typeof(Output).GetProperty("SourceSelector", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<SourceSelector>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never);

            // StartCosmosId is an int? with no sentinel, so null is its only unset state, and the
            // column allows nulls.
            var startCosmosId = runtimeEntityType.AddProperty(
                "StartCosmosId",
                typeof(int?),
                typeof(Output).GetProperty("StartCosmosId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<StartCosmosId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never);

            // StartUniverseId uses a ushort sentinel cast for the same type-matching reason as
            // SendPriority. The ushort type limits the column's values to 0 through 65535.
            var startUniverseId = runtimeEntityType.AddProperty(
                "StartUniverseId",
                typeof(ushort),
                typeof(Output).GetProperty("StartUniverseId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<StartUniverseId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                sentinel: (ushort)0);

            // SubPort and UniverseCount are required ints with sentinel 0.
            var subPort = runtimeEntityType.AddProperty(
                "SubPort",
                typeof(int),
                typeof(Output).GetProperty("SubPort", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<SubPort>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                sentinel: 0);

            var universeCount = runtimeEntityType.AddProperty(
                "UniverseCount",
                typeof(int),
                typeof(Output).GetProperty("UniverseCount", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<UniverseCount>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.Never,
                sentinel: 0);

            // ZoneId is an optional int? with no relationship declared in this type, so the
            // framework treats it as a plain scalar and not as a foreign key.
            var zoneId = runtimeEntityType.AddProperty(
                "ZoneId",
                typeof(int?),
                typeof(Output).GetProperty("ZoneId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                typeof(Output).GetField("<ZoneId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)!,
                PropertyAccessMode.PreferField,
                nullable: true,
                valueGenerated: ValueGenerated.Never);

            // The key has a single member, outputId, the local kept from the first AddProperty
            // call, which makes OutputId the whole primary key.
            var key = runtimeEntityType.AddKey(
                new[] { outputId });
            // Registering the key alone is not enough; SetPrimaryKey designates it as the entity's
            // identity for tracking and updates.
            runtimeEntityType.SetPrimaryKey(key);
            return runtimeEntityType;
        }

        /// <summary>
        /// Adds the relational mapping annotations and expects the entity type returned by Create.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // A null FunctionName, SqlQuery, ViewName and ViewSchema leave the entity mapped to a
            // table only, with no function, raw SQL or view source.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            // A null Schema lets the database provider use its default schema for the table.
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The table is named "Output", the same as the class, so renaming the class does not
            // rename the table unless this value also changes.
            runtimeEntityType.AddAnnotation("Relational:TableName", "Output");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

/*
 * Builds the Entity Framework Core runtime metadata for the ControlSurface entity, so the model
 * can be loaded without running model-building conventions at startup. Create registers the entity
 * with its 29 scalar properties, its primary key on ControlSurfaceId, and an index on OscClientId,
 * then returns the entity type. CreateForeignKey1 links that entity to an OscClient entity through
 * OscClientId and adds the OscClient navigation. It looks both properties up by name, so both
 * entity types must already hold them when it runs. CreateAnnotations maps the entity to the
 * ControlSurface table. All three act on the same RuntimeEntityType object that Create returns.
 */
namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    using System;
    using System.Reflection;
    using JalneTec.RalriTia.DataModel;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Metadata;
    using Microsoft.EntityFrameworkCore.Metadata.Internal;

    /// <summary>
    /// The attribute marks this type as Entity Framework internal API, so referencing it from
    /// application code draws an analyzer warning. The class keeps no state; each method mutates
    /// the runtime entity or model that is passed in.
    /// </summary>
    [EntityFrameworkInternal]
    public class ControlSurfaceEntityType
    {
        /// <summary>
        /// Adds the entity to the given model and defines every mapped property in turn. With no
        /// baseEntityType the entity is a root type. Each property is bound by reflection to both
        /// its public property and its auto-property backing field. That lets EF Core read and
        /// write values without going through the setters. DeclaredOnly limits the lookup to
        /// members declared on ControlSurface itself, so a member that is only inherited would
        /// resolve to null.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // These counts pre-size the entity's internal metadata collections. The propertyCount
            // of 29 matches the AddProperty calls below, and one unnamed index and one key are
            // added at the end of Create.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.ControlSurface",
                typeof(ControlSurface),
                baseEntityType,
                propertyCount: 29,
                navigationCount: 4,
                foreignKeyCount: 1,
                unnamedIndexCount: 1,
                keyCount: 1);

            // This is the identity key. OnAdd means the database supplies the value when a row is
            // inserted. With a sentinel of 0, an entity whose ControlSurfaceId is still 0 is
            // treated as new and gets a generated id. Throw means changing the key after the
            // entity has been saved raises an exception instead of issuing an update.
            var controlSurfaceId = runtimeEntityType.AddProperty(
                "ControlSurfaceId",
                typeof(int),
                propertyInfo: typeof(ControlSurface).GetProperty("ControlSurfaceId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<ControlSurfaceId>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // The sentinel is default(DateTimeOffset), which is year 1, midnight, zero offset. An
            // entity whose Created still holds that value counts as unset for value-generation
            // purposes.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(ControlSurface).GetProperty("Created", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<Created>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0L)));

            // Being int? with nullable: true, this column may be null. A null value here means no
            // creating user is recorded.
            var createdUserId = runtimeEntityType.AddProperty(
                "CreatedUserId",
                typeof(int?),
                propertyInfo: typeof(ControlSurface).GetProperty("CreatedUserId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<CreatedUserId>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Nullable, so an active row leaves this null and only a set value carries a
            // timestamp.
            var deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(ControlSurface).GetProperty("Deleted", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<Deleted>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // No nullable flag is passed for this string, so the column is required and a null
            // value fails on save. The same holds for LedProtocol, Name, NetworkMidi2Mode,
            // RtpMidiMode, Transport and Type.
            var deviceModel = runtimeEntityType.AddProperty(
                "DeviceModel",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("DeviceModel", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<DeviceModel>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // A sentinel of false means false is the value EF Core treats as not explicitly set
            // for this bool.
            var enabled = runtimeEntityType.AddProperty(
                "Enabled",
                typeof(bool),
                propertyInfo: typeof(ControlSurface).GetProperty("Enabled", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<Enabled>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);

            var lastModified = runtimeEntityType.AddProperty(
                "LastModified",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(ControlSurface).GetProperty("LastModified", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<LastModified>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var ledProtocol = runtimeEntityType.AddProperty(
                "LedProtocol",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("LedProtocol", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<LedProtocol>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // Optional string. Like the other nullable: true strings below, it maps to a column
            // that may hold null.
            var midiPortId = runtimeEntityType.AddProperty(
                "MidiPortId",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("MidiPortId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<MidiPortId>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var midiPortName = runtimeEntityType.AddProperty(
                "MidiPortName",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("MidiPortName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<MidiPortName>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var modelProperty = runtimeEntityType.AddProperty(
                "Model",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("Model", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<Model>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Required string column, with no nullable flag.
            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("Name", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<Name>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var networkAddress = runtimeEntityType.AddProperty(
                "NetworkAddress",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("NetworkAddress", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<NetworkAddress>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Required, unlike the other NetworkMidi2 fields beside it, which are all nullable.
            var networkMidi2Mode = runtimeEntityType.AddProperty(
                "NetworkMidi2Mode",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("NetworkMidi2Mode", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<NetworkMidi2Mode>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // Nullable int. A port is only stored when one is set, so null means none is
            // configured.
            var networkMidi2Port = runtimeEntityType.AddProperty(
                "NetworkMidi2Port",
                typeof(int?),
                propertyInfo: typeof(ControlSurface).GetProperty("NetworkMidi2Port", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<NetworkMidi2Port>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var networkMidi2RemoteHost = runtimeEntityType.AddProperty(
                "NetworkMidi2RemoteHost",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("NetworkMidi2RemoteHost", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<NetworkMidi2RemoteHost>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var networkMidi2RemotePort = runtimeEntityType.AddProperty(
                "NetworkMidi2RemotePort",
                typeof(int?),
                propertyInfo: typeof(ControlSurface).GetProperty("NetworkMidi2RemotePort", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<NetworkMidi2RemotePort>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var networkMidi2SessionName = runtimeEntityType.AddProperty(
                "NetworkMidi2SessionName",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("NetworkMidi2SessionName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<NetworkMidi2SessionName>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var networkPort = runtimeEntityType.AddProperty(
                "NetworkPort",
                typeof(int?),
                propertyInfo: typeof(ControlSurface).GetProperty("NetworkPort", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<NetworkPort>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // This nullable int is the foreign-key column that CreateForeignKey1 uses. It must
            // stay nullable for the SetNull delete behavior to clear it.
            var oscClientId = runtimeEntityType.AddProperty(
                "OscClientId",
                typeof(int?),
                propertyInfo: typeof(ControlSurface).GetProperty("OscClientId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<OscClientId>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Required, unlike the nullable RtpMidi port, host and session fields that follow.
            var rtpMidiMode = runtimeEntityType.AddProperty(
                "RtpMidiMode",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("RtpMidiMode", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<RtpMidiMode>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var rtpMidiPort = runtimeEntityType.AddProperty(
                "RtpMidiPort",
                typeof(int?),
                propertyInfo: typeof(ControlSurface).GetProperty("RtpMidiPort", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<RtpMidiPort>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var rtpMidiRemoteHost = runtimeEntityType.AddProperty(
                "RtpMidiRemoteHost",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("RtpMidiRemoteHost", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<RtpMidiRemoteHost>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var rtpMidiRemotePort = runtimeEntityType.AddProperty(
                "RtpMidiRemotePort",
                typeof(int?),
                propertyInfo: typeof(ControlSurface).GetProperty("RtpMidiRemotePort", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<RtpMidiRemotePort>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var rtpMidiSessionName = runtimeEntityType.AddProperty(
                "RtpMidiSessionName",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("RtpMidiSessionName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<RtpMidiSessionName>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var serialNumber = runtimeEntityType.AddProperty(
                "SerialNumber",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("SerialNumber", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<SerialNumber>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Settings is kept as a single nullable string column. Any structure inside it is not
            // described by this model.
            var settings = runtimeEntityType.AddProperty(
                "Settings",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("Settings", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<Settings>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var transport = runtimeEntityType.AddProperty(
                "Transport",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("Transport", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<Transport>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var type = runtimeEntityType.AddProperty(
                "Type",
                typeof(string),
                propertyInfo: typeof(ControlSurface).GetProperty("Type", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<Type>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The primary key consists of ControlSurfaceId alone.
            var key = runtimeEntityType.AddKey(
                new[] { controlSurfaceId });
            // Adding the key does not by itself make it primary. This call marks it as the
            // entity's primary key, which the identity and change tracking rely on.
            runtimeEntityType.SetPrimaryKey(key);

            // This is the one unnamed index counted above, on the foreign-key column. It lets
            // lookups of control surfaces by OscClient avoid scanning the table.
            var index = runtimeEntityType.AddIndex(
                new[] { oscClientId });

            // Foreign keys and annotations are not set yet at this point. The caller finishes the
            // entity through CreateForeignKey1 and CreateAnnotations.
            return runtimeEntityType;
        }

        /// <summary>
        /// Wires the dependent side, ControlSurface.OscClientId, to the principal key on
        /// OscClient.OscClientId, then exposes it through the OscClient navigation. The
        /// null-forgiving operators assume both FindProperty calls and the FindKey call succeed, so
        /// Create and the principal's setup must already have added those members.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // SetNull means that deleting an OscClient sets OscClientId to null on its control
            // surfaces instead of deleting them. unique: false lets many control surfaces point at
            // one OscClient; for example, three surfaces may all carry OscClientId 5.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("OscClientId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("OscClientId")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.SetNull,
                unique: false);

            // onDependent: true places the navigation on ControlSurface, the side holding the
            // foreign key. It is bound to the OscClient property and its backing field, the same
            // way as the scalar properties.
            declaringEntityType.AddNavigation("OscClient",
                runtimeForeignKey,
                onDependent: true,
                typeof(OscClient),
                propertyInfo: typeof(ControlSurface).GetProperty("OscClient", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<OscClient>k__BackingField", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The foreign key is returned so the caller can attach it to the model or refer to it
            // elsewhere.
            return runtimeForeignKey;
        }

        /// <summary>
        /// Sets the relational mapping metadata. Each null value means that kind of mapping is not
        /// used for this entity.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // Null function, SQL query, view and view schema annotations mean the entity maps only
            // to a table, not to a function, raw query or view.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            // A null schema leaves the table in the database's default schema.
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The table name is ControlSurface, the same as the entity's class name.
            runtimeEntityType.AddAnnotation("Relational:TableName", "ControlSurface");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

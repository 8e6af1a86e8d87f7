/*
 * Describes the MidiBinding entity to the runtime model. It has four properties, each read and
 * written through its auto-property backing field, and an int primary key whose value is generated
 * when a row is added. MainDbContextModel calls Create in its first pass and CreateAnnotations in
 * its last. The type appears in the foreign-key pass only as the second argument to a
 * ControlSurfaceAssignment link.
 */
#pragma warning disable 219, 612, 618
#nullable disable

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    using System.Reflection;
    using JalneTec.RalriTia.DataModel;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata;
    using Microsoft.EntityFrameworkCore.ChangeTracking;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Storage;

    [EntityFrameworkInternal]
    public class MidiBindingEntityType
    {
        /// <summary>
        /// propertyCount: 4 and keyCount: 1 match the four AddProperty calls and the single AddKey
        /// call below. The caller shown passes no base type, so baseEntityType stays null.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.MidiBinding",
                typeof(MidiBinding),
                baseEntityType,
                propertyCount: 4,
                keyCount: 1);

            // A key value equal to the sentinel 0 counts as unset, so a new entity with
            // MidiBindingId 0 gets a generated value on insert. Changing the key after it has been
            // saved throws.
            var midiBindingId = runtimeEntityType.AddProperty(
                "MidiBindingId",
                typeof(int),
                propertyInfo: typeof(MidiBinding).GetProperty("MidiBindingId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MidiBinding).GetField("<MidiBindingId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);
            // PreferField makes EF Core use the compiler-named backing field rather than the
            // property accessors. With the sentinel (byte)0, a channel of 0 is indistinguishable
            // from an unset value.
            var channel = runtimeEntityType.AddProperty(
                "Channel",
                typeof(byte),
                propertyInfo: typeof(MidiBinding).GetProperty("Channel", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MidiBinding).GetField("<Channel>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: (byte)0);
            // The only reference-typed property; its sentinel is null instead of 0.
            var messageType = runtimeEntityType.AddProperty(
                "MessageType",
                typeof(string),
                propertyInfo: typeof(MidiBinding).GetProperty("MessageType", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MidiBinding).GetField("<MessageType>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: null);
            var number = runtimeEntityType.AddProperty(
                "Number",
                typeof(byte),
                propertyInfo: typeof(MidiBinding).GetProperty("Number", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(MidiBinding).GetField("<Number>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: (byte)0);
            // The primary key consists of the generated MidiBindingId alone.
            var key = runtimeEntityType.AddKey(
                new[] { midiBindingId });
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // Only the table name gets a value; the function, schema, SQL query and view
            // annotations are stored as null.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Maps the entity to the table named "MidiBinding".
            runtimeEntityType.AddAnnotation("Relational:TableName", "MidiBinding");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

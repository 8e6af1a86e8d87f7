/*
 * Builds the EF Core runtime metadata for the ScheduleSnooze entity. Create registers the CLR type
 * on a RuntimeModel with three properties and a primary key. CreateAnnotations then maps that
 * entity type to the ScheduleSnooze table and leaves the schema, view, function and SQL query
 * unset. CreateAnnotations takes an entity type that Create has already built, so Create runs
 * first. Each property is read and written through its auto-property backing field, which is found
 * by reflection.
 */
using System;
using System.Reflection;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618
#nullable disable

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    [EntityFrameworkInternal]
    public partial class ScheduleSnoozeEntityType
    {
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // propertyCount 3 and keyCount 1 equal the AddProperty and AddKey calls below, so they
            // are kept in step when members are added or removed.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.ScheduleSnooze",
                typeof(ScheduleSnooze),
                baseEntityType,
                propertyCount: 3,
                keyCount: 1);

            // The store generates the key on insert. A value equal to the sentinel 0 marks the
            // entity as not yet keyed, and changing the key after it has been saved throws.
            var scheduleSnoozeId = runtimeEntityType.AddProperty(
                "ScheduleSnoozeId",
                typeof(int),
                propertyInfo: typeof(ScheduleSnooze).GetProperty("ScheduleSnoozeId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ScheduleSnooze).GetField("<ScheduleSnoozeId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // The sentinel is default(DateTimeOffset): year 1, midnight, zero offset.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(ScheduleSnooze).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ScheduleSnooze).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0, 0, 0, 0, 0)));

            // Until is a DateTime with no offset, unlike Created, and its sentinel is
            // default(DateTime).
            var until = runtimeEntityType.AddProperty(
                "Until",
                typeof(DateTime),
                propertyInfo: typeof(ScheduleSnooze).GetProperty("Until", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ScheduleSnooze).GetField("<Until>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            var key = runtimeEntityType.AddKey(
                new[] { scheduleSnoozeId });
            // The key has to exist before it can be made primary, so AddKey runs first.
            runtimeEntityType.SetPrimaryKey(key);

            return runtimeEntityType;
        }

        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "ScheduleSnooze");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);

            // Customize is a partial hook, and if no other part of this class implements it the
            // call does nothing.
            Customize(runtimeEntityType);
        }

        static partial void Customize(RuntimeEntityType runtimeEntityType);
    }
}

/*
 * Declares the EF Core runtime metadata for the Schedule entity and its one-to-one link to
 * TriggerAction. Create registers the type with its 20 scalar properties, a store-generated
 * ScheduleId primary key and a unique index on TriggerActionId. CreateForeignKey1 then turns
 * TriggerActionId into a cascading, unique foreign key and adds the TriggerAction navigation. It
 * needs both entity types already built, with the principal keyed on its own TriggerActionId
 * property. CreateAnnotations maps the type to the Schedule table and finally calls the optional
 * Customize hook.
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
    public partial class ScheduleEntityType
    {
        /// <summary>
        /// Returns the registered type without its foreign key, navigation or table mapping.
        /// CreateForeignKey1 and CreateAnnotations add those on the same instance. baseEntityType
        /// stays null unless Schedule derives from another mapped type.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // The counts reserve 20 properties, one key and one unnamed index, all added in this
            // method. They also reserve one navigation and one foreign key, which only
            // CreateForeignKey1 adds.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.Schedule",
                typeof(Schedule),
                baseEntityType,
                propertyCount: 20,
                navigationCount: 1,
                foreignKeyCount: 1,
                unnamedIndexCount: 1,
                keyCount: 1);

            // This is a generated key like PresetId. A ScheduleId of 0 marks a new Schedule whose
            // key the database will assign, and changing it after save throws.
            var scheduleId = runtimeEntityType.AddProperty(
                "ScheduleId",
                typeof(int),
                propertyInfo: typeof(Schedule).GetProperty("ScheduleId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<ScheduleId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // Code and Name are strings registered without nullable: true, so their columns are
            // non-nullable and a null value is rejected on save.
            var code = runtimeEntityType.AddProperty(
                "Code",
                typeof(string),
                propertyInfo: typeof(Schedule).GetProperty("Code", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<Code>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The sentinel equals default(DateTimeOffset). Created has no value generation, so an
            // unset Created is stored as 0001-01-01 at offset zero.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(Schedule).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0, 0, 0, 0, 0)));

            // This nullable int has no foreign key declared on it here, so it is stored as a plain
            // value.
            var createdUserId = runtimeEntityType.AddProperty(
                "CreatedUserId",
                typeof(int?),
                propertyInfo: typeof(Schedule).GetProperty("CreatedUserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<CreatedUserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Days is an optional string. This type puts no constraint on its contents.
            var days = runtimeEntityType.AddProperty(
                "Days",
                typeof(string),
                propertyInfo: typeof(Schedule).GetProperty("Days", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<Days>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(Schedule).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Enabled is a required bool column with no default, so false is stored as false.
            var enabled = runtimeEntityType.AddProperty(
                "Enabled",
                typeof(bool),
                propertyInfo: typeof(Schedule).GetProperty("Enabled", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<Enabled>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);

            // EndDate and EndTime are nullable and so optional. StartDate and StartTime below are
            // required.
            var endDate = runtimeEntityType.AddProperty(
                "EndDate",
                typeof(DateOnly?),
                propertyInfo: typeof(Schedule).GetProperty("EndDate", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<EndDate>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var endTime = runtimeEntityType.AddProperty(
                "EndTime",
                typeof(TimeSpan?),
                propertyInfo: typeof(Schedule).GetProperty("EndTime", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<EndTime>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // EndTimeMode and StartTimeMode are required strings even though EndDate and EndTime
            // may be null. A Schedule with no end date therefore still needs a non-null
            // EndTimeMode to be saved.
            var endTimeMode = runtimeEntityType.AddProperty(
                "EndTimeMode",
                typeof(string),
                propertyInfo: typeof(Schedule).GetProperty("EndTimeMode", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<EndTimeMode>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // EndTimeOffsetMinutes and StartTimeOffsetMinutes are required ints. Neither has a
            // default value or generation, so their sentinel 0 only mirrors the int default.
            var endTimeOffsetMinutes = runtimeEntityType.AddProperty(
                "EndTimeOffsetMinutes",
                typeof(int),
                propertyInfo: typeof(Schedule).GetProperty("EndTimeOffsetMinutes", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<EndTimeOffsetMinutes>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0);

            // ExternalId is an optional string with no index declared in this type, so two
            // schedules may share a value.
            var externalId = runtimeEntityType.AddProperty(
                "ExternalId",
                typeof(string),
                propertyInfo: typeof(Schedule).GetProperty("ExternalId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<ExternalId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // Favorite is a required bool with sentinel false and no database default.
            var favorite = runtimeEntityType.AddProperty(
                "Favorite",
                typeof(bool),
                propertyInfo: typeof(Schedule).GetProperty("Favorite", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<Favorite>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);

            // LastModified and Deleted are optional timestamps that EF never sets by itself here.
            var lastModified = runtimeEntityType.AddProperty(
                "LastModified",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(Schedule).GetProperty("LastModified", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<LastModified>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(Schedule).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The sentinel new DateOnly(1, 1, 1) equals default(DateOnly). A Schedule built
            // without a StartDate is therefore saved with 0001-01-01 rather than rejected.
            var startDate = runtimeEntityType.AddProperty(
                "StartDate",
                typeof(DateOnly),
                propertyInfo: typeof(Schedule).GetProperty("StartDate", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<StartDate>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: new DateOnly(1, 1, 1));

            // The sentinel of zero equals default(TimeSpan), so an unset StartTime is saved as
            // 00:00:00.
            var startTime = runtimeEntityType.AddProperty(
                "StartTime",
                typeof(TimeSpan),
                propertyInfo: typeof(Schedule).GetProperty("StartTime", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<StartTime>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: new TimeSpan(0, 0, 0, 0, 0));

            var startTimeMode = runtimeEntityType.AddProperty(
                "StartTimeMode",
                typeof(string),
                propertyInfo: typeof(Schedule).GetProperty("StartTimeMode", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<StartTimeMode>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            var startTimeOffsetMinutes = runtimeEntityType.AddProperty(
                "StartTimeOffsetMinutes",
                typeof(int),
                propertyInfo: typeof(Schedule).GetProperty("StartTimeOffsetMinutes", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<StartTimeOffsetMinutes>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0);

            // This is the nullable column behind the TriggerAction link. After Create alone it is
            // still a plain property, because the relationship is attached only in
            // CreateForeignKey1.
            var triggerActionId = runtimeEntityType.AddProperty(
                "TriggerActionId",
                typeof(int?),
                propertyInfo: typeof(Schedule).GetProperty("TriggerActionId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<TriggerActionId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);

            // ScheduleId alone forms the primary key, and SetPrimaryKey promotes it to primary.
            var key = runtimeEntityType.AddKey(
                new[] { scheduleId });
            runtimeEntityType.SetPrimaryKey(key);

            // The index on TriggerActionId is unique, matching the unique foreign key. Once one
            // Schedule holds TriggerActionId 7, the database rejects saving a second Schedule with
            // 7.
            var index = runtimeEntityType.AddIndex(
                new[] { triggerActionId },
                unique: true);

            // The type is returned before any relationship exists. Calling CreateForeignKey1
            // before the principal type is built leaves it no TriggerActionId key to find.
            return runtimeEntityType;
        }

        /// <summary>
        /// Links Schedule, the dependent declaringEntityType, to the principal entity type and
        /// returns the new foreign key. The principal must already hold a property named
        /// TriggerActionId and a key on it, so this runs after both types' Create.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // This points Schedule.TriggerActionId at the principal key. unique: true makes the
            // link one-to-one, and DeleteBehavior.Cascade makes deleting a TriggerAction also
            // delete the Schedule that references it. TriggerActionId is nullable, so a Schedule
            // may also have no TriggerAction.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("TriggerActionId") },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("TriggerActionId") }),
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                unique: true);

            // Adds the Schedule.TriggerAction reference navigation on the dependent side, bound to
            // its property and backing field. No inverse navigation on the principal is added
            // here.
            var triggerAction = declaringEntityType.AddNavigation("TriggerAction",
                runtimeForeignKey,
                onDependent: true,
                typeof(TriggerAction),
                propertyInfo: typeof(Schedule).GetProperty("TriggerAction", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Schedule).GetField("<TriggerAction>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        /// <summary>
        /// Maps Schedule to the Schedule table with a null schema and no view, function or SQL
        /// query. Call it after Create on the same instance.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "Schedule");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);

            // Runs after the annotations, so a Customize implementation sees, and can override,
            // them. Without one, the call has no effect.
            Customize(runtimeEntityType);
        }

        /// <summary>
        /// This partial hook has no body here. It returns void and has no access modifier, so
        /// leaving it unimplemented is allowed.
        /// </summary>
        static partial void Customize(RuntimeEntityType runtimeEntityType);
    }
}

/*
 * Builds Entity Framework Core runtime metadata for the Timeline class as a prebuilt model. Create
 * registers the entity type on a RuntimeModel, adds its 25 scalar properties, each bound to a
 * public property and its backing field, and makes TimelineId the primary key. It returns the
 * entity type, which CreateAnnotations then maps to the Timeline table. The two methods share no
 * state beyond that returned object. Several timecode columns carry store defaults, and whether EF
 * leaves them out of an insert depends on each property's value-generation flag and sentinel.
 */
namespace JalneTec.RalriTia.DataModel.CompiledModels;
using System;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.ChangeTracking.Internal;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using JalneTec.RalriTia.DataModel;

/// <summary>
/// Holds only static methods, so it is never instantiated. The attribute marks it as Entity
/// Framework internal surface rather than an application API.
/// </summary>
[EntityFrameworkInternal]
public class TimelineEntityType
{
    /// <summary>
    /// Must run before CreateAnnotations, which needs the entity type returned here. baseEntityType
    /// is null by default, so Timeline is registered as a root type unless a caller passes a base.
    /// </summary>
    public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType? baseEntityType = null)
    {
        // The counts size the entity type's collections ahead of time. The 25 properties and the 1
        // key match the AddProperty and AddKey calls below.
        var runtimeEntityType = model.AddEntityType(
            "JalneTec.RalriTia.DataModel.Timeline",
            typeof(Timeline),
            baseEntityType,
            propertyCount: 25,
            navigationCount: 2,
            keyCount: 1);

        // The returned property is kept so the key can be built from it. OnAdd with sentinel 0
        // means a new Timeline whose TimelineId is still 0 is inserted without that column, and
        // the store's generated id is read back. Throw makes saving fail if the id is changed
        // after it has been stored.
        var timelineId = runtimeEntityType.AddProperty(
            "TimelineId",
            typeof(int),
            propertyInfo: typeof(Timeline).GetProperty("TimelineId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<TimelineId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            valueGenerated: ValueGenerated.OnAdd,
            afterSaveBehavior: PropertySaveBehavior.Throw,
            sentinel: 0);

        // Not marked nullable, so Code is a required column. Name below follows the same rule.
        runtimeEntityType.AddProperty(
            "Code",
            typeof(string),
            propertyInfo: typeof(Timeline).GetProperty("Code", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<Code>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

        // The sentinel is default(DateTimeOffset): year 1, midnight, zero offset, which is the
        // value of an unset Created.
        runtimeEntityType.AddProperty(
            "Created",
            typeof(DateTimeOffset),
            propertyInfo: typeof(Timeline).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0L)));

        // Nullable properties such as this one need no sentinel, because null already marks an
        // absent value.
        runtimeEntityType.AddProperty(
            "CreatedUserId",
            typeof(int?),
            propertyInfo: typeof(Timeline).GetProperty("CreatedUserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<CreatedUserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            nullable: true);

        runtimeEntityType.AddProperty(
            "Deleted",
            typeof(DateTimeOffset?),
            propertyInfo: typeof(Timeline).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            nullable: true);

        runtimeEntityType.AddProperty(
            "Description",
            typeof(string),
            propertyInfo: typeof(Timeline).GetProperty("Description", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<Description>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            nullable: true);

        // Doubles, bools, ints and the byte here use their CLR zero as sentinel. None of them is
        // value-generated, so a zero is written like any other value.
        runtimeEntityType.AddProperty(
            "Dimmer",
            typeof(double),
            propertyInfo: typeof(Timeline).GetProperty("Dimmer", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<Dimmer>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            sentinel: 0.0);

        runtimeEntityType.AddProperty(
            "DurationMS",
            typeof(double),
            propertyInfo: typeof(Timeline).GetProperty("DurationMS", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<DurationMS>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            sentinel: 0.0);

        runtimeEntityType.AddProperty(
            "ExternalId",
            typeof(string),
            propertyInfo: typeof(Timeline).GetProperty("ExternalId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<ExternalId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            nullable: true);

        runtimeEntityType.AddProperty(
            "FadeInDurationMS",
            typeof(double),
            propertyInfo: typeof(Timeline).GetProperty("FadeInDurationMS", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<FadeInDurationMS>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            sentinel: 0.0);

        runtimeEntityType.AddProperty(
            "FadeOutDurationMS",
            typeof(double),
            propertyInfo: typeof(Timeline).GetProperty("FadeOutDurationMS", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<FadeOutDurationMS>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            sentinel: 0.0);

        runtimeEntityType.AddProperty(
            "Favorite",
            typeof(bool),
            propertyInfo: typeof(Timeline).GetProperty("Favorite", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<Favorite>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            sentinel: false);

        runtimeEntityType.AddProperty(
            "GroupId",
            typeof(int),
            propertyInfo: typeof(Timeline).GetProperty("GroupId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<GroupId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            sentinel: 0);

        runtimeEntityType.AddProperty(
            "LastModified",
            typeof(DateTimeOffset?),
            propertyInfo: typeof(Timeline).GetProperty("LastModified", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<LastModified>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            nullable: true);

        runtimeEntityType.AddProperty(
            "Loop",
            typeof(int),
            propertyInfo: typeof(Timeline).GetProperty("Loop", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<Loop>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            sentinel: 0);

        runtimeEntityType.AddProperty(
            "Name",
            typeof(string),
            propertyInfo: typeof(Timeline).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

        runtimeEntityType.AddProperty(
            "OnlyAdmin",
            typeof(bool),
            propertyInfo: typeof(Timeline).GetProperty("OnlyAdmin", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<OnlyAdmin>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            sentinel: false);

        // A byte column, so Priority holds 0 to 255.
        runtimeEntityType.AddProperty(
            "Priority",
            typeof(byte),
            propertyInfo: typeof(Timeline).GetProperty("Priority", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<Priority>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            sentinel: (byte)0);

        // OnAdd plus a store default means a new row whose TimecodeChaseMode is null is inserted
        // without this column. The database then fills in "OFF" and EF reads it back, while any
        // non-null string set beforehand is inserted as is. The property is not nullable, so it is
        // required.
        runtimeEntityType.AddProperty(
            "TimecodeChaseMode",
            typeof(string),
            propertyInfo: typeof(Timeline).GetProperty("TimecodeChaseMode", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<TimecodeChaseMode>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            valueGenerated: ValueGenerated.OnAdd)
            .AddAnnotation("Relational:DefaultValue", "OFF");

        // The store default of 500 applies only to rows inserted without the column; EF always
        // writes it, so a freewheel of 0 is kept.
        runtimeEntityType.AddProperty(
            "TimecodeFreewheelMS",
            typeof(double),
            propertyInfo: typeof(Timeline).GetProperty("TimecodeFreewheelMS", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<TimecodeFreewheelMS>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            sentinel: 0.0)
            .AddAnnotation("Relational:DefaultValue", 500.0);

        // Likewise for the store default of 3600000 ms (1 hour): an offset of 0 is kept.
        runtimeEntityType.AddProperty(
            "TimecodeOffsetMS",
            typeof(double),
            propertyInfo: typeof(Timeline).GetProperty("TimecodeOffsetMS", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<TimecodeOffsetMS>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            sentinel: 0.0)
            .AddAnnotation("Relational:DefaultValue", 3600000.0);

        // Same pattern as TimecodeChaseMode: a null value on insert yields "PAUSE" from the store.
        runtimeEntityType.AddProperty(
            "TimecodeOnDropout",
            typeof(string),
            propertyInfo: typeof(Timeline).GetProperty("TimecodeOnDropout", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<TimecodeOnDropout>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            valueGenerated: ValueGenerated.OnAdd)
            .AddAnnotation("Relational:DefaultValue", "PAUSE");

        // Same pattern: a null value on insert yields "AUTOFOLLOW" from the store.
        runtimeEntityType.AddProperty(
            "TimecodeOnReturn",
            typeof(string),
            propertyInfo: typeof(Timeline).GetProperty("TimecodeOnReturn", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<TimecodeOnReturn>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            valueGenerated: ValueGenerated.OnAdd)
            .AddAnnotation("Relational:DefaultValue", "AUTOFOLLOW");

        // Same pattern: a null value on insert yields "PLAYTOJOIN" from the store.
        runtimeEntityType.AddProperty(
            "TimecodeOnStart",
            typeof(string),
            propertyInfo: typeof(Timeline).GetProperty("TimecodeOnStart", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<TimecodeOnStart>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            valueGenerated: ValueGenerated.OnAdd)
            .AddAnnotation("Relational:DefaultValue", "PLAYTOJOIN");

        // Here the sentinel and the store default are both 0. A new row with TimecodeStreamId 0
        // omits the column and gets 0 from the store, so the result matches sending it. A value
        // such as 3 is inserted as given.
        runtimeEntityType.AddProperty(
            "TimecodeStreamId",
            typeof(int),
            propertyInfo: typeof(Timeline).GetProperty("TimecodeStreamId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            fieldInfo: typeof(Timeline).GetField("<TimecodeStreamId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
            valueGenerated: ValueGenerated.OnAdd,
            sentinel: 0)
            .AddAnnotation("Relational:DefaultValue", 0);

        // The key has a single column, TimelineId, so rows are identified and tracked by that
        // value alone.
        var key = runtimeEntityType.AddKey(
            new[] { timelineId });
        // Promoting the key to primary is what makes it the identity used by change tracking and
        // by the OnAdd generation on TimelineId.
        runtimeEntityType.SetPrimaryKey(key);

        // The caller receives the populated type to pass into CreateAnnotations.
        return runtimeEntityType;
    }

    /// <summary>
    /// Maps the entity to the table "Timeline". The null annotations state that it is not mapped to
    /// a function, a raw SQL query or a view. The null schema leaves the table in the provider's
    /// default schema.
    /// </summary>
    public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
    {
        runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
        runtimeEntityType.AddAnnotation("Relational:Schema", null);
        runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
        runtimeEntityType.AddAnnotation("Relational:TableName", "Timeline");
        runtimeEntityType.AddAnnotation("Relational:ViewName", null);
        runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
    }
}

/*
 * Describes the VisualizerView entity to Entity Framework Core as runtime metadata, so the model
 * can be loaded without building it by convention at startup. Create registers the entity type on
 * a RuntimeModel, adds fourteen mapped properties, and makes VisualizerViewId the primary key.
 * CreateAnnotations then adds relational mapping to the type that Create returned, so it must be
 * called after Create for the same type.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using JalneTec.RalriTia.DataModel;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.ChangeTracking.Internal;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.Json;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    /// <summary>
    /// Stateless holder for the two static steps that build and annotate the entity type; it has no
    /// fields and no instances.
    /// </summary>
    [EntityFrameworkInternal]
    public class VisualizerViewEntityType
    {
        /// <summary>
        /// Passing no baseEntityType registers VisualizerView as a root type with no inheritance
        /// parent. The returned type already has its properties and primary key in place.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType? baseEntityType = null)
        {
            // The counts size the type's internal storage up front. propertyCount 14 matches the
            // fourteen AddProperty calls below and keyCount 1 matches the single AddKey call, so
            // adding a property or key means updating these numbers too.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.VisualizerView",
                typeof(VisualizerView),
                baseEntityType,
                propertyCount: 14,
                navigationCount: 2,
                keyCount: 1);

            // The generated key is treated as unset while it still equals its sentinel 0, so an
            // insert with Id 0 lets the store assign the value. PropertySaveBehavior.Throw makes
            // any change to the key after it is saved raise an error. PreferField reads and writes
            // the compiler-generated backing field rather than calling the property accessors, so
            // this lookup only finds a field while VisualizerViewId stays an auto-property.
            var id = runtimeEntityType.AddProperty(
                "VisualizerViewId",
                typeof(int),
                propertyInfo: typeof(VisualizerView).GetProperty("VisualizerViewId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(VisualizerView).GetField("<VisualizerViewId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Throw,
                propertyAccessMode: PropertyAccessMode.PreferField,
                valueGenerated: ValueGenerated.OnAdd,
                sentinel: 0);

            // Marked nullable, so a view may be saved with no background colour; the string
            // properties without this flag, such as Code and Name, are mapped as required.
            var backgroundColor = runtimeEntityType.AddProperty(
                "BackgroundColor",
                typeof(string),
                propertyInfo: typeof(VisualizerView).GetProperty("BackgroundColor", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(VisualizerView).GetField("<BackgroundColor>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // The four board values are nullable doubles, so each one can be stored as empty
            // independently of the others.
            var boardHeight = runtimeEntityType.AddProperty(
                "BoardHeight",
                typeof(double?),
                propertyInfo: typeof(VisualizerView).GetProperty("BoardHeight", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(VisualizerView).GetField("<BoardHeight>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            var boardWidth = runtimeEntityType.AddProperty(
                "BoardWidth",
                typeof(double?),
                propertyInfo: typeof(VisualizerView).GetProperty("BoardWidth", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(VisualizerView).GetField("<BoardWidth>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            var boardX = runtimeEntityType.AddProperty(
                "BoardX",
                typeof(double?),
                propertyInfo: typeof(VisualizerView).GetProperty("BoardX", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(VisualizerView).GetField("<BoardX>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            var boardY = runtimeEntityType.AddProperty(
                "BoardY",
                typeof(double?),
                propertyInfo: typeof(VisualizerView).GetProperty("BoardY", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(VisualizerView).GetField("<BoardY>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // CanvasAspect is a plain double, so it always has a value; its sentinel 0.0 is the
            // value treated as not set.
            var canvasAspect = runtimeEntityType.AddProperty(
                "CanvasAspect",
                typeof(double),
                propertyInfo: typeof(VisualizerView).GetProperty("CanvasAspect", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(VisualizerView).GetField("<CanvasAspect>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0.0);

            // No nullable argument is given here, so Code is mapped as a non-nullable column.
            var code = runtimeEntityType.AddProperty(
                "Code",
                typeof(string),
                propertyInfo: typeof(VisualizerView).GetProperty("Code", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(VisualizerView).GetField("<Code>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                propertyAccessMode: PropertyAccessMode.PreferField);

            // The sentinel is year 1 at zero offset, the same as default(DateTimeOffset), so a
            // Created value that was never assigned is recognised as unset.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(VisualizerView).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(VisualizerView).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0L)));

            // A null Deleted stores no deletion time, while Created above cannot be null.
            var deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(VisualizerView).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(VisualizerView).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // Name, like Code, is mapped without the nullable flag and so is required.
            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(VisualizerView).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(VisualizerView).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                propertyAccessMode: PropertyAccessMode.PreferField);

            // PhotoDarken is a non-nullable double whose unset value is 0.0, so a stored 0.0
            // cannot be told apart from one that was never set.
            var photoDarken = runtimeEntityType.AddProperty(
                "PhotoDarken",
                typeof(double),
                propertyInfo: typeof(VisualizerView).GetProperty("PhotoDarken", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(VisualizerView).GetField("<PhotoDarken>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0.0);

            // Nullable, so a view can exist with no photo file name.
            var photoFileName = runtimeEntityType.AddProperty(
                "PhotoFileName",
                typeof(string),
                propertyInfo: typeof(VisualizerView).GetProperty("PhotoFileName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(VisualizerView).GetField("<PhotoFileName>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true);

            // SortOrder is a required int; a value of 0 matches its sentinel and counts as unset.
            var sortOrder = runtimeEntityType.AddProperty(
                "SortOrder",
                typeof(int),
                propertyInfo: typeof(VisualizerView).GetProperty("SortOrder", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(VisualizerView).GetField("<SortOrder>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                afterSaveBehavior: PropertySaveBehavior.Save,
                propertyAccessMode: PropertyAccessMode.PreferField,
                sentinel: 0);

            // The key covers only the id property, so each VisualizerViewId identifies exactly one
            // row.
            var key = runtimeEntityType.AddKey(
                new[] { id });
            // Promoting the key to primary gives the store a unique row identity. The Throw
            // after-save setting on the id only makes sense because that id is the primary key.
            runtimeEntityType.SetPrimaryKey(key);

            // Returned so the caller can pass this same instance to CreateAnnotations.
            return runtimeEntityType;
        }

        /// <summary>
        /// Sets the relational mapping as annotations on the type. The null function, SQL query and
        /// view entries leave those mappings empty, so the type maps only to a table.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            // A null FunctionName means the entity is not backed by a database function.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            // A null Schema leaves the table in the database's default schema.
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Fixes the table name as VisualizerView. Changing this string changes which table
            // every query and save for this entity targets.
            runtimeEntityType.AddAnnotation("Relational:TableName", "VisualizerView");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

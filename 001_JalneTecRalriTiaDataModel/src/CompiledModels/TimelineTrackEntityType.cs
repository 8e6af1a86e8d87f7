/*
 * Builds the read-only Entity Framework Core metadata for the TimelineTrack entity so the runtime
 * model can be used without building the model from conventions at startup. Create registers the
 * entity with its five scalar properties, its primary key and an index, and returns the
 * RuntimeEntityType. CreateForeignKey1 then links that type to its principal Timeline type through
 * TimelineId and wires the Parent and Tracks navigations. CreateAnnotations adds the relational
 * mapping to the TimelineTrack table. Create must run for both entity types before
 * CreateForeignKey1, since that method looks up properties and keys by name on each.
 */
namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    /// <summary>
    /// Marks the class as Entity Framework Core internal surface: it is public so the runtime model
    /// can reach it, but application code is not meant to call it.
    /// </summary>
    [global::Microsoft.EntityFrameworkCore.Infrastructure.EntityFrameworkInternal]
    public class TimelineTrackEntityType
    {
        /// <summary>
        /// The counts passed here size the entity's member collections and must agree with what is
        /// added to this type: five AddProperty calls, one key and one unnamed index here, plus the
        /// one foreign key and one navigation (Parent) that CreateForeignKey1 adds later.
        /// baseEntityType stays null unless the caller passes a base type.
        /// </summary>
        public static global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType Create(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeModel model, global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType? baseEntityType = null)
        {
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.TimelineTrack",
                typeof(global::JalneTec.RalriTia.DataModel.TimelineTrack),
                baseEntityType,
                sharedClrType: false,
                indexerPropertyInfo: null,
                propertyCount: 5,
                complexPropertyCount: 0,
                navigationCount: 1,
                foreignKeyCount: 1,
                unnamedIndexCount: 1,
                keyCount: 1);

            // Primary key generated by the store on insert: with sentinel 0, a new TimelineTrack
            // whose id is still 0 is treated as unset and gets its value from the database.
            // PropertySaveBehavior.Throw after save means changing the id of a saved row raises an
            // error, while Save before save lets a caller supply a non-zero id on insert.
            var timelineTrackId = runtimeEntityType.AddProperty(
                "TimelineTrackId",
                typeof(int),
                propertyInfo: typeof(global::JalneTec.RalriTia.DataModel.TimelineTrack).GetProperty("TimelineTrackId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::JalneTec.RalriTia.DataModel.TimelineTrack).GetField("<TimelineTrackId>k__BackingField", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                valueGeneratorFactory: null,
                afterSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Throw,
                beforeSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
                nullable: false,
                propertyAccessMode: global::Microsoft.EntityFrameworkCore.PropertyAccessMode.PreferField,
                sentinel: 0,
                valueConverter: null,
                valueComparer: null,
                keyValueComparer: null,
                providerValueComparer: null,
                jsonValueReaderWriter: null,
                typeMapping: null,
                valueGenerated: global::Microsoft.EntityFrameworkCore.Metadata.ValueGenerated.OnAdd);

            // Required string, nullable false, with no value generation, so the caller must set
            // Name before saving. PreferField makes EF read and write the compiler backing field
            // rather than the property accessor.
            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(global::JalneTec.RalriTia.DataModel.TimelineTrack).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::JalneTec.RalriTia.DataModel.TimelineTrack).GetField("<Name>k__BackingField", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                valueGeneratorFactory: null,
                afterSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
                beforeSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
                nullable: false,
                propertyAccessMode: global::Microsoft.EntityFrameworkCore.PropertyAccessMode.PreferField,
                sentinel: null,
                valueConverter: null,
                valueComparer: null,
                keyValueComparer: null,
                providerValueComparer: null,
                jsonValueReaderWriter: null,
                typeMapping: null,
                valueGenerated: global::Microsoft.EntityFrameworkCore.Metadata.ValueGenerated.Never);

            // Plain required int with no value generation; the database stores whatever the entity
            // holds, including 0.
            var sortOrder = runtimeEntityType.AddProperty(
                "SortOrder",
                typeof(int),
                propertyInfo: typeof(global::JalneTec.RalriTia.DataModel.TimelineTrack).GetProperty("SortOrder", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::JalneTec.RalriTia.DataModel.TimelineTrack).GetField("<SortOrder>k__BackingField", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                valueGeneratorFactory: null,
                afterSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
                beforeSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
                nullable: false,
                propertyAccessMode: global::Microsoft.EntityFrameworkCore.PropertyAccessMode.PreferField,
                sentinel: 0,
                valueConverter: null,
                valueComparer: null,
                keyValueComparer: null,
                providerValueComparer: null,
                jsonValueReaderWriter: null,
                typeMapping: null,
                valueGenerated: global::Microsoft.EntityFrameworkCore.Metadata.ValueGenerated.Never);

            // Foreign key column to the parent timeline. The string "TimelineId" is looked up
            // again by name in CreateForeignKey1 on both this type and the principal, so renaming
            // it here requires the same change there.
            var timelineId = runtimeEntityType.AddProperty(
                "TimelineId",
                typeof(int),
                propertyInfo: typeof(global::JalneTec.RalriTia.DataModel.TimelineTrack).GetProperty("TimelineId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::JalneTec.RalriTia.DataModel.TimelineTrack).GetField("<TimelineId>k__BackingField", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                valueGeneratorFactory: null,
                afterSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
                beforeSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
                nullable: false,
                propertyAccessMode: global::Microsoft.EntityFrameworkCore.PropertyAccessMode.PreferField,
                sentinel: 0,
                valueConverter: null,
                valueComparer: null,
                keyValueComparer: null,
                providerValueComparer: null,
                jsonValueReaderWriter: null,
                typeMapping: null,
                valueGenerated: global::Microsoft.EntityFrameworkCore.Metadata.ValueGenerated.Never);

            // Required string with no converter, so it is stored as text exactly as set on the
            // entity.
            var type = runtimeEntityType.AddProperty(
                "Type",
                typeof(string),
                propertyInfo: typeof(global::JalneTec.RalriTia.DataModel.TimelineTrack).GetProperty("Type", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::JalneTec.RalriTia.DataModel.TimelineTrack).GetField("<Type>k__BackingField", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                valueGeneratorFactory: null,
                afterSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
                beforeSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save,
                nullable: false,
                propertyAccessMode: global::Microsoft.EntityFrameworkCore.PropertyAccessMode.PreferField,
                sentinel: null,
                valueConverter: null,
                valueComparer: null,
                keyValueComparer: null,
                providerValueComparer: null,
                jsonValueReaderWriter: null,
                typeMapping: null,
                valueGenerated: global::Microsoft.EntityFrameworkCore.Metadata.ValueGenerated.Never);

            // The key consists of TimelineTrackId alone, which makes each track row identified by
            // its generated id.
            var key = runtimeEntityType.AddKey(
                new[] { timelineTrackId });
            runtimeEntityType.SetPrimaryKey(key);

            // Unnamed, non-unique index on TimelineId; it backs the foreign key, so loading a
            // timeline's tracks can look them up by parent id.
            var index = runtimeEntityType.AddIndex(
                new[] { timelineId });

            // The caller receives the type so it can later pass it to CreateForeignKey1 and
            // CreateAnnotations.
            return runtimeEntityType;
        }

        /// <summary>
        /// Precondition: declaringEntityType is the TimelineTrack type from Create and
        /// principalEntityType already has a key on its own TimelineId property; the FindProperty
        /// and FindKey results are used without a null check.
        /// </summary>
        public static global::Microsoft.EntityFrameworkCore.Metadata.RuntimeForeignKey CreateForeignKey1(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType declaringEntityType, global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType principalEntityType)
        {
            // Many tracks per timeline (unique false), each track must reference an existing
            // timeline (required true), and deleting a timeline also deletes its tracks through
            // Cascade. requiredDependent false means a timeline may have no tracks at all.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("TimelineId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("TimelineId")! })!,
                principalEntityType,
                deleteBehavior: global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade,
                unique: false,
                required: true,
                requiredDependent: false,
                ownership: false);

            // Parent is the reference from a track to its Timeline, defined on the dependent side
            // of the same foreign key, so setting Parent and setting TimelineId describe one
            // relationship that EF keeps in step.
            var parent = declaringEntityType.AddNavigation("Parent",
                runtimeForeignKey,
                onDependent: true,
                typeof(global::JalneTec.RalriTia.DataModel.Timeline),
                propertyInfo: typeof(global::JalneTec.RalriTia.DataModel.TimelineTrack).GetProperty("Parent", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::JalneTec.RalriTia.DataModel.TimelineTrack).GetField("<Parent>k__BackingField", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: global::Microsoft.EntityFrameworkCore.PropertyAccessMode.PreferField);

            // Tracks is the inverse collection on Timeline, typed as ICollection of TimelineTrack
            // and reached through Timeline's backing field. Because it shares runtimeForeignKey
            // with Parent, adding a track to a timeline's Tracks and setting the track's Parent
            // update the same link.
            var tracks = principalEntityType.AddNavigation("Tracks",
                runtimeForeignKey,
                onDependent: false,
                typeof(global::System.Collections.Generic.ICollection<global::JalneTec.RalriTia.DataModel.TimelineTrack>),
                propertyInfo: typeof(global::JalneTec.RalriTia.DataModel.Timeline).GetProperty("Tracks", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(global::JalneTec.RalriTia.DataModel.Timeline).GetField("<Tracks>k__BackingField", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                propertyAccessMode: global::Microsoft.EntityFrameworkCore.PropertyAccessMode.PreferField);

            // Returns the foreign key so the caller can keep it with the relationships of the
            // model.
            return runtimeForeignKey;
        }

        /// <summary>
        /// Relational annotations read by the database provider when it maps the entity; they must
        /// be added to the same RuntimeEntityType that Create returned.
        /// </summary>
        public static void CreateAnnotations(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType runtimeEntityType)
        {
            // A null function name, SQL query and view name mean the entity is not mapped to a
            // database function, a raw query or a view, only to the table set below.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            // A null schema leaves the table in the provider's default schema.
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Rows of this entity are read from and written to the table named TimelineTrack.
            runtimeEntityType.AddAnnotation("Relational:TableName", "TimelineTrack");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

#pragma warning disable 219, 612, 618
#nullable disable

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    /// <summary>
    /// The attribute marks the class as Entity Framework Core internal surface: its static methods
    /// are meant to be called while the runtime model is assembled, not from application code.
    /// </summary>
    [global::Microsoft.EntityFrameworkCore.Infrastructure.EntityFrameworkInternal]
    public class ControlSurfaceAssignmentEntityType
    {
        /// <summary>
        /// baseEntityType stays null when ControlSurfaceAssignment has no mapped base type. The
        /// returned RuntimeEntityType is the declaringEntityType that the CreateForeignKeyN methods
        /// below expect.
        /// </summary>
        public static global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType Create(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeModel model, global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType baseEntityType = null)
        {
            // The counts size the metadata storage up front and are kept in step with what
            // follows: 14 AddProperty calls, 8 foreign keys (CreateForeignKey1 to 8), 8
            // navigations declared on this type (one per foreign key), 8 AddIndex calls and 1 key.
            // Adding a property, index or relationship means raising the matching count.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.ControlSurfaceAssignment",
                typeof(ControlSurfaceAssignment),
                baseEntityType,
                propertyCount: 14,
                navigationCount: 8,
                foreignKeyCount: 8,
                unnamedIndexCount: 8,
                keyCount: 1);

            // The key is store-generated. ValueGenerated.OnAdd with sentinel 0 means a new entity
            // whose id is still 0 gets its value from the database on insert.
            // PropertySaveBehavior.Throw makes EF throw if the key is changed after the row has
            // been saved. Like every property here, it is bound to the public auto-property and
            // its backing field so EF can use the field directly; GetField returns null if the
            // property stops being an auto-property.
            var controlSurfaceAssignmentId = runtimeEntityType.AddProperty(
                "ControlSurfaceAssignmentId",
                typeof(int),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("ControlSurfaceAssignmentId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<ControlSurfaceAssignmentId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                valueGenerated: global::Microsoft.EntityFrameworkCore.Metadata.ValueGenerated.OnAdd,
                afterSaveBehavior: global::Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Throw,
                sentinel: 0);

            // This is the first of six int? foreign keys (with ContinuousActionId,
            // ControlSurfaceBankId, MidiBindingId, OscBindingId and TriggerActionId). Being
            // nullable makes each of those links optional, and null means no related row.
            var buttonAppearanceId = runtimeEntityType.AddProperty(
                "ButtonAppearanceId",
                typeof(int?),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("ButtonAppearanceId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<ButtonAppearanceId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                nullable: true);

            // This optional link to a ContinuousAction is paired with a unique index and
            // CreateForeignKey2.
            var continuousActionId = runtimeEntityType.AddProperty(
                "ContinuousActionId",
                typeof(int?),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("ContinuousActionId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<ContinuousActionId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                nullable: true);

            // This is optional, yet it also forms part of the composite unique slot index, so a
            // null bank still takes part in the slot rule as far as the database applies it.
            var controlSurfaceBankId = runtimeEntityType.AddProperty(
                "ControlSurfaceBankId",
                typeof(int?),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("ControlSurfaceBankId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<ControlSurfaceBankId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                nullable: true);

            // This is a non-nullable int, so every assignment belongs to a control surface.
            // Sentinel 0 marks the value as not yet set, which lets EF fill it from the
            // ControlSurface navigation when the principal is saved in the same unit of work.
            var controlSurfaceId = runtimeEntityType.AddProperty(
                "ControlSurfaceId",
                typeof(int),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("ControlSurfaceId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<ControlSurfaceId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                sentinel: 0);

            // This is required like ControlSurfaceId, and it is the leading column of the
            // composite unique index on section, bank and slot.
            var controlSurfaceSectionId = runtimeEntityType.AddProperty(
                "ControlSurfaceSectionId",
                typeof(int),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("ControlSurfaceSectionId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<ControlSurfaceSectionId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                sentinel: 0);

            // Sentinel false means false is treated as the unset CLR default. With no value
            // generation configured, the value is simply written as it stands.
            var holdToConfirm = runtimeEntityType.AddProperty(
                "HoldToConfirm",
                typeof(bool),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("HoldToConfirm", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<HoldToConfirm>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                sentinel: false);

            // This is an optional text column. No maxLength is given, so the column size is left
            // to the provider default.
            var label = runtimeEntityType.AddProperty(
                "Label",
                typeof(string),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("Label", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<Label>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                nullable: true);

            // This optional link to a MidiBinding is kept one-to-one by a unique index and
            // CreateForeignKey6.
            var midiBindingId = runtimeEntityType.AddProperty(
                "MidiBindingId",
                typeof(int?),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("MidiBindingId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<MidiBindingId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                nullable: true);

            // This optional link to an OscBinding is kept one-to-one by a unique index and
            // CreateForeignKey7.
            var oscBindingId = runtimeEntityType.AddProperty(
                "OscBindingId",
                typeof(int?),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("OscBindingId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<OscBindingId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                nullable: true);

            // This has the same sentinel rule as HoldToConfirm: false counts as the default value.
            var showValue = runtimeEntityType.AddProperty(
                "ShowValue",
                typeof(bool),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("ShowValue", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<ShowValue>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                sentinel: false);

            // This is the position within a section and bank. Nothing here limits its range, so
            // negative or very large values are accepted by the metadata; only the composite
            // unique index constrains it.
            var slotIndex = runtimeEntityType.AddProperty(
                "SlotIndex",
                typeof(int),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("SlotIndex", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<SlotIndex>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                sentinel: 0);

            // This optional link to a TriggerAction is kept one-to-one by a unique index and
            // CreateForeignKey8.
            var triggerActionId = runtimeEntityType.AddProperty(
                "TriggerActionId",
                typeof(int?),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("TriggerActionId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<TriggerActionId>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                nullable: true);

            // This is an optional string with no length limit configured, like Label.
            var valueFormat = runtimeEntityType.AddProperty(
                "ValueFormat",
                typeof(string),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("ValueFormat", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<ValueFormat>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                nullable: true);

            // The primary key is the single identity column. It is the one key counted by
            // keyCount.
            var key = runtimeEntityType.AddKey(
                new[] { controlSurfaceAssignmentId });
            // The key has to be promoted to primary explicitly; adding it alone would leave it as
            // an alternate key.
            runtimeEntityType.SetPrimaryKey(key);

            // The unique index makes the ButtonAppearance link one-to-one, matching unique: true
            // in CreateForeignKey1: a given ButtonAppearanceId can appear on at most one
            // assignment. How several null values are treated is up to the database provider.
            var index = runtimeEntityType.AddIndex(
                new[] { buttonAppearanceId },
                unique: true);

            // This gives a ContinuousAction at most one assignment, mirroring unique: true in
            // CreateForeignKey2.
            var index0 = runtimeEntityType.AddIndex(
                new[] { continuousActionId },
                unique: true);

            // This index is non-unique because a bank holds many assignments. It backs the
            // many-to-one relationship built in CreateForeignKey3.
            var index1 = runtimeEntityType.AddIndex(
                new[] { controlSurfaceBankId });

            // This index is non-unique because a control surface has many assignments (see
            // CreateForeignKey4).
            var index2 = runtimeEntityType.AddIndex(
                new[] { controlSurfaceId });

            // This gives each MidiBinding at most one assignment.
            var index3 = runtimeEntityType.AddIndex(
                new[] { midiBindingId },
                unique: true);

            // This gives each OscBinding at most one assignment.
            var index4 = runtimeEntityType.AddIndex(
                new[] { oscBindingId },
                unique: true);

            // This gives each TriggerAction at most one assignment.
            var index5 = runtimeEntityType.AddIndex(
                new[] { triggerActionId },
                unique: true);

            // This enforces one assignment per slot. For example, rows (section 3, bank 2, slot 5)
            // and (section 3, bank 2, slot 6) can coexist, but a second row with section 3, bank 2
            // and slot 5 is rejected by the database. Column order matters for lookups that filter
            // by section first.
            var index6 = runtimeEntityType.AddIndex(
                new[] { controlSurfaceSectionId, controlSurfaceBankId, slotIndex },
                unique: true);

            // Only scalar metadata exists at this point. The relationships still need the
            // CreateForeignKeyN calls, which take this value as declaringEntityType.
            return runtimeEntityType;
        }

        /// <summary>
        /// This builds the optional one-to-one link to ButtonAppearance. The principal key is found
        /// through a property that is also named ButtonAppearanceId on the ButtonAppearance type.
        /// No inverse navigation is added there, so the link can be navigated only from the
        /// assignment.
        /// </summary>
        public static global::Microsoft.EntityFrameworkCore.Metadata.RuntimeForeignKey CreateForeignKey1(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType declaringEntityType, global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType principalEntityType)
        {
            // The null-forgiving operators only quiet nullable analysis and check nothing at
            // runtime, so a principal without a ButtonAppearanceId property or key is not caught
            // on this line. SetNull means deleting a tracked ButtonAppearance clears this column
            // on its assignment instead of deleting the assignment.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("ButtonAppearanceId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("ButtonAppearanceId")! })!,
                principalEntityType,
                deleteBehavior: global::Microsoft.EntityFrameworkCore.DeleteBehavior.SetNull,
                required: false,
                ownership: false,
                unique: true);

            // onDependent: true places the navigation on ControlSurfaceAssignment. eagerLoaded:
            // false means queries leave it unloaded unless they ask for it, for example with
            // Include.
            declaringEntityType.AddNavigation("ButtonAppearance",
                runtimeForeignKey,
                onDependent: true,
                typeof(ButtonAppearance),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("ButtonAppearance", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<ButtonAppearance>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                eagerLoaded: false);

            // The caller receives the foreign key, with its navigation already attached to the
            // declaring type.
            return runtimeForeignKey;
        }

        /// <summary>
        /// This is the same optional one-to-one pattern as CreateForeignKey1, for ContinuousAction.
        /// The principal must expose a key on a property named ContinuousActionId.
        /// </summary>
        public static global::Microsoft.EntityFrameworkCore.Metadata.RuntimeForeignKey CreateForeignKey2(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType declaringEntityType, global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType principalEntityType)
        {
            // With SetNull, deleting the ContinuousAction detaches the assignment rather than
            // removing it.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("ContinuousActionId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("ContinuousActionId")! })!,
                principalEntityType,
                deleteBehavior: global::Microsoft.EntityFrameworkCore.DeleteBehavior.SetNull,
                required: false,
                ownership: false,
                unique: true);

            // This is a dependent-side navigation only, not loaded by default.
            declaringEntityType.AddNavigation("ContinuousAction",
                runtimeForeignKey,
                onDependent: true,
                typeof(ContinuousAction),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("ContinuousAction", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<ContinuousAction>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                eagerLoaded: false);

            // The caller receives the foreign key for ContinuousAction.
            return runtimeForeignKey;
        }

        /// <summary>
        /// This builds the optional many-to-one link to ControlSurfaceBank, with an inverse
        /// collection on the bank.
        /// </summary>
        public static global::Microsoft.EntityFrameworkCore.Metadata.RuntimeForeignKey CreateForeignKey3(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType declaringEntityType, global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType principalEntityType)
        {
            // This pairs required: false with Cascade. An assignment may exist without a bank, but
            // deleting a bank deletes every assignment that points at it rather than nulling their
            // ControlSurfaceBankId. unique: false matches the plain index on this column.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("ControlSurfaceBankId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("ControlSurfaceBankId")! })!,
                principalEntityType,
                deleteBehavior: global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade,
                required: false,
                ownership: false,
                unique: false);

            // This navigation from the assignment to its bank is not eagerly loaded.
            declaringEntityType.AddNavigation("ControlSurfaceBank",
                runtimeForeignKey,
                onDependent: true,
                typeof(ControlSurfaceBank),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("ControlSurfaceBank", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<ControlSurfaceBank>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                eagerLoaded: false);

            // onDependent: false puts this collection on ControlSurfaceBank. EF keeps it and the
            // ControlSurfaceBank reference above in step as two ends of one relationship. The
            // property is typed ICollection, so the bank must expose an Assignments collection of
            // that shape.
            principalEntityType.AddNavigation("Assignments",
                runtimeForeignKey,
                onDependent: false,
                typeof(global::System.Collections.Generic.ICollection<ControlSurfaceAssignment>),
                propertyInfo: typeof(ControlSurfaceBank).GetProperty("Assignments", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceBank).GetField("<Assignments>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                eagerLoaded: false);

            // The caller receives the foreign key, with both navigations attached.
            return runtimeForeignKey;
        }

        /// <summary>
        /// This builds the required many-to-one link to ControlSurface, with an inverse collection.
        /// </summary>
        public static global::Microsoft.EntityFrameworkCore.Metadata.RuntimeForeignKey CreateForeignKey4(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType declaringEntityType, global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType principalEntityType)
        {
            // required: true matches the non-nullable ControlSurfaceId, so an assignment cannot be
            // saved without a surface. Cascade removes all of a surface's assignments when the
            // surface is deleted.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("ControlSurfaceId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("ControlSurfaceId")! })!,
                principalEntityType,
                deleteBehavior: global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade,
                required: true,
                ownership: false,
                unique: false);

            // This reference navigation from the assignment to its surface is not eagerly loaded.
            declaringEntityType.AddNavigation("ControlSurface",
                runtimeForeignKey,
                onDependent: true,
                typeof(ControlSurface),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("ControlSurface", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<ControlSurface>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                eagerLoaded: false);

            // This is the Assignments collection on ControlSurface. A bank, a surface and a
            // section each get their own collection, each tied to a different foreign key.
            principalEntityType.AddNavigation("Assignments",
                runtimeForeignKey,
                onDependent: false,
                typeof(global::System.Collections.Generic.ICollection<ControlSurfaceAssignment>),
                propertyInfo: typeof(ControlSurface).GetProperty("Assignments", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurface).GetField("<Assignments>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                eagerLoaded: false);

            // The caller receives the foreign key for ControlSurface.
            return runtimeForeignKey;
        }

        /// <summary>
        /// This builds the required many-to-one link to ControlSurfaceSection, the leading column
        /// of the slot index.
        /// </summary>
        public static global::Microsoft.EntityFrameworkCore.Metadata.RuntimeForeignKey CreateForeignKey5(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType declaringEntityType, global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType principalEntityType)
        {
            // This is required and cascading, like the surface link. Deleting a section deletes
            // its assignments, which also frees their slots in the composite unique index.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("ControlSurfaceSectionId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("ControlSurfaceSectionId")! })!,
                principalEntityType,
                deleteBehavior: global::Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade,
                required: true,
                ownership: false,
                unique: false);

            // This reference navigation from the assignment to its section is not eagerly loaded.
            declaringEntityType.AddNavigation("ControlSurfaceSection",
                runtimeForeignKey,
                onDependent: true,
                typeof(ControlSurfaceSection),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("ControlSurfaceSection", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<ControlSurfaceSection>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                eagerLoaded: false);

            // This is the inverse collection on ControlSurfaceSection, typed ICollection of
            // ControlSurfaceAssignment.
            principalEntityType.AddNavigation("Assignments",
                runtimeForeignKey,
                onDependent: false,
                typeof(global::System.Collections.Generic.ICollection<ControlSurfaceAssignment>),
                propertyInfo: typeof(ControlSurfaceSection).GetProperty("Assignments", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceSection).GetField("<Assignments>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                eagerLoaded: false);

            // The caller receives the foreign key for ControlSurfaceSection.
            return runtimeForeignKey;
        }

        /// <summary>
        /// This is the optional one-to-one link to MidiBinding, with the same shape as
        /// CreateForeignKey1. The principal needs a key on a property named MidiBindingId.
        /// </summary>
        public static global::Microsoft.EntityFrameworkCore.Metadata.RuntimeForeignKey CreateForeignKey6(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType declaringEntityType, global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType principalEntityType)
        {
            // SetNull plus unique: deleting the binding clears MidiBindingId, and the unique index
            // keeps one assignment per binding.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("MidiBindingId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("MidiBindingId")! })!,
                principalEntityType,
                deleteBehavior: global::Microsoft.EntityFrameworkCore.DeleteBehavior.SetNull,
                required: false,
                ownership: false,
                unique: true);

            // This navigation exists only on the assignment side; MidiBinding gets no inverse
            // navigation here.
            declaringEntityType.AddNavigation("MidiBinding",
                runtimeForeignKey,
                onDependent: true,
                typeof(MidiBinding),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("MidiBinding", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<MidiBinding>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                eagerLoaded: false);

            // The caller receives the foreign key for MidiBinding.
            return runtimeForeignKey;
        }

        /// <summary>
        /// This is the optional one-to-one link to OscBinding. The principal needs a key on a
        /// property named OscBindingId.
        /// </summary>
        public static global::Microsoft.EntityFrameworkCore.Metadata.RuntimeForeignKey CreateForeignKey7(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType declaringEntityType, global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType principalEntityType)
        {
            // With SetNull, removing the OSC binding leaves the assignment in place with a null
            // OscBindingId.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("OscBindingId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("OscBindingId")! })!,
                principalEntityType,
                deleteBehavior: global::Microsoft.EntityFrameworkCore.DeleteBehavior.SetNull,
                required: false,
                ownership: false,
                unique: true);

            // This dependent-side navigation only is not loaded unless requested.
            declaringEntityType.AddNavigation("OscBinding",
                runtimeForeignKey,
                onDependent: true,
                typeof(OscBinding),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("OscBinding", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<OscBinding>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                eagerLoaded: false);

            // The caller receives the foreign key for OscBinding.
            return runtimeForeignKey;
        }

        /// <summary>
        /// This is the optional one-to-one link to TriggerAction. The principal needs a key on a
        /// property named TriggerActionId.
        /// </summary>
        public static global::Microsoft.EntityFrameworkCore.Metadata.RuntimeForeignKey CreateForeignKey8(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType declaringEntityType, global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType principalEntityType)
        {
            // SetNull with unique: true mirrors the other optional one-to-one links above.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("TriggerActionId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("TriggerActionId")! })!,
                principalEntityType,
                deleteBehavior: global::Microsoft.EntityFrameworkCore.DeleteBehavior.SetNull,
                required: false,
                ownership: false,
                unique: true);

            // This navigation is on the assignment only and is not eagerly loaded.
            declaringEntityType.AddNavigation("TriggerAction",
                runtimeForeignKey,
                onDependent: true,
                typeof(TriggerAction),
                propertyInfo: typeof(ControlSurfaceAssignment).GetProperty("TriggerAction", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                fieldInfo: typeof(ControlSurfaceAssignment).GetField("<TriggerAction>k__BackingField", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.DeclaredOnly),
                eagerLoaded: false);

            // The caller receives the foreign key for TriggerAction.
            return runtimeForeignKey;
        }

        /// <summary>
        /// This applies the relational mapping for the type: a plain table, with no function, view
        /// or raw SQL source.
        /// </summary>
        public static void CreateAnnotations(global::Microsoft.EntityFrameworkCore.Metadata.RuntimeEntityType runtimeEntityType)
        {
            // Null function, SQL query and view annotations mean the type is not read from a
            // table-valued function, a custom query or a view.
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            // A null schema leaves the table in the database provider's default schema.
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // The table name is the singular class name, so SQL written by hand must use
            // ControlSurfaceAssignment.
            runtimeEntityType.AddAnnotation("Relational:TableName", "ControlSurfaceAssignment");
            // With no view name, both reads and writes go to the table named above.
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

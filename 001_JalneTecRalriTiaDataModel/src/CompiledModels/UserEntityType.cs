/*
 * Builds the Entity Framework Core runtime metadata for the User entity, so the model can be
 * loaded without running model discovery. Create adds the entity type to the RuntimeModel with
 * fifteen scalar properties, a primary key on UserId and an index on RoleId. CreateForeignKey1
 * then links User.RoleId to a key on the Role entity and adds the Role and Users navigations on
 * both sides. CreateAnnotations maps the type to the "User" table. CreateForeignKey1 looks
 * properties and keys up by name, so it can run only after Create has built both User and Role.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using JalneTec.RalriTia.DataModel;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;

#pragma warning disable 219, 612, 618

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    /// <summary>
    /// Marked as an Entity Framework internal API; the class holds no state and only exposes static
    /// builders that take the model objects they change.
    /// </summary>
    [EntityFrameworkInternal]
    public class UserEntityType
    {
        /// <summary>
        /// Returns the new entity type so the caller can pass it on to CreateForeignKey1 and
        /// CreateAnnotations; baseEntityType stays null unless the caller places User under a
        /// parent type.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType? baseEntityType = null)
        {
            // The counts presize the metadata: propertyCount 15 matches the fifteen AddProperty
            // calls below, keyCount 1 the UserId key and unnamedIndexCount 1 the RoleId index.
            // Snapshot tracking means EF compares current values with a copy taken when the entity
            // was loaded, so User needs no change-notification code.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.User",
                typeof(User),
                baseEntityType,
                sharedClrType: false,
                changeTrackingStrategy: ChangeTrackingStrategy.Snapshot,
                indexerPropertyInfo: null,
                propertyBag: false,
                discriminatorProperty: null,
                discriminatorValue: null,
                derivedTypesCount: 0,
                propertyCount: 15,
                navigationCount: 2,
                foreignKeyCount: 1,
                unnamedIndexCount: 1,
                keyCount: 1);

            // UserId is filled by the store on insert: a value equal to the sentinel 0 counts as
            // unset, so a new User with UserId 0 gets a generated key. Once saved,
            // afterSaveBehavior Throw makes SaveChanges fail if the key is changed. PreferField
            // has EF read and write the auto-property backing field rather than calling the
            // property accessors.
            var userId = runtimeEntityType.AddProperty(
                "UserId",
                typeof(int),
                propertyInfo: typeof(User).GetProperty("UserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<UserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.OnAdd,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);

            // ValueGenerated.Never with sentinel 0 means a 0 here is written as a real value; EF
            // never asks the store to supply it.
            var autoLogOffMinutes = runtimeEntityType.AddProperty(
                "AutoLogOffMinutes",
                typeof(int),
                propertyInfo: typeof(User).GetProperty("AutoLogOffMinutes", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<AutoLogOffMinutes>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: 0);

            // The sentinel is default(DateTimeOffset), year 1 with a zero offset; since no value
            // is generated, an unset Created is still saved as that value.
            var created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(User).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0, 0, 0, 0, 0)));

            // A nullable int with a null sentinel; in this file it is only a plain column, because
            // the one foreign key built below uses RoleId.
            var createdUserId = runtimeEntityType.AddProperty(
                "CreatedUserId",
                typeof(int?),
                propertyInfo: typeof(User).GetProperty("CreatedUserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<CreatedUserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: null);

            // Nullable, so null is saved as NULL; like every property here it stays writable after
            // the first save.
            var credentialsChanged = runtimeEntityType.AddProperty(
                "CredentialsChanged",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(User).GetProperty("CredentialsChanged", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<CredentialsChanged>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: null);

            // Nullable timestamp with no generated value; whatever the code sets, including null,
            // goes to the store unchanged.
            var deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(User).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: null);

            // A bool sentinel of false means an unset Enabled and an explicit false look the same
            // to EF; with no value generation both are saved as false.
            var enabled = runtimeEntityType.AddProperty(
                "Enabled",
                typeof(bool),
                propertyInfo: typeof(User).GetProperty("Enabled", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<Enabled>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: false);

            // Nullable like Deleted; EF does not fill it on save, so any update of it has to come
            // from the code that changes the User.
            var lastModified = runtimeEntityType.AddProperty(
                "LastModified",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(User).GetProperty("LastModified", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<LastModified>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: null);

            // String with nullable true, so the column accepts NULL; no maximum length is set
            // here.
            var level = runtimeEntityType.AddProperty(
                "Level",
                typeof(string),
                propertyInfo: typeof(User).GetProperty("Level", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<Level>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: null);

            // Declared non-nullable although the CLR type is string, so EF treats Name as required
            // and maps a NOT NULL column.
            var name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(User).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: null);

            // Optional string; null is stored as NULL.
            var passwordHash = runtimeEntityType.AddProperty(
                "PasswordHash",
                typeof(string),
                propertyInfo: typeof(User).GetProperty("PasswordHash", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<PasswordHash>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: null);

            // Required like Name: nullable false makes EF treat a null Pin as a missing required
            // value.
            var pin = runtimeEntityType.AddProperty(
                "Pin",
                typeof(string),
                propertyInfo: typeof(User).GetProperty("Pin", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<Pin>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: null);

            // The dependent column of the Role relationship; it is nullable, so a User may have no
            // Role, and CreateForeignKey1 finds it by the name "RoleId".
            var roleId = runtimeEntityType.AddProperty(
                "RoleId",
                typeof(int?),
                propertyInfo: typeof(User).GetProperty("RoleId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<RoleId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: null);

            // Non-nullable int written as given; sentinel 0 does not trigger generation because
            // ValueGenerated is Never.
            var sortOrder = runtimeEntityType.AddProperty(
                "SortOrder",
                typeof(int),
                propertyInfo: typeof(User).GetProperty("SortOrder", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<SortOrder>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: false,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: 0);

            // Optional string, the last of the fifteen properties counted in AddEntityType.
            var webAuthMethod = runtimeEntityType.AddProperty(
                "WebAuthMethod",
                typeof(string),
                propertyInfo: typeof(User).GetProperty("WebAuthMethod", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<WebAuthMethod>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                propertyAccessMode: PropertyAccessMode.PreferField,
                nullable: true,
                concurrencyToken: false,
                valueGenerated: ValueGenerated.Never,
                beforeSaveBehavior: PropertySaveBehavior.Save,
                afterSaveBehavior: PropertySaveBehavior.Save,
                sentinel: null);

            // Single-column key on UserId; CreateForeignKey1 does not use it, since there User is
            // the dependent side.
            var key = runtimeEntityType.AddKey(
                new[] { userId });
            // Making this key primary is what gives UserId its identity role for tracking and for
            // the Throw rule after save.
            runtimeEntityType.SetPrimaryKey(key);

            // Unnamed index on the foreign key column, so lookups and joins from a Role to its
            // Users can use it.
            var index = runtimeEntityType.AddIndex(
                new[] { roleId });

            // The returned type still lacks its foreign key and annotations until the other two
            // methods run on it.
            return runtimeEntityType;
        }

        /// <summary>
        /// declaringEntityType must be the User type built by Create and principalEntityType the
        /// Role type; both must already hold a "RoleId" property, and Role must have a key on it.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // The null-forgiving operators only silence compiler warnings; if a lookup finds
            // nothing, the null goes into AddForeignKey. ClientSetNull sets RoleId to null on
            // tracked Users when their Role is deleted, without asking the database to cascade.
            // unique false allows many Users per Role.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("RoleId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("RoleId")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.ClientSetNull,
                unique: false);

            // Reference navigation on the dependent side, so user.Role gives the Role that RoleId
            // points to; it is reached through the auto-property backing field.
            var role = declaringEntityType.AddNavigation("Role",
                runtimeForeignKey,
                onDependent: true,
                typeof(Role),
                propertyInfo: typeof(User).GetProperty("Role", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<Role>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // Collection navigation on the principal, typed List<User>, so role.Users holds every
            // User whose RoleId matches that Role's key.
            var users = principalEntityType.AddNavigation("Users",
                runtimeForeignKey,
                onDependent: false,
                typeof(List<User>),
                propertyInfo: typeof(Role).GetProperty("Users", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(Role).GetField("<Users>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The returned foreign key already carries both navigations, so the caller needs no
            // further steps to wire the relationship.
            return runtimeForeignKey;
        }

        /// <summary>
        /// Relational mapping only: the null values mean the default schema and no view, function
        /// or SQL query mapping, so User is read from and written to the "User" table.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            runtimeEntityType.AddAnnotation("Relational:TableName", "User");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

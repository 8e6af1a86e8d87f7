/*
 * Describes the UserToken entity to Entity Framework Core as a prebuilt runtime model. Create
 * registers the type with nine scalar properties, its primary key and one index. CreateForeignKey1
 * links it to the User entity, and CreateAnnotations maps it to a table. CreateForeignKey1 looks
 * up "UserId" on both entity types by name, so it relies on Create having already run for
 * UserToken and on User already having a key on its own UserId property.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using JalneTec.RalriTia.DataModel;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#pragma warning disable 219, 612, 618
#nullable disable

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    [EntityFrameworkInternal]
    public class UserTokenEntityType
    {
        /// <summary>
        /// Returns the entity type with its properties, key and index in place, but with no
        /// relationships or annotations yet; baseEntityType stays null unless UserToken is mapped
        /// as a derived type.
        /// </summary>
        public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
        {
            // The counts pre-size the metadata collections and match what this class adds: nine
            // properties and one key and index here, plus the one navigation and one foreign key
            // added in CreateForeignKey1.
            var runtimeEntityType = model.AddEntityType(
                "JalneTec.RalriTia.DataModel.UserToken",
                typeof(UserToken),
                baseEntityType,
                propertyCount: 9,
                navigationCount: 1,
                foreignKeyCount: 1,
                unnamedIndexCount: 1,
                keyCount: 1);

            // ValueGenerated.OnAdd with sentinel 0 means a new token whose UserTokenId is still 0
            // is treated as unset and gets its value from the store on insert; Throw makes any
            // change to the key after saving an error.
            var userTokenId = runtimeEntityType.AddProperty(
                "UserTokenId",
                typeof(int),
                propertyInfo: typeof(UserToken).GetProperty("UserTokenId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserToken).GetField("<UserTokenId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                valueGenerated: ValueGenerated.OnAdd,
                afterSaveBehavior: PropertySaveBehavior.Throw,
                sentinel: 0);
            // The sentinel is DateTimeOffset's default value, midnight of year 1 at zero offset,
            // and EF compares against it to decide whether Created was set.
            var Created = runtimeEntityType.AddProperty(
                "Created",
                typeof(DateTimeOffset),
                propertyInfo: typeof(UserToken).GetProperty("Created", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserToken).GetField("<Created>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: new DateTimeOffset(new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Unspecified), new TimeSpan(0L)));
            // CreatedUserId, Deleted and LastModified pass nullable: true; properties that omit it
            // are treated as required.
            var CreatedUserId = runtimeEntityType.AddProperty(
                "CreatedUserId",
                typeof(int?),
                propertyInfo: typeof(UserToken).GetProperty("CreatedUserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserToken).GetField("<CreatedUserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);
            var Deleted = runtimeEntityType.AddProperty(
                "Deleted",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(UserToken).GetProperty("Deleted", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserToken).GetField("<Deleted>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);
            var Enabled = runtimeEntityType.AddProperty(
                "Enabled",
                typeof(bool),
                propertyInfo: typeof(UserToken).GetProperty("Enabled", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserToken).GetField("<Enabled>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: false);
            var LastModified = runtimeEntityType.AddProperty(
                "LastModified",
                typeof(DateTimeOffset?),
                propertyInfo: typeof(UserToken).GetProperty("LastModified", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserToken).GetField("<LastModified>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                nullable: true);
            // Name and Token omit nullable, so in this model both are required even though strings
            // are reference types.
            var Name = runtimeEntityType.AddProperty(
                "Name",
                typeof(string),
                propertyInfo: typeof(UserToken).GetProperty("Name", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserToken).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            var Token = runtimeEntityType.AddProperty(
                "Token",
                typeof(string),
                propertyInfo: typeof(UserToken).GetProperty("Token", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserToken).GetField("<Token>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            // UserId has no value generation, so its value comes from the application or from
            // navigation fix-up with the related User rather than from the store.
            var UserId = runtimeEntityType.AddProperty(
                "UserId",
                typeof(int),
                propertyInfo: typeof(UserToken).GetProperty("UserId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserToken).GetField("<UserId>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                sentinel: 0);

            // The single-column key on UserTokenId only becomes the primary key through
            // SetPrimaryKey; without that call it would remain an alternate key.
            var key = runtimeEntityType.AddKey(
                new[] { userTokenId });
            runtimeEntityType.SetPrimaryKey(key);

            // An unnamed index on UserId supports finding all tokens for one user and backs the
            // foreign key added in CreateForeignKey1.
            var index = runtimeEntityType.AddIndex(
                new[] { UserId });

            return runtimeEntityType;
        }

        /// <summary>
        /// Wires the required relationship from UserToken to User and both of its navigations. Here
        /// declaringEntityType is UserToken and principalEntityType is User.
        /// </summary>
        public static RuntimeForeignKey CreateForeignKey1(RuntimeEntityType declaringEntityType, RuntimeEntityType principalEntityType)
        {
            // The principal key is found on User's own UserId property. With Cascade, deleting a
            // User deletes its tokens, and required: true means a token cannot exist without a
            // user.
            var runtimeForeignKey = declaringEntityType.AddForeignKey(new[] { declaringEntityType.FindProperty("UserId")! },
                principalEntityType.FindKey(new[] { principalEntityType.FindProperty("UserId")! })!,
                principalEntityType,
                deleteBehavior: DeleteBehavior.Cascade,
                required: true);

            // onDependent: true puts the User reference navigation on the token side of the
            // relationship.
            declaringEntityType.AddNavigation("User",
                runtimeForeignKey,
                onDependent: true,
                typeof(User),
                propertyInfo: typeof(UserToken).GetProperty("User", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(UserToken).GetField("<User>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // The inverse collection navigation on User is typed List<UserToken>, so EF creates a
            // List when it needs to initialize Tokens.
            principalEntityType.AddNavigation("Tokens",
                runtimeForeignKey,
                onDependent: false,
                typeof(List<UserToken>),
                propertyInfo: typeof(User).GetProperty("Tokens", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                fieldInfo: typeof(User).GetField("<Tokens>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            return runtimeForeignKey;
        }

        /// <summary>
        /// Adds relational annotations that the relational provider reads. Only the table name has
        /// a value; the null schema falls back to the provider's default schema.
        /// </summary>
        public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
        {
            runtimeEntityType.AddAnnotation("Relational:FunctionName", null);
            runtimeEntityType.AddAnnotation("Relational:Schema", null);
            runtimeEntityType.AddAnnotation("Relational:SqlQuery", null);
            // Maps the entity to a table named UserToken; the function, SQL query and view
            // annotations stay null, so the entity is not mapped to any of those.
            runtimeEntityType.AddAnnotation("Relational:TableName", "UserToken");
            runtimeEntityType.AddAnnotation("Relational:ViewName", null);
            runtimeEntityType.AddAnnotation("Relational:ViewSchema", null);
        }
    }
}

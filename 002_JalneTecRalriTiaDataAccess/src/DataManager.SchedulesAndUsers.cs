/*
 * Reads and writes schedules, users and roles, opening a new database context for each call.
 * Deletes are soft: a row gets a Deleted timestamp and the list and lookup queries filter on it.
 * Each save loads the existing row when the object carries an id, or adds a new row, then copies
 * the fields across and saves. For an update, the audit entry is queued before the save so that
 * one SaveChangesAsync stores both. For a new row, the generated id is written back into the
 * caller's object and the audit is written in a second save, because the id only exists after the
 * first one.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Microsoft.Data.Sqlite;

using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.AuditModels;
using DataEntity = JalneTec.RalriTia.BusinessObject.AuditModels.DataEntity;
using Data = JalneTec.RalriTia.DataModel;


namespace JalneTec.RalriTia.DataAccess
{
   public partial class DataManager : IDataManager
   {
      #region Schedules

      public async Task<SaveData> SaveSchedule(Schedule value)
      {
         // The code is generated before the duplicate check below, so generated codes are checked
         // too.
         if (string.IsNullOrEmpty(value.Code))
         {
            value.Code = await GetNextScheduleCode();
         }

         using var db = GetDbContext();

         Data.Schedule dbItem;

         // A new schedule whose ExternalId matches a non-deleted row becomes an update of that
         // row. FirstOrDefaultAsync yields 0 when there is no match, which leaves it as an insert.
         if (value.ScheduleId == 0 && !string.IsNullOrEmpty(value.ExternalId))
         {
            // We are using external id to determine if the record already exists
            var extId = await db.Schedule.Where(x => x.ExternalId == value.ExternalId && !x.Deleted.HasValue).Select(x => x.ScheduleId).FirstOrDefaultAsync();
            value.ScheduleId = extId;
         }

         if (value.ScheduleId != 0)
         {
            // SingleAsync throws if the id does not exist. TriggerAction is included so the
            // existing action is updated in place further down rather than replaced.
            dbItem = await db.Schedule.Include(x => x.TriggerAction).Where(x => x.ScheduleId == value.ScheduleId).SingleAsync();
            dbItem.LastModified = DateTimeOffset.UtcNow;

            // The audit records the stored name, before it is overwritten, together with the
            // incoming code and enabled flag.
            await InternalAddAudit(db, AuditTypes.UpdateSchedule, new DataEntity { Id = dbItem.ScheduleId, Name = dbItem.Name, Extra = (value.Code, value.Enabled) });
         }
         else
         {
            dbItem = new Data.Schedule
            {
               Created = DateTimeOffset.UtcNow,
               CreatedUserId = AuditUserId
            };
            db.Schedule.Add(dbItem);
         }

         // This queries the database, so it does not see the entity just added. Because ScheduleId
         // is excluded, a schedule never clashes with itself. A new schedule has id 0, so it is
         // compared against all non-deleted rows. Throwing here leaves nothing saved.
         if (await db.Schedule.AnyAsync(x => !x.Deleted.HasValue && x.ScheduleId != value.ScheduleId && x.Code == value.Code))
         {
            throw new DuplicateException("Duplicate code");
         }

         dbItem.Name = value.Name;
         dbItem.Code = value.Code.Trim();
         dbItem.Enabled = value.Enabled;
         dbItem.StartTime = value.StartTime;
         dbItem.EndTime = value.EndTime;
         // Enum values are stored as upper-case names.
         dbItem.StartTimeMode = value.StartTimeMode.ToString().ToUpper();
         dbItem.StartTimeOffsetMinutes = value.StartTimeOffsetMinutes;
         dbItem.EndTimeMode = value.EndTimeMode.ToString().ToUpper();
         dbItem.EndTimeOffsetMinutes = value.EndTimeOffsetMinutes;
         dbItem.StartDate = value.StartDate;
         dbItem.EndDate = value.EndDate;
         // Days are stored as each value's ToString joined by commas with no spaces. An empty Days
         // gives an empty string.
         dbItem.Days = string.Join(",", value.Days.Select(x => x.ToString()));
         dbItem.ExternalId = value.ExternalId;
         dbItem.Favorite = value.Favorite;

         // Only new rows reach this branch with no action, since existing rows were loaded with
         // it.
         if (dbItem.TriggerAction == null)
         {
            dbItem.TriggerAction = Transform.TriggerActionBaseToDb(value.Action);
            db.TriggerAction.Add(dbItem.TriggerAction);
         }
         else
         {
            Transform.TriggerActionBaseToDb(value.Action, dbItem.TriggerAction);
         }

         await db.SaveChangesAsync();

         // The ids differ only when the row was new and the database has just assigned its id.
         if (value.ScheduleId != dbItem.ScheduleId)
         {
            value.ScheduleId = dbItem.ScheduleId;
            await InternalAddAudit(db, AuditTypes.UpdateSchedule, new DataEntity { Id = dbItem.ScheduleId, Name = dbItem.Name, Extra = (value.Code, value.Enabled) });
            await db.SaveChangesAsync();
         }

         return new SaveData(dbItem.ScheduleId, dbItem.Code, dbItem.Created, dbItem.LastModified);
      }

      /// <summary>
      /// Deleting twice keeps the first timestamp. SingleAsync throws for an unknown id.
      /// </summary>
      public async Task DeleteSchedule(int scheduleId)
      {
         using var db = GetDbContext();
         var item = await db.Schedule.Where(x => x.ScheduleId == scheduleId).SingleAsync();

         if (!item.Deleted.HasValue)
         {
            item.Deleted = (DateTimeOffset)DateTime.UtcNow;
         }

         await db.SaveChangesAsync();
      }

      public async Task<Schedule> GetSchedule(int scheduleId)
      {
         using var db = GetDbContext(true);
         var dbItem = await db.Schedule.Include(x => x.TriggerAction).Where(x => x.ScheduleId == scheduleId).SingleAsync();

         return Transform.Schedule(dbItem);
      }

      #endregion

      #region Users and Roles


      public async Task<IList<User>> ListUsers()
      {
         using var db = GetDbContext(true);
         // Role is included so Transform.User can read it. Deleted users are left out.
         var items = await db.User.Include(x => x.Role).Where(x => !x.Deleted.HasValue).ToListAsync();
         return items.Select(x => Transform.User(x)).ToList();
      }

      public async Task<IList<Role>> ListRoles()
      {
         using var db = GetDbContext(true);
         var items = await db.Role.Where(x => !x.Deleted.HasValue).ToListAsync();
         return items.Select(x => Transform.Role(x)).ToList();
      }

      public async Task<IList<User>> ListLoginUsers()
      {
         using var db = GetDbContext(true);

         // Only enabled, non-deleted users are returned, ordered by SortOrder and then by Name.
         var items = await db.User.Include(x => x.Role).Where(x => !x.Deleted.HasValue && x.Enabled).OrderBy(x => x.SortOrder).ThenBy(x => x.Name).ToListAsync();
         return items.Select(x => Transform.User(x)).ToList();
      }

      public async Task<SaveData> SaveUser(User value)
      {
         using var db = GetDbContext();

         Data.User dbItem;

         if (value.UserId != 0)
         {
            // Tokens are loaded with the user so that UserToDb works against the stored token
            // rows.
            dbItem = await db.User.Include(x => x.Tokens).Where(x => x.UserId == value.UserId).SingleAsync();
            dbItem.LastModified = DateTimeOffset.UtcNow;

            await InternalAddAudit(db, AuditTypes.UpdateUser, new DataEntity { Id = dbItem.UserId, Name = dbItem.Name });
         }
         else
         {
            dbItem = new Data.User
            {
               Created = DateTimeOffset.UtcNow,
               CreatedUserId = AuditUserId
            };
            db.User.Add(dbItem);
         }

         // Check tokens to see if others have the same token
         var tokens = value.Tokens?.Where(x => !string.IsNullOrEmpty(x.Token)).Select(x => x.Token).ToList() ?? new List<string>();
         if (tokens.Count > 0)
         {
            // Tokens of every other non-deleted user are searched. A new user has id 0, so all
            // users are compared. The exception below is thrown before anything is saved and lists
            // the clashing tokens.
            var otherTokens = await db.User.Where(x => x.UserId != value.UserId && !x.Deleted.HasValue)
               .SelectMany(x => x.Tokens)
               .Where(x => tokens.Contains(x.Token))
               .Select(x => x.Token)
               .ToListAsync();

            if (otherTokens.Count > 0)
            {
               throw new ArgumentException($"One or more tokens are already in use by another user: {string.Join(", ", otherTokens)}");
            }
         }

         // UserToDb also receives the context and the audit user id.
         Transform.UserToDb(value, db, AuditUserId, dbItem);
         await db.SaveChangesAsync();

         if (value.UserId != dbItem.UserId)
         {
            value.UserId = dbItem.UserId;
            await InternalAddAudit(db, AuditTypes.UpdateUser, new DataEntity { Id = dbItem.UserId, Name = dbItem.Name });
            await db.SaveChangesAsync();
         }

         return new SaveData(dbItem.UserId, dbItem.Created, dbItem.LastModified);
      }

      public async Task DeleteUser(int userId)
      {
         using var db = GetDbContext();
         // Unlike GetUser, this finds already deleted users, and it throws for an unknown id.
         var item = await db.User.Where(x => x.UserId == userId).SingleAsync();

         if (!item.Deleted.HasValue)
         {
            item.Deleted = (DateTimeOffset)DateTime.UtcNow;
         }

         // The audit entry is written even when the user was already deleted.
         await InternalAddAudit(db, AuditTypes.DeleteUser, new DataEntity { Id = userId, Name = item.Name });
         await db.SaveChangesAsync();
      }

      public async Task<User> GetUser(int userId)
      {
         using var db = GetDbContext(true);
         // A missing or deleted user gives null instead of an exception.
         var dbItem = await db.User.Include(x => x.Role).Where(x => x.UserId == userId && !x.Deleted.HasValue).SingleOrDefaultAsync();

         return dbItem == null ? null : Transform.User(dbItem);
      }

      public async Task<User> GetUserFromToken(string token)
      {
         // A null or empty token throws, while an unknown token returns null.
         if (string.IsNullOrEmpty(token))
         {
            throw new ArgumentException("Invalid token");
         }

         using var db = GetDbContext(true);

         // Both the user and the token must be enabled and not deleted. If several users match,
         // the first one returned is used.
         var item = await db.User.Include(x => x.Role).Where(x => !x.Deleted.HasValue && x.Enabled && x.Tokens.Any(t => t.Token == token && !t.Deleted.HasValue && t.Enabled)).FirstOrDefaultAsync();

         if (item == null)
         {
            return null;
         }

         return Transform.User(item);
      }


      public async Task<User> GetFullUser(int userId)
      {
         using var db = GetDbContext(true);
         // Unlike GetUser, this includes deleted users, throws when the id is missing and also
         // loads tokens.
         var dbItem = await db.User.Include(x => x.Role).Include(x => x.Tokens).Where(x => x.UserId == userId).SingleAsync();

         return Transform.FullUser(dbItem);
      }

      public async Task<SaveData> SaveRole(Role value)
      {
         using var db = GetDbContext();

         Data.Role dbItem;

         if (value.RoleId != 0)
         {
            // SingleAsync throws for an unknown id.
            dbItem = await db.Role.Where(x => x.RoleId == value.RoleId).SingleAsync();
            dbItem.LastModified = DateTimeOffset.UtcNow;

            await InternalAddAudit(db, AuditTypes.UpdateRole, new DataEntity { Id = dbItem.RoleId, Name = dbItem.Name });
         }
         else
         {
            dbItem = new Data.Role
            {
               Created = DateTimeOffset.UtcNow,
               CreatedUserId = AuditUserId
            };
            db.Role.Add(dbItem);
         }

         Transform.RoleToDb(value, dbItem);
         await db.SaveChangesAsync();

         if (value.RoleId != dbItem.RoleId)
         {
            value.RoleId = dbItem.RoleId;
            // A newly created role is audited as UpdateRole once its id exists.
            await InternalAddAudit(db, AuditTypes.UpdateRole, new DataEntity { Id = dbItem.RoleId, Name = dbItem.Name });
            await db.SaveChangesAsync();
         }

         return new SaveData(dbItem.RoleId, dbItem.Created, dbItem.LastModified);
      }

      public async Task DeleteRole(int roleId)
      {
         using var db = GetDbContext();

         // Get any associated users and remove the role
         var users = await db.User.Where(x => x.RoleId == roleId).ToListAsync();
         foreach (var user in users)
         {
            if (!user.Deleted.HasValue)
            {
               // Any non-deleted user blocks the delete. Because nothing has been saved yet, role
               // ids cleared earlier in the loop are not stored.
               throw new InvalidOperationException("Cannot delete role while users are assigned to it");
            }

            // Deleted users lose the role link so that no user row refers to the deleted role.
            user.RoleId = null;
         }

         // SingleAsync throws for an unknown id, after the user checks have run.
         var item = await db.Role.Where(x => x.RoleId == roleId).SingleAsync();

         if (!item.Deleted.HasValue)
         {
            item.Deleted = (DateTimeOffset)DateTime.UtcNow;
         }

         await InternalAddAudit(db, AuditTypes.DeleteRole, new DataEntity { Id = roleId, Name = item.Name });
         await db.SaveChangesAsync();
      }

      #endregion

   }
}

/// manage user data
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.AuditModels;
using DataEntity = JalneTec.RalriTia.BusinessObject.AuditModels.DataEntity;
using JalneTec.RalriTia.DataModel;
using User = JalneTec.RalriTia.BusinessObject.User;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
namespace JalneTec.RalriTia.DataAccess
{
    public partial class DataManager
    {
        public async Task SetNewPin(int userId, string newPin)
        {
            using var db = GetDbContext(false);
            var dbItem = await db.User.Where(x => x.UserId == userId).SingleAsync();
            // The pin is stored exactly as passed; any hashing is the caller's job.
            // CredentialsChanged is stamped with it.
            dbItem.Pin = newPin;
            dbItem.CredentialsChanged = DateTimeOffset.UtcNow;
            // The audit is handed the same context before SaveChangesAsync, so the credential
            // change and the audit go through one save.
            await InternalAddAudit(db, AuditTypes.UserPinSet, new DataEntity()
            {
                Id = userId,
                Name = dbItem.Name
            });
            await db.SaveChangesAsync();
        }
        public async Task SetNewPassword(int userId, string newPasswordHash)
        {
            using var db = GetDbContext(false);
            var dbItem = await db.User.Where(x => x.UserId == userId).SingleAsync();
            // Stores the value as given; the parameter name says the caller passes an
            // already-hashed password.
            dbItem.PasswordHash = newPasswordHash;
            dbItem.CredentialsChanged = DateTimeOffset.UtcNow;
            await InternalAddAudit(db, AuditTypes.UserPasswordSet, new DataEntity()
            {
                Id = userId,
                Name = dbItem.Name
            });
            await db.SaveChangesAsync();
        }
        public async Task<bool> ResetAdminLogin(string newPin, AuditSources auditSource)
        {
            using var db = GetDbContext(false);
            // Candidates are enabled, non-deleted users whose role is an admin role; the earliest
            // created one is reset. With no such user, nothing changes and false is returned.
            var adminUsers = await db.User.Include(x => x.Role).Where(x => !x.Deleted.HasValue && x.Enabled && x.Role != null && x.Role.IsAdmin).ToListAsync();
            var existingAdmin = adminUsers.OrderBy(x => x.Created).FirstOrDefault();
            if (existingAdmin is null) return false;
            existingAdmin.Pin = newPin;
            // Clearing the password hash and setting the web method to NONE leaves the new pin as
            // the only credential.
            existingAdmin.WebAuthMethod = WebAuthMethods.None.ToString().ToUpper();
            existingAdmin.PasswordHash = null;
            existingAdmin.CredentialsChanged = DateTimeOffset.UtcNow;
            existingAdmin.LastModified = DateTimeOffset.UtcNow;
            // Unlike SetNewPin, the audit gets the user as a JSON payload serialized with
            // jsonSettings, along with the audit source.
            var paylod = JsonConvert.SerializeObject(new DataEntity()
            {
                Id = existingAdmin.UserId,
                Name = existingAdmin.Name
            }, jsonSettings);
            await InternalAddAudit(db, AuditTypes.AdminLoginReset, auditSource, null, null, paylod);
            await db.SaveChangesAsync();

            return true;
        }

        private async Task SystemSetNewPin(int userId, string newPin, AuditSources auditSource)
        {
            using var db = GetDbContext(false);
            var dbItem = await db.User.Where(x => x.UserId == userId).SingleAsync();
            dbItem.Pin = newPin;
            dbItem.CredentialsChanged = DateTimeOffset.UtcNow;
            // Records the audit source but no user payload.
            await InternalAddAudit(db, AuditTypes.UserPinSet, auditSource, null, null);
            await db.SaveChangesAsync();
        }

        public async Task<User?> AuthenticatePin(string pin)
        {
            if (string.IsNullOrEmpty(pin)) throw new ArgumentException(nameof(pin));
            using var db = GetDbContext();
            // Role is loaded for Transform.User. Only enabled, non-deleted users match.
            // SingleOrDefaultAsync throws if two such users share the pin, and returns null if
            // none does.
            var dbItem = await db.User.Include(x => x.Role).Where(x => x.Pin == pin && !x.Deleted.HasValue && x.Enabled).SingleOrDefaultAsync();
            if (dbItem is null) return null;
            return Transform.User(dbItem);
        }
    }
}

/*
 * Reads and writes audit rows for the shared DataManager. Reads open a context with
 * GetDbContext(true) and return the newest rows first, ascending pages after a given id, the
 * highest id or a count. Writes pass through the InternalAddAudit overloads. The short overloads
 * take source, user and client IP from currentAuditInfo.Value, or from localAuditInfo when that is
 * null. The full overload builds the row, looks up the user name, stages the row and logs it. Only
 * the public AddAudit methods call SaveChangesAsync, and they read AuditId only after that save.
 */
using Newtonsoft.Json;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using JalneTec.RalriTia.BusinessObject.AuditModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.DataAccess;

public partial class DataManager
{
    public async Task<IList<BusinessObject.Audit>> ListAudits(int take)
    {
        using MainDbContext db = GetDbContext(true);
        List<DataModel.Audit> list = await db.Audit
            .OrderByDescending(x => x.AuditId)
            .Take(take)
            .ToListAsync();
        return list.Select(x => Transform.Audit(x)!).ToList();
    }

    /// <summary>
    /// Rows come back in ascending id order and strictly after afterAuditId, so the last id of one
    /// page starts the next; afterAuditId 100 with take 50 yields ids from 101 onward, at most 50
    /// rows.
    /// </summary>
    public async Task<IList<DataModel.Audit>> ListAuditsAfter(int afterAuditId, int take)
    {
        using MainDbContext db = GetDbContext(true);
        return await db.Audit
            .Where(x => x.AuditId > afterAuditId)
            .OrderBy(x => x.AuditId)
            .Take(take)
            .ToListAsync();
    }

    public async Task<int> GetMaxAuditId()
    {
        using MainDbContext db = GetDbContext(true);
        // The cast to int? makes MaxAsync yield null on an empty table instead of throwing, and
        // the ?? turns that into 0.
        return await db.Audit.MaxAsync(x => (int?)x.AuditId) ?? 0;
    }

    public async Task<int> GetAuditCount()
    {
        using MainDbContext db = GetDbContext(true);
        return await db.Audit.CountAsync();
    }

    private async Task<DataModel.Audit> InternalAddAudit(MainDbContext db, AuditTypes type, string? details = null)
    {
        // The ambient info wins when set; localAuditInfo is the fallback.
        AuditInfo ai = currentAuditInfo.Value ?? localAuditInfo;
        return await InternalAddAudit(db, type, ai.Source, ai.UserId, ai.ClientIP, details);
    }

    private Task InternalAddAudit(MainDbContext db, AuditTypes type, IAuditModel? auditModel)
    {
        AuditInfo ai = currentAuditInfo.Value ?? localAuditInfo;

        string? details = null;

        // A null model leaves Details null rather than serialising "null".
        if (auditModel != null)
            details = JsonConvert.SerializeObject(auditModel, jsonSettings);

        return InternalAddAudit(db, type, ai.Source, ai.UserId, ai.ClientIP, details);
    }

    private async Task<DataModel.Audit> InternalAddAudit(MainDbContext db, AuditTypes type, AuditSources auditSource, int? userId, string? clientIP, string? details = null)
    {
        // Type and Source are stored as upper-cased enum names, which readers elsewhere must
        // match.
        DataModel.Audit newItem = new DataModel.Audit
        {
            Created = DateTimeOffset.UtcNow,
            Type = type.ToString().ToUpper(),
            Source = auditSource.ToString().ToUpper(),
            UserId = userId,
            Details = details,
            ClientIP = clientIP
        };

        // SingleAsync throws when no user has this id, so an unknown userId fails the call before
        // the row is staged.
        if (userId.HasValue)
            newItem.UserName = await db.User
                .Where(x => x.UserId == userId.Value)
                .Select(x => x.Name)
                .SingleAsync();

        // The row is only staged here; nothing reaches the database until the caller saves this
        // same context.
        db.Audit.Add(newItem);

        log.LogInformation("Audit: {Type}/{Source}   User: {UserId}   Client: {Client}   Details: {Details}", type, auditSource, userId, clientIP, details);
        return newItem;
    }

    public async Task<int> AddAudit(AuditTypes type, AuditSources auditSource, int? userId, string? clientIP, string? details)
    {
        using MainDbContext db = GetDbContext();
        DataModel.Audit newAudit = await InternalAddAudit(db, type, auditSource, userId, clientIP, details);
        await db.SaveChangesAsync();
        // AuditId is read after the save, once the stored row's key is known.
        return newAudit.AuditId;
    }

    public async Task<int?> AddAudit(AuditTypes type, string? details)
    {
        using MainDbContext db = GetDbContext();
        DataModel.Audit newAudit = await InternalAddAudit(db, type, details);
        await db.SaveChangesAsync();
        return newAudit?.AuditId;
    }

    public Task<int?> AddAudit(AuditTypes type, IAuditModel auditModel)
    {
        // Details are serialised with jsonSettings, so this overload matches the model-based
        // InternalAddAudit output and uses the ambient audit info.
        string? details = JsonConvert.SerializeObject(auditModel, jsonSettings);
        return AddAudit(type, details);
    }
}

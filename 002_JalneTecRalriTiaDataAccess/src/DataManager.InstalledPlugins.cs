/*
 * Manages installed-plugin rows keyed by Code. Registration inserts a new enabled row or updates
 * an existing one, keeping stored package data unless new values are supplied. The settings,
 * state, available-version, auto-update and enabled setters each load the row by code, change it
 * and save. Getters and most setters use SingleAsync and throw for an unknown code. The
 * available-version setter and the delete return quietly when the code is absent.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using Microsoft.EntityFrameworkCore;

namespace JalneTec.RalriTia.DataAccess;

public partial class DataManager
{
    /// <summary>
    /// New rows start enabled with a Created time. An existing row keeps its Enabled flag and gets
    /// only a new LastModified.
    /// </summary>
    public async Task<BusinessObject.InstalledPlugin> RegisterInstalledPlugin(BusinessObject.InstalledPlugin value)
    {
        using MainDbContext db = GetDbContext();

        DataModel.InstalledPlugin? existing = await db.InstalledPlugin
            .Where(x => x.Code == value.Code)
            .SingleOrDefaultAsync();

        if (existing is null)
        {
            existing = new DataModel.InstalledPlugin
            {
                Code = value.Code,
                Name = value.Name,
                Version = value.Version,
                Enabled = true,
                PackageHash = value.PackageHash,
                PackageId = value.PackageId,
                Source = value.Source,
                Created = DateTimeOffset.UtcNow
            };
            db.InstalledPlugin.Add(existing);
        }
        else
        {
            // Name and Version are always overwritten, even with nulls from the caller.
            existing.Name = value.Name;
            existing.Version = value.Version;
            // Only update source info if provided (not null = preserve existing)
            if (value.PackageHash != null)
                existing.PackageHash = value.PackageHash;
            if (value.PackageId != null)
                existing.PackageId = value.PackageId;
            // Only a REGISTRY source replaces the stored one, so any other source value leaves the
            // existing row's Source as it was.
            if (value.Source == "REGISTRY")
                existing.Source = value.Source;
            existing.LastModified = DateTimeOffset.UtcNow;
        }

        // Saving before the transform means a newly inserted row has its database-generated values
        // when it is returned.
        await db.SaveChangesAsync();

        return Transform.InstalledPlugin(existing)!;
    }

    public async Task<IList<BusinessObject.InstalledPlugin>> ListInstalledPlugins()
    {
        using MainDbContext db = GetDbContext(true);
        List<DataModel.InstalledPlugin> items = await db.InstalledPlugin
            .OrderBy(x => x.Name)
            .ToListAsync();
        return items.Select(x => Transform.InstalledPlugin(x)!).ToList();
    }

    public async Task<string> GetInstalledPluginSettingsJson(string code)
    {
        using MainDbContext db = GetDbContext(true);
        // SingleAsync throws when no plugin has this code, instead of returning null.
        return await db.InstalledPlugin
            .Where(x => x.Code == code)
            .Select(x => x.SettingsJson)
            .SingleAsync();
    }

    public async Task SaveInstalledPluginSettingsJson(string code, string json)
    {
        using MainDbContext db = GetDbContext();
        DataModel.InstalledPlugin p = await db.InstalledPlugin
            .Where(x => x.Code == code)
            .SingleAsync();
        p.SettingsJson = json;
        p.LastModified = DateTimeOffset.UtcNow;
        await db.SaveChangesAsync();
    }

    public async Task<string> GetInstalledPluginStateJson(string code)
    {
        using MainDbContext db = GetDbContext(true);
        return await db.InstalledPlugin
            .Where(x => x.Code == code)
            .Select(x => x.StateJson)
            .SingleAsync();
    }

    /// <summary>
    /// Unlike saving settings, saving state leaves LastModified unchanged.
    /// </summary>
    public async Task SaveInstalledPluginStateJson(string code, string json)
    {
        using MainDbContext db = GetDbContext();
        DataModel.InstalledPlugin p = await db.InstalledPlugin
            .Where(x => x.Code == code)
            .SingleAsync();
        p.StateJson = json;
        await db.SaveChangesAsync();
    }

    public async Task SetInstalledPluginAvailableVersion(string code, string availableVersion)
    {
        using MainDbContext db = GetDbContext();
        DataModel.InstalledPlugin? p = await db.InstalledPlugin
            .Where(x => x.Code == code)
            .SingleOrDefaultAsync();
        // An unknown code or an unchanged version returns without a save, so repeated checks with
        // the same version write nothing.
        if (p == null || p.AvailableVersion == availableVersion) return;
        p.AvailableVersion = availableVersion;
        await db.SaveChangesAsync();
    }

    public async Task SetInstalledPluginAutoUpdate(string code, bool? autoUpdate)
    {
        using MainDbContext db = GetDbContext();
        DataModel.InstalledPlugin p = await db.InstalledPlugin
            .Where(x => x.Code == code)
            .SingleAsync();
        // A null autoUpdate is stored as given, leaving the row with no explicit choice.
        p.AutoUpdate = autoUpdate;
        p.LastModified = DateTimeOffset.UtcNow;
        await db.SaveChangesAsync();
    }

    public async Task SetInstalledPluginEnabled(string code, bool enabled)
    {
        using MainDbContext db = GetDbContext();
        DataModel.InstalledPlugin p = await db.InstalledPlugin
            .Where(x => x.Code == code)
            .SingleAsync();
        p.Enabled = enabled;
        p.LastModified = DateTimeOffset.UtcNow;
        await db.SaveChangesAsync();
    }

    public async Task DeleteInstalledPlugin(string code)
    {
        using MainDbContext db = GetDbContext();
        DataModel.InstalledPlugin? p = await db.InstalledPlugin
            .Where(x => x.Code == code)
            .SingleOrDefaultAsync();
        // Deleting an unknown code does nothing.
        if (p is null) return;
        db.InstalledPlugin.Remove(p);
        await db.SaveChangesAsync();
    }
}

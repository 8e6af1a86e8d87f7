/*
 * Stores plugin settings as append-only history keyed by plugin name: each save inserts a new row,
 * and a read returns that name's row with the highest id. A read also backfills a missing content
 * hash on that row and saves it.
 */
using JalneTec.RalriTia.BusinessObject;

using Microsoft.EntityFrameworkCore;
using JalneTec.RalriTia.Common;

using System;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.DataAccess
{
    public partial class DataManager
    {
        public async Task<GenericValueSetting> GetPluginSetting(string pluginName)
        {
            using var db = GetDbContext();

            // The highest PluginSettingId counts as the newest value, and older rows are left in
            // place.
            var dbValue = await db.PluginSetting
                .Where(x => x.PluginName == pluginName)
                .OrderByDescending(x => x.PluginSettingId)
                .FirstOrDefaultAsync();

            if (dbValue == null)
                return null;

            var result = new GenericValueSetting(dbValue.PluginSettingId, dbValue.Value, dbValue.ContentHash);
            if (result.MissingContentHash)
            {
                // Hashes Value, or the empty string when Value is null, the same way
                // SavePluginSetting does, and stores the hash on both the result and the tracked
                // row.
                result.ContentHash = dbValue.ContentHash = FileUtility.CalculateSHA256FromString(dbValue.Value ?? "");
                await db.SaveChangesAsync();
            }
            return result;
        }

        public async Task<SaveData> SavePluginSetting(string pluginName, string value)
        {
            using var db = GetDbContext();

            var dbValue = new DataModel.PluginSetting
            {
                PluginName = pluginName,
                Value = value,
                Created = DateTimeOffset.UtcNow,
                ContentHash = FileUtility.CalculateSHA256FromString(value ?? "")
            };

            db.PluginSetting.Add(dbValue);

            await db.SaveChangesAsync();

            return new BusinessObject.SaveData(dbValue.PluginSettingId, dbValue.Created);
        }
    }
}

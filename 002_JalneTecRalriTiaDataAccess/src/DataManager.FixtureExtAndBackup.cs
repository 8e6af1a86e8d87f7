/*
 * Reads fixture instances and settings that are waiting for backup, and each method opens its own
 * database context and disposes it before returning. The fixture queries skip rows whose Deleted
 * is set, sort by Code, read the zone name in the same query, and then map each row through
 * Transform.FixtureInstance. The backup listing returns every setting whose ContentHash differs
 * from its LastBackupContentHash, labelled by its kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using FixtureInstance = JalneTec.RalriTia.BusinessObject.FixtureInstance;
using Microsoft.EntityFrameworkCore;

namespace JalneTec.RalriTia.DataAccess
{
    /// <summary>
    /// Конкретная реализация интерфейса IDataManager.
    /// </summary>
    public partial class DataManager : IDataManager
    {
        /// <summary>
        /// Получить список экземпляров светоприборов.
        /// </summary>
        /// <returns>Возвращает список светоприборов.</returns>
        public async System.Threading.Tasks.Task<IList<FixtureInstance>> GetFixtureInstanceExtAsync()
        {
            using (var db = GetDbContext())
            {
                // The anonymous projection loads the zone name in the same query, and Transform
                // then runs in memory on the rows that ToListAsync has already loaded.
                return (await db.FixtureInstance
                    .Where(x => x.Deleted == null)
                    .OrderBy(x => x.Code)
                    .Select(x => new { Model = x, ZoneName = x.Zone.Name })
                    .ToListAsync())
                    .Select(x => Transform.FixtureInstance(x.Model, x.ZoneName))
                    .ToList();
            }
        }

        /// <summary>
        /// Получить список экземпляров светоприборов.
        /// </summary>
        /// <returns>Возвращает список светоприборов.</returns>
        public async System.Threading.Tasks.Task<IList<FixtureInstance>> GetFixtureInstanceByZoneExtAsync(int? zoneId)
        {
            using (var db = GetDbContext())
            {
                // Under EF Core's default null semantics, a null zoneId matches fixtures that have
                // no zone, and their ZoneName is then null.
                return (await db.FixtureInstance
                    .Where(x => x.Deleted == null)
                    .Where(x => x.ZoneId == zoneId)
                    .OrderBy(x => x.Code)
                    .Select(x => new { Model = x, ZoneName = x.Zone.Name })
                    .ToListAsync())
                    .Select(x => Transform.FixtureInstance(x.Model, x.ZoneName))
                    .ToList();
            }
        }

        /// <summary>
        /// Получить список экземпляров темизированных настроек, которые недавно были изменены и ждут резервного копирования.
        /// </summary>
        /// <returns>Возвращает список темизированных настроек.</returns>
        public async System.Threading.Tasks.Task<IList<(string TypeLabel, GenericValueSetting Setting)>> ListPendingBackupSettings()
        {
            using (var db = GetDbContext(false))
            {
                var result = new List<(string TypeLabel, GenericValueSetting Setting)>();

                // Every custom menu setting is loaded and ordered by id, so the result order stays
                // stable from one call to the next.
                foreach (var cms in await db.CustomMenuSetting.OrderBy(x => x.CustomMenuSettingId).ToListAsync())
                {
                    // This comparison runs in memory, so a setting with a hash but a null
                    // LastBackupContentHash counts as pending.
                    if (cms.ContentHash != cms.LastBackupContentHash)
                        result.Add(("CustomMenuSetting", new GenericValueSetting(cms.CustomMenuSettingId, cms.Value, cms.ContentHash)));
                }

                // The correlated subquery keeps only the highest PluginSettingId for each
                // PluginName. For example, if plugin A has rows 3 and 7, only row 7 is checked.
                var query = db.PluginSetting
                    .Where(ps => ps.PluginSettingId == db.PluginSetting.Where(ps2 => ps2.PluginName == ps.PluginName).Max(ps2 => ps2.PluginSettingId))
                    .Select(ps => new
                    {
                        ps.PluginName,
                        ps.PluginSettingId,
                        ps.LastBackupContentHash,
                        ps.Value,
                        ps.ContentHash
                    });

                foreach (var ps in await query.ToListAsync())
                {
                    if (ps.ContentHash != ps.LastBackupContentHash)
                        result.Add(($"PluginSetting_{ps.PluginName}", new GenericValueSetting(ps.PluginSettingId, ps.Value, ps.ContentHash)));
                }

                // The list is empty when nothing is pending.
                return result;
            }
        }
    }
}

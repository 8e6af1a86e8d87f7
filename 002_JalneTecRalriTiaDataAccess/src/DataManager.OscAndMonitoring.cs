/*
 * Stores OSC clients, monitored devices and monitored attributes through contexts from
 * GetDbContext, and moves satellite button settings out of a JSON blob into relational rows.
 * Transform converts between business objects and data-model rows. Each write method opens a
 * context with GetDbContext(false), loads or creates a row, copies values onto it, calls
 * SaveChangesAsync and disposes the context in finally. Reads use GetDbContext(true) with using.
 * The delete methods only stamp Deleted, and the list queries skip stamped rows. Saves write the
 * generated key back onto the passed object and also return it in SaveData.
 */
using BO = JalneTec.RalriTia.BusinessObject;
using DM = JalneTec.RalriTia.DataModel;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.DataAccess
{
    public partial class DataManager : IDataManager
    {
        #region OSC Clients

        /// <summary>
        /// Checks the source rules first, then takes one of three paths. With a non-zero id it
        /// updates that row. With no id and a soft-deleted row on the same source IP, it revives
        /// that row. Otherwise it inserts a new row.
        /// </summary>
        public async Task<SaveData> SaveOscClient(BO.OscClient value)
        {
            var db = GetDbContext(false);

            try
            {
                // Enforce the "at most one any-source client" rule, and the existing
                // one-client-per-source-IP rule among live rows.
                if (value.AnySource)
                {
                    // Any-source clients store an empty SourceIp, so the IP check below compares
                    // them only with other rows that also have an empty SourceIp.
                    value.SourceIp = string.Empty;

                    var existingAnySource = await db.OscClient
                        .Where(x => x.AnySource && !x.Deleted.HasValue && x.OscClientId != value.OscClientId)
                        .FirstOrDefaultAsync();

                    if (existingAnySource != null)
                        throw new ArgumentException($"Only one any-source OSC client is allowed; '{existingAnySource.Name}' already accepts any source IP.");
                }
                else if (string.IsNullOrWhiteSpace(value.SourceIp))
                {
                    // A client that does not accept any source must name its IP; null, empty and
                    // whitespace-only values are all rejected here.
                    throw new ArgumentException("Source IP is required unless the client is set to accept any source IP.");
                }

                // This query does not filter on Deleted, so existing may be a soft-deleted row;
                // only a live match is rejected below, and a deleted match is either removed or
                // reused.
                var existing = await db.OscClient
                    .Where(x => x.SourceIp == value.SourceIp && x.OscClientId != value.OscClientId)
                    .FirstOrDefaultAsync();

                if (existing != null && !existing.Deleted.HasValue)
                    throw new ArgumentException($"An OSC client with source IP {value.SourceIp} already exists: {existing.Name}");

                DM.OscClient dbItem;

                // Update path: a soft-deleted row holding the same IP is removed, so after the
                // save this row is the only one with that IP.
                if (value.OscClientId != 0)
                {
                    // Update mode - remove existing soft-deleted record from this table if it exists
                    if (existing != null)
                        db.OscClient.Remove(existing);

                    // SingleAsync throws if no row has this id, so an unknown non-zero id fails
                    // instead of inserting.
                    dbItem = await db.OscClient.Where(x => x.OscClientId == value.OscClientId).SingleAsync();
                    dbItem.LastModified = DateTimeOffset.UtcNow;
                }
                else if (existing != null)
                {
                    // if an existing and currently deleted record uses this source IP, reuse it
                    dbItem = existing;
                    // Reviving keeps the old OscClientId, so the returned Id is the deleted row's
                    // key. Created, CreatedUserId and LastModified are reset as if the row were
                    // new.
                    dbItem.Deleted = null;
                    dbItem.Created = DateTimeOffset.UtcNow;
                    dbItem.CreatedUserId = AuditUserId;
                    dbItem.LastModified = null;
                }
                else
                {
                    // New row: its key is generated during SaveChangesAsync.
                    dbItem = new DM.OscClient { Created = DateTimeOffset.UtcNow, CreatedUserId = AuditUserId };
                    db.OscClient.Add(dbItem);
                }

                // Copies the business values after the audit fields have been set, onto whichever
                // row the branch above chose.
                Transform.OscClientToDb(value, dbItem);

                await db.SaveChangesAsync();

                // Writes the key back so the caller's object matches the stored row, including a
                // revived row's old key.
                value.OscClientId = dbItem.OscClientId;

                return new SaveData
                {
                    Id = dbItem.OscClientId,
                    Created = dbItem.Created,
                    LastModified = dbItem.LastModified
                };
            }
            finally
            {
                // Runs even when a validation ArgumentException is thrown, so the context is
                // disposed on every path.
                db?.Dispose();
            }
        }

        /// <summary>
        /// Soft delete: the row stays and keeps its source IP, which SaveOscClient can later reuse
        /// or remove. An unknown id throws from SingleAsync.
        /// </summary>
        public async Task DeleteOscClient(int oscClientId)
        {
            var db = GetDbContext(false);

            try
            {
                var data = await db.OscClient.Where(x => x.OscClientId == oscClientId).SingleAsync();

                // Deleting twice keeps the first timestamp.
                if (data.Deleted == null)
                    data.Deleted = DateTimeOffset.UtcNow;

                await db.SaveChangesAsync();
            }
            finally
            {
                db?.Dispose();
            }
        }
        #endregion

        #region Satellite Button Migration

        /// <summary>
        /// Converts the JSON button settings of live satellites into TriggerAction,
        /// ButtonAppearance and SatelliteButton rows. It handles only the KeyDigital8 and
        /// StreamDeckMK2 types; other types are parsed and left unchanged.
        /// </summary>
        public async Task MigrateSatelliteButtonsFromJson()
        {
            var db = GetDbContext(false);

            try
            {
                // Buttons must be included so the Count check below sees rows that are already
                // stored.
                var satellites = await db.Satellite
                    .Include(s => s.Buttons)
                    .Where(s => !s.Deleted.HasValue && s.SettingsValue != null && s.SettingsValue != "")
                    .ToListAsync();

                foreach (var sat in satellites)
                {
                    // Satellites that already have button rows are skipped, so running the
                    // migration again adds no duplicates.
                    if (sat.Buttons.Count > 0)
                        continue; // already migrated

                    // A failure for one satellite, such as unparsable JSON, is logged, and the
                    // loop goes on with the next satellite.
                    try
                    {
                        var json = JObject.Parse(sat.SettingsValue!);
                        bool changed = false;

                        // The type match ignores case, so "keydigital8" is handled too.
                        if (string.Equals(sat.Type, "KeyDigital8", StringComparison.OrdinalIgnoreCase))
                            changed = MigrateKeyDigital8Buttons(db, sat, json);
                        else if (string.Equals(sat.Type, "StreamDeckMK2", StringComparison.OrdinalIgnoreCase))
                            changed = MigrateStreamDeckButtons(db, sat, json);

                        // The count includes the buttons just added, because the helpers also
                        // append them to sat.Buttons.
                        if (changed)
                            log.LogInformation("Migrated {Count} buttons for satellite {SatelliteId} ({Type})", sat.Buttons.Count, sat.SatelliteId, sat.Type);
                    }
                    catch (Exception ex)
                    {
                        log.LogError(ex, "Failed to migrate buttons for satellite {SatelliteId}: {Message}", sat.SatelliteId, ex.Message);
                    }
                }

                // One save at the end commits the changes of every satellite together.
                await db.SaveChangesAsync();
            }
            finally
            {
                db?.Dispose();
            }
        }

        /// <summary>
        /// Creates one button for each id in KeyDigital8ButtonIds, even when the JSON has no entry
        /// for it. The entry key is "Button" plus the id, so id 3 reads json["Button3"].
        /// </summary>
        private bool MigrateKeyDigital8Buttons(MainDbContext db, DM.Satellite sat, JObject json)
        {
            foreach (var stableId in KeyDigital8ButtonIds)
            {
                var key = $"Button{stableId}";
                var action = json[key] as JObject;
                // When the entry is missing or not an object, action is null and the button gets
                // the defaults: type NONE, no play code, NORMAL mode and LED Off.
                var actionType = ((string?)action?["ActionType"] ?? "NONE").ToUpperInvariant();
                var playCode = (string?)action?["PlayCode"] ?? string.Empty;
                var isToggle = (bool?)action?["IsToggle"] ?? false;
                var ledState = (string?)action?["LedState"] ?? "Off";

                // The old action name STOPOUTPUT is stored as STOPPLAYBACK.
                if (actionType == "STOPOUTPUT")
                    actionType = "STOPPLAYBACK";

                var trigger = new DM.TriggerAction
                {
                    Type = actionType,
                    PlayCode = string.IsNullOrEmpty(playCode) ? null : playCode,
                    Mode = isToggle ? "TOGGLE" : "NORMAL"
                };
                db.TriggerAction.Add(trigger);

                // Accepts names or numeric codes in any case: "blue" or "1" gives Blue, "2" gives
                // Red, and anything else, such as "green" or "0", gives Off.
                var indicatorOn = ledState.ToUpperInvariant() switch
                {
                    "BLUE" or "1" => "Blue",
                    "RED" or "2" => "Red",
                    _ => "Off"
                };

                // KeyDigital8 buttons get a fixed look; only the indicator colour comes from the
                // old LED state.
                var appearance = new DM.ButtonAppearance
                {
                    Icon = string.Empty,
                    FontSize = 12,
                    BackgroundColorOn = "Blue",
                    BackgroundColorOff = "Black",
                    IndicatorColorOn = indicatorOn,
                    IndicatorColorOff = string.Empty
                };
                db.ButtonAppearance.Add(appearance);

                var button = new DM.SatelliteButton
                {
                    SatelliteId = sat.SatelliteId,
                    ButtonIndex = stableId,
                    TriggerAction = trigger,
                    ButtonAppearance = appearance
                };
                db.SatelliteButton.Add(button);
                // Adding the button to sat.Buttons as well keeps the collection in step with the
                // tracked rows.
                sat.Buttons.Add(button);
            }

            // clear the JSON button data from settings (other settings will be empty after this)
            sat.SettingsValue = null;
            // Always reports a change; the caller logs it only then.
            return true;
        }

        /// <summary>
        /// Grid buttons are keyed by row and column taken from the decimal digits of each id in
        /// StreamDeckButtonIds. For example, id 23 gives row 2 and column 3, so it reads
        /// json["Button2x3"].
        /// </summary>
        private bool MigrateStreamDeckButtons(MainDbContext db, DM.Satellite sat, JObject json)
        {
            foreach (var stableId in StreamDeckButtonIds)
            {
                var row = stableId / 10;
                var col = stableId % 10;
                var key = $"Button{row}x{col}";
                var action = json[key] as JObject;
                var actionType = ((string?)action?["ActionType"] ?? "NONE").ToUpperInvariant();
                var playCode = (string?)action?["PlayCode"] ?? string.Empty;
                var isToggle = (bool?)action?["IsToggle"] ?? false;
                var label = (string?)action?["Label"] ?? string.Empty;
                var colorOn = (string?)action?["BackColorOn"] ?? "Blue";
                var colorOff = (string?)action?["BackColorOff"] ?? "Black";
                // Font size is read as a number; 12 is used when it is absent.
                var fontSize = (double?)action?["FontSize"] ?? 12;

                if (actionType == "STOPOUTPUT")
                    actionType = "STOPPLAYBACK";

                var trigger = new DM.TriggerAction
                {
                    Type = actionType,
                    PlayCode = string.IsNullOrEmpty(playCode) ? null : playCode,
                    Mode = isToggle ? "TOGGLE" : "NORMAL"
                };
                db.TriggerAction.Add(trigger);

                // old label was either text or "@"+iconName; icon names are now stored literally
                var icon = label;
                var labelText = string.Empty;
                // A label such as "@Play" with FontSize 0 ends with an empty Icon and FontSize 12.
                // Any other label, such as "Go" at size 14, is kept as the Icon with its font
                // size.
                if (icon.StartsWith('@') && fontSize == 0)
                {
                    labelText = icon[1..];
                    icon = string.Empty;
                    fontSize = 12;
                }

                // Background colours and font size come from the old entry; the indicator colour
                // is always Blue.
                var appearance = new DM.ButtonAppearance
                {
                    Icon = icon,
                    FontSize = fontSize,
                    BackgroundColorOn = colorOn,
                    BackgroundColorOff = colorOff,
                    IndicatorColorOn = "Blue",
                    IndicatorColorOff = string.Empty
                };
                db.ButtonAppearance.Add(appearance);

                var button = new DM.SatelliteButton
                {
                    SatelliteId = sat.SatelliteId,
                    ButtonIndex = stableId,
                    TriggerAction = trigger,
                    ButtonAppearance = appearance
                };
                db.SatelliteButton.Add(button);
                sat.Buttons.Add(button);
            }

            // Replaces the whole settings blob with only brightness and sleep timeout, defaulting
            // to 30 and 60. Old JSON with neither key becomes
            // {"Brightness":30,"SleepTimeoutS":60}, and all button keys are dropped.
            var brightness = (byte?)json["Brightness"] ?? 30;
            var timeout = (int?)json["SleepTimeoutS"] ?? 60;
            sat.SettingsValue = $"{{\"Brightness\":{brightness},\"SleepTimeoutS\":{timeout}}}";
            return true;
        }
        #endregion

        #region MonitoredDevice + MonitoredAttribute

        public async Task<IList<BO.MonitoredDeviceInfo>> ListMonitoredDevices()
        {
            using var db = GetDbContext(true);

            var rows = await db.MonitoredDevice
                .Where(x => !x.Deleted.HasValue)
                .ToListAsync();

            // The null-forgiving operator assumes Transform returns a value for every loaded row.
            return rows.Select(x => Transform.MonitoredDevice(x)!).ToList()!;
        }

        /// <summary>
        /// Returns the row even when it is soft-deleted; an unknown id throws from SingleAsync
        /// instead of returning null.
        /// </summary>
        public async Task<BO.MonitoredDeviceInfo?> GetMonitoredDevice(int monitoredDeviceId)
        {
            using var db = GetDbContext(true);

            var row = await db.MonitoredDevice
                .Where(x => x.MonitoredDeviceId == monitoredDeviceId)
                .SingleAsync();

            return Transform.MonitoredDevice(row);
        }

        /// <summary>
        /// Updates the tracked row in place when an id is given, or builds a new row from the
        /// value. Only Created is stamped here, and only on insert.
        /// </summary>
        public async Task<SaveData> SaveMonitoredDevice(BO.MonitoredDeviceInfo value)
        {
            var db = GetDbContext(false);

            try
            {
                DM.MonitoredDevice dbItem;

                if (value.MonitoredDeviceId != 0)
                {
                    dbItem = await db.MonitoredDevice
                        .Where(x => x.MonitoredDeviceId == value.MonitoredDeviceId)
                        .SingleAsync();
                    Transform.MonitoredDeviceToDb(value, dbItem);
                }
                else
                {
                    // The new row's key is generated by SaveChangesAsync and then copied back
                    // below.
                    dbItem = Transform.MonitoredDeviceToDb(value)!;
                    dbItem.Created = DateTimeOffset.UtcNow;
                    db.MonitoredDevice.Add(dbItem);
                }

                await db.SaveChangesAsync();

                value.MonitoredDeviceId = dbItem.MonitoredDeviceId;

                return new SaveData { Id = dbItem.MonitoredDeviceId };
            }
            finally
            {
                db?.Dispose();
            }
        }

        /// <summary>
        /// Soft-deletes the device and every live attribute that has the same DeviceKey, in a
        /// single save, so the device and its attributes are committed together.
        /// </summary>
        public async Task DeleteMonitoredDevice(int monitoredDeviceId)
        {
            var db = GetDbContext(false);

            try
            {
                var data = await db.MonitoredDevice
                    .Where(x => x.MonitoredDeviceId == monitoredDeviceId)
                    .SingleAsync();

                if (data.Deleted == null)
                    data.Deleted = DateTimeOffset.UtcNow;

                //cascade-delete the attrs to conceal them from the app. They are orphened.
                var now = DateTime.UtcNow;
                // The match is by DeviceKey, not by foreign key, so it includes attributes saved
                // under that key.
                var attrs = await db.MonitoredAttribute
                    .Where(a => a.DeviceKey == data.DeviceKey && !a.Deleted.HasValue)
                    .ToListAsync();
                foreach (var a in attrs)
                    a.Deleted = now;

                await db.SaveChangesAsync();
            }
            finally
            {
                db?.Dispose();
            }
        }

        /// <summary>
        /// Lists live attributes of all devices, including those of devices whose rows no longer
        /// exist.
        /// </summary>
        public async Task<IList<BO.MonitoredAttributeInfo>> ListMonitoredAttributes()
        {
            using var db = GetDbContext(true);

            var rows = await db.MonitoredAttribute
                .Where(x => !x.Deleted.HasValue)
                .ToListAsync();

            return rows.Select(x => Transform.MonitoredAttribute(x)!).ToList()!;
        }

        /// <summary>
        /// Like the full list, but only attributes whose DeviceKey equals the given key exactly.
        /// </summary>
        public async Task<IList<BO.MonitoredAttributeInfo>> ListMonitoredAttributesForDevice(string deviceKey)
        {
            using var db = GetDbContext(true);

            var rows = await db.MonitoredAttribute
                .Where(x => !x.Deleted.HasValue && x.DeviceKey == deviceKey)
                .ToListAsync();

            return rows.Select(x => Transform.MonitoredAttribute(x)!).ToList()!;
        }

        /// <summary>
        /// Like GetMonitoredDevice, this does not filter on Deleted and throws if the id is
        /// unknown.
        /// </summary>
        public async Task<BO.MonitoredAttributeInfo?> GetMonitoredAttribute(int monitoredAttributeId)
        {
            using var db = GetDbContext(true);

            var row = await db.MonitoredAttribute
                .Where(x => x.MonitoredAttributeId == monitoredAttributeId)
                .SingleAsync();

            return Transform.MonitoredAttribute(row);
        }

        /// <summary>
        /// Same update-or-insert flow as SaveMonitoredDevice: Created is set only on insert, and
        /// the key is written back to the value.
        /// </summary>
        public async Task<SaveData> SaveMonitoredAttribute(BO.MonitoredAttributeInfo value)
        {
            var db = GetDbContext(false);

            try
            {
                DM.MonitoredAttribute dbItem;

                if (value.MonitoredAttributeId != 0)
                {
                    dbItem = await db.MonitoredAttribute
                        .Where(x => x.MonitoredAttributeId == value.MonitoredAttributeId)
                        .SingleAsync();
                    Transform.MonitoredAttributeToDb(value, dbItem);
                }
                else
                {
                    dbItem = Transform.MonitoredAttributeToDb(value)!;
                    dbItem.Created = DateTimeOffset.UtcNow;
                    db.MonitoredAttribute.Add(dbItem);
                }

                await db.SaveChangesAsync();

                value.MonitoredAttributeId = dbItem.MonitoredAttributeId;

                return new SaveData { Id = dbItem.MonitoredAttributeId };
            }
            finally
            {
                db?.Dispose();
            }
        }

        /// <summary>
        /// Soft delete that keeps the first timestamp when the attribute is deleted again.
        /// </summary>
        public async Task DeleteMonitoredAttribute(int monitoredAttributeId)
        {
            var db = GetDbContext(false);

            try
            {
                var data = await db.MonitoredAttribute
                    .Where(x => x.MonitoredAttributeId == monitoredAttributeId)
                    .SingleAsync();

                if (data.Deleted == null)
                    data.Deleted = DateTimeOffset.UtcNow;

                await db.SaveChangesAsync();
            }
            finally
            {
                db?.Dispose();
            }
        }
        #endregion

        #region FixtureInstance / InputMapping load helpers

        public async Task<IList<BO.FixtureInstance>> ListFixtureInstances()
        {
            using var db = GetDbContext(true);

            // Zone is included so its name can be passed to Transform; an instance with no zone
            // gets a null zone name.
            var rows = await db.FixtureInstance.Where(x => x.Deleted == null).Include(x => x.Zone).ToListAsync();

            return rows.Select(x => Transform.FixtureInstance(x, x.Zone?.Name)!).ToList()!;
        }

        public async Task<bool> AnyFixtureInstances()
        {
            using var db = GetDbContext(true);
            // Counts only live instances, unlike AnyInputMappings below.
            return await db.FixtureInstance.AnyAsync(x => x.Deleted == null);
        }

        public async Task<bool> AnyInputMappings()
        {
            using var db = GetDbContext(true);
            // Does not check a Deleted flag, so any stored mapping counts.
            return await db.InputMapping.AnyAsync();
        }

        /// <summary>
        /// With EF Core's default null handling, a null zoneId selects the live instances that have
        /// no zone.
        /// </summary>
        public async Task<IList<BO.FixtureInstance>> ListFixtureInstancesInZone(int? zoneId)
        {
            using var db = GetDbContext(true);

            var rows = await db.FixtureInstance
                .Where(x => x.Deleted == null && x.ZoneId == zoneId)
                .Include(x => x.Zone)
                .ToListAsync();

            return rows.Select(x => Transform.FixtureInstance(x, x.Zone?.Name)!).ToList()!;
        }

        #endregion
    }
}

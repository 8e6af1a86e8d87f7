using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace JalneTec.RalriTia.DataAccess;

public partial class DataManager : IDataManager
{
    private readonly ILogger log;
    private readonly ILoggerFactory loggerFactory;
    private readonly string databaseFolder;

    /// <summary>
    /// The server-settings-database DataUpgradeLevel from which legacy-library code GUIDs are
    /// backfilled (observational codes remain optional; this pass populates only IdentificationCode /
    /// LightAddressing). A library whose upgrade level is already at or above this value was backfilled
    /// at conversion time, when the GUIDs were created, so it never needs this pass.
    /// </summary>
    private const int CodeBackfillDataUpgradeLevel = 1;

    private readonly JsonSerializerSettings jsonSettings;

    /// <summary>
    /// API keys whose last-used time has changed but not been flushed to the owning library's
    /// database yet. The value is (currentLastUsedAt, persistedLastUsedAt): informational only,
    /// since the flush just writes the current values.
    /// </summary>
    private readonly ConcurrentDictionary<int, (DateTimeOffset CurrentLastUsedAt, DateTimeOffset PersistedLastUsedAt)> pendingApiKeyUses = new();

    #region Color Palettes & Groups
    // Fetching data from the database
    public async Task<IList<ColorPalette>> ListColorPalettes()
    {
        using var db = GetDbContext(true);

        // Rows are filtered in the query, then sorted in memory by culture-aware, case-insensitive
        // name after transforming, so the order can differ between machines with different
        // cultures.
        return (await db.ColorPalette
            .Where(x => !x.Deleted.HasValue)
            .ToListAsync())
            .Select(x => Transform.ColorPalette(x))
            .OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
    }

    public async Task<ColorPalette> GetColorPalette(int colorPaletteId)
    {
        using var db = GetDbContext(true);

        // SingleAsync throws if no row has this id. Soft-deleted palettes are still returned here,
        // unlike the list and by-code lookups.
        return Transform.ColorPalette(await db.ColorPalette.Where(x => x.ColorPaletteId == colorPaletteId).SingleAsync());
    }

    public async Task<ColorPalette?> GetColorPaletteByCode(string code)
    {
        using var db = GetDbContext(true);

        // SingleOrDefaultAsync throws if two undeleted palettes share this code. The duplicate
        // check in SaveColorPalette is what keeps that from happening.
        var c = await db.ColorPalette.Where(x => x.Code == code && !x.Deleted.HasValue).SingleOrDefaultAsync();
        return c == null ? null : Transform.ColorPalette(c);
    }

    public async Task<SaveData> SaveColorPalette(ColorPalette value)
    {
        // The code is auto-assigned for new palettes and otherwise immutable.
        if (string.IsNullOrWhiteSpace(value.Code)) value.Code = await GetNextColorPaletteCode();

        if (string.IsNullOrWhiteSpace(value.Name)) throw new UserFacingException("A palette needs a name.");
        // The stop count is checked before normalizing, so every stop counts whatever its channel
        // values.
        if (value.Stops.Count < 2) throw new UserFacingException($"A palette needs at least {2} colors.");

        foreach (var stop in value.Stops) NormalizeStop(stop);

        using var db = GetDbContext(false);

        DataModel.ColorPalette dbItem;
        if (value.ColorPaletteId != 0)
        {
            dbItem = await db.ColorPalette.Where(x => x.ColorPaletteId == value.ColorPaletteId).SingleAsync();
            dbItem.LastModified = DateTimeOffset.UtcNow;
        }
        else
        {
            dbItem = new DataModel.ColorPalette { Created = DateTimeOffset.UtcNow, CreatedUserId = AuditUserId };
            db.ColorPalette.Add(dbItem);
        }

        var code = value.Code.Trim();
        // The code is compared trimmed, and only against undeleted rows, so a soft-deleted
        // palette's code can be reused. For a new palette the id is 0, which excludes nothing. The
        // check runs after Add but before SaveChanges, so the unsaved row does not match itself.
        if (await db.ColorPalette.AnyAsync(x => !x.Deleted.HasValue && x.ColorPaletteId != value.ColorPaletteId && x.Code == code))
            throw new DuplicateException("Duplicate code", null);

        Transform.ColorPaletteToDb(value, dbItem);
        await db.SaveChangesAsync();

        // The id is written back so the caller's object now refers to the stored row. Saving it
        // again updates rather than inserts.
        value.ColorPaletteId = dbItem.ColorPaletteId;

        return new SaveData(dbItem.ColorPaletteId, dbItem.Code, dbItem.Created, dbItem.LastModified);
    }

    public async Task DeleteColorPalette(int colorPaletteId)
    {
        using var db = GetDbContext(false);

        var dbItem = await db.ColorPalette.Where(x => x.ColorPaletteId == colorPaletteId).SingleAsync();

        // A second delete keeps the first deletion time. SingleAsync throws for an unknown id.
        if (!dbItem.Deleted.HasValue) dbItem.Deleted = DateTime.UtcNow;
        await db.SaveChangesAsync();
    }

    // The next unused auto-generated palette code ("PAL1", "PAL2", ...)
    public async Task<string> GetNextColorPaletteCode()
    {
        using var db = GetDbContext(true);
        var codes = await db.ColorPalette.Where(x => !x.Deleted.HasValue).Select(x => x.Code).ToListAsync();
        // Only undeleted codes count, so a deleted palette with the highest number can have its
        // code issued again.
        return NextNumberedCode(codes, "PAL");
    }

    // The code to give a copy of an existing palette; see DeriveCopyCode
    public async Task<string> GetCopyColorPaletteCode(string sourceCode)
    {
        using var db = GetDbContext(true);
        return await DeriveCopyCode(db.ColorPalette.Where(x => !x.Deleted.HasValue).Select(x => x.Code), sourceCode);
    }

    public async Task<IList<ColorPaletteGroup>> ListColorPaletteGroups()
    {
        using var db = GetDbContext(true);

        return (await db.ColorPaletteGroup
            .Where(x => !x.Deleted.HasValue)
            .ToListAsync())
            .Select(x => Transform.ColorPaletteGroup(x))
            .OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
    }

    public async Task<ColorPaletteGroup> GetColorPaletteGroup(int colorPaletteGroupId)
    {
        using var db = GetDbContext(true);

        return Transform.ColorPaletteGroup(await db.ColorPaletteGroup.Where(x => x.ColorPaletteGroupId == colorPaletteGroupId).SingleAsync());
    }

    public async Task<ColorPaletteGroup?> GetColorPaletteGroupByCode(string code)
    {
        using var db = GetDbContext(true);

        var g = await db.ColorPaletteGroup.Where(x => x.Code == code && !x.Deleted.HasValue).SingleOrDefaultAsync();
        return g == null ? null : Transform.ColorPaletteGroup(g);
    }

    public async Task<SaveData> SaveColorPaletteGroup(ColorPaletteGroup value)
    {
        // The code is auto-assigned for new groups and otherwise immutable.
        if (string.IsNullOrWhiteSpace(value.Code)) value.Code = await GetNextColorPaletteGroupCode();

        if (string.IsNullOrWhiteSpace(value.Name)) throw new UserFacingException("A palette group needs a name.");

        // Blank entries are dropped and the rest trimmed, so stored groups never reference an
        // empty code.
        value.PaletteCodes = value.PaletteCodes.Where(c => !string.IsNullOrWhiteSpace(c)).Select(c => c.Trim()).ToList();

        using var db = GetDbContext(false);

        DataModel.ColorPaletteGroup dbItem;
        if (value.ColorPaletteGroupId != 0)
        {
            dbItem = await db.ColorPaletteGroup.Where(x => x.ColorPaletteGroupId == value.ColorPaletteGroupId).SingleAsync();
            dbItem.LastModified = DateTimeOffset.UtcNow;
        }
        else
        {
            dbItem = new DataModel.ColorPaletteGroup { Created = DateTimeOffset.UtcNow, CreatedUserId = AuditUserId };
            db.ColorPaletteGroup.Add(dbItem);
        }

        var code = value.Code.Trim();
        // This follows the same rule as palettes. Codes are trimmed and compared only against
        // undeleted groups.
        if (await db.ColorPaletteGroup.AnyAsync(x => !x.Deleted.HasValue && x.ColorPaletteGroupId != value.ColorPaletteGroupId && x.Code == code))
            throw new DuplicateException("Duplicate code", null);

        Transform.ColorPaletteGroupToDb(value, dbItem);
        await db.SaveChangesAsync();

        value.ColorPaletteGroupId = dbItem.ColorPaletteGroupId;

        return new SaveData(dbItem.ColorPaletteGroupId, dbItem.Code, dbItem.Created, dbItem.LastModified);
    }

    public async Task DeleteColorPaletteGroup(int colorPaletteGroupId)
    {
        using var db = GetDbContext(false);

        var dbItem = await db.ColorPaletteGroup.Where(x => x.ColorPaletteGroupId == colorPaletteGroupId).SingleAsync();

        if (!dbItem.Deleted.HasValue) dbItem.Deleted = DateTime.UtcNow;
        await db.SaveChangesAsync();
    }

    // The next unused auto-generated palette group code ("PALGRP1", "PALGRP2", ...)
    public async Task<string> GetNextColorPaletteGroupCode()
    {
        using var db = GetDbContext(true);
        var codes = await db.ColorPaletteGroup.Where(x => !x.Deleted.HasValue).Select(x => x.Code).ToListAsync();
        return NextNumberedCode(codes, "PALGRP");
    }

    // The code to give a copy of an existing group; see DeriveCopyCode
    public async Task<string> GetCopyColorPaletteGroupCode(string sourceCode)
    {
        using var db = GetDbContext(true);
        return await DeriveCopyCode(db.ColorPaletteGroup.Where(x => !x.Deleted.HasValue).Select(x => x.Code), sourceCode);
    }


    // Imports palettes and palette groups from another library, skipping those whose name already exists here and
    // giving a new code to those whose code is already taken. Returns the codes that were added.
    public async Task<IList<string>> ImportColorPalettes(IList<ColorPalette> palettes, IList<ColorPaletteGroup> groups)
    {
        var added = new List<string>();

        // original code → code it now has in this library (the same-name palette's code, or a newly assigned one), so that the
        // groups importing alongside these palettes can be saved referencing the right codes
        var codeMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        var existingPalettes = await ListColorPalettes();
        foreach (var palette in palettes)
        {
            // Names are matched case-insensitively, so "Warm" and "warm" count as the same palette
            // and the import is skipped.
            var original = existingPalettes.FirstOrDefault(x => string.Equals(x.Name, palette.Name, StringComparison.OrdinalIgnoreCase));

            if (original != null)
            {
                // same-name palette already here: keep it and map to its code
                codeMap[palette.Code] = original.Code;
                continue;
            }

            var originalCode = palette.Code;
            // After this, SaveColorPalette auto-assigns the next PAL number. For example, an
            // imported PAL3 arriving where PAL3 and PAL5 exist becomes PAL6.
            if (existingPalettes.Any(x => string.Equals(x.Code, palette.Code, StringComparison.OrdinalIgnoreCase))) palette.Code = string.Empty;    // a new code will be assigned

            // Ids from the other library mean nothing here, so each palette is forced to insert.
            palette.ColorPaletteId = 0;
            await SaveColorPalette(palette);
            // This is keyed by the code the palette had before re-coding, because that is the code
            // the imported groups still use.
            codeMap[originalCode] = palette.Code;
            // Adding to the in-memory list makes later palettes in the same import see this name
            // and code, so duplicates within the batch are skipped or re-coded too.
            existingPalettes.Add(palette);
            added.Add(palette.Code);
        }

        var existingGroups = await ListColorPaletteGroups();
        foreach (var group in groups)
        {
            if (existingGroups.Any(x => string.Equals(x.Name, group.Name, StringComparison.OrdinalIgnoreCase))) continue;    // same-name group already here: leave it

            if (existingGroups.Any(x => string.Equals(x.Code, group.Code, StringComparison.OrdinalIgnoreCase))) group.Code = string.Empty; // new code assigned below

            group.ColorPaletteGroupId = 0;
            // Codes with no mapping are kept unchanged. They may name palettes that were not part
            // of this import.
            group.PaletteCodes = group.PaletteCodes.Select(c => codeMap.TryGetValue(c, out var mapped) ? mapped : c).ToList();

            var save = await SaveColorPaletteGroup(group);
            existingGroups.Add(group);
            // The code comes from the save result, which holds the code actually stored.
            added.Add(save.Code ?? group.Code);
        }

        if (added.Count > 0) log.LogInformation("Imported color palettes and groups: {Codes}", string.Join(", ", added));

        return added;
    }

    private static void NormalizeStop(ColorPaletteStop stop)
    {
        stop.Red = NormalizeUnit(stop.Red);
        stop.Green = NormalizeUnit(stop.Green);
        stop.Blue = NormalizeUnit(stop.Blue);
        // The optional channels stay null when absent, rather than being given a value.
        stop.White = stop.White.HasValue ? NormalizeUnit(stop.White.Value) : null;
        stop.Amber = stop.Amber.HasValue ? NormalizeUnit(stop.Amber.Value) : null;
        stop.UltraViolet = stop.UltraViolet.HasValue ? NormalizeUnit(stop.UltraViolet.Value) : null;
    }

    // The next unused numbered code with the given prefix ("PAL1", "PALGRP1", ...)
    private static string NextNumberedCode(IEnumerable<string> codes, string prefix)
    {
        // The result is one past the highest number, so gaps are never filled. For example, PAL1,
        // PAL7 and "Blue" give PAL8.
        var max = 0;
        foreach (var code in codes)
        {
            // Codes with another prefix, or with text after the prefix, fail the parse and are
            // ignored. With prefix "PAL", "PALGRP3" leaves "GRP3" and does not count.
            if (code.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) &&
                int.TryParse(code.Substring(prefix.Length), out var n) && n > max) max = n;
        }
        return $"{prefix}{max + 1}";
    }

    public DataManager(ILoggerFactory loggerFactory, IConfigManager configManager)
    {
        log = loggerFactory.CreateLogger<DataManager>();
        this.loggerFactory = loggerFactory;

        databaseFolder = configManager.CurrentHostConfig.DatabaseFolder;

        // Enums serialize as upper-case strings, and integer values are still accepted when
        // reading. Replace makes deserialized collections overwrite defaults instead of appending
        // to them.
        jsonSettings = new JsonSerializerSettings() { Converters = [new StringEnumConverter(new UpperCaseNamingStrategy(), true)], ObjectCreationHandling = ObjectCreationHandling.Replace };
    }
    #endregion
}

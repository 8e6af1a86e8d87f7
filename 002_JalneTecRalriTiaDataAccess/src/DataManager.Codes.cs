/*
 * Saves outputs and presets, generates the next sequential code for many entity kinds, suggests
 * free codes for copies, and lists schedules, each call using its own context from GetDbContext. A
 * save with a blank code first calls the matching GetNext method. It then loads or creates the
 * row, rejects a code already held by another live row, copies fields through Transform and hands
 * the stored id back to the caller. A next-code method scans live codes for a fixed prefix
 * followed by an integer and returns the prefix with the highest number plus one. Copy-code
 * methods pass the live codes to a shared helper.
 */
using Microsoft.EntityFrameworkCore;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using Output = JalneTec.RalriTia.BusinessObject.Output;
using Preset = JalneTec.RalriTia.BusinessObject.Preset;
using Schedule = JalneTec.RalriTia.BusinessObject.Schedule;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.DataAccess;

public partial class DataManager : IDataManager
{
    #region Save

    /// <summary>
    /// Updates when OutputId is non-zero and inserts otherwise. SingleAsync throws if no row, or
    /// more than one row, has that id.
    /// </summary>
    public async Task<SaveData> SaveOutput(Output value)
    {
        // The code is filled in before the duplicate check, so a generated code is checked the
        // same way as one the caller supplied.
        if (string.IsNullOrEmpty(value.Code))
            value.Code = await GetNextOutputCode();

        using var db = GetDbContext(false);

        DataModel.Output dbItem;

        if (value.OutputId != 0) // update
        {
            dbItem = await db.Output.Where(x => x.OutputId == value.OutputId).SingleAsync();
        }
        else // insert
        {
            // Created is stamped in UTC only on insert, so an update keeps the original creation
            // time.
            dbItem = new DataModel.Output
            {
                Created = DateTimeOffset.UtcNow,
            };

            db.Output.Add(dbItem);
        }

        // check for duplicate code
        if (await db.Output.AnyAsync(x => x.Deleted == null && x.OutputId != value.OutputId && x.Code == value.Code))
            throw new DuplicateException("Duplicate code");

        // The duplicate check above queries the database. For an insert (id 0) every live row
        // counts; for an update the row itself is excluded. Soft-deleted rows, those with Deleted
        // set, never block a code. The throw comes before SaveChangesAsync, so nothing is written.
        Transform.OutputToDb(value, dbItem);

        // After saving, dbItem holds the stored key. It is copied back to the caller's object so
        // the next save of that object takes the update path.
        await db.SaveChangesAsync();

        value.OutputId = dbItem.OutputId;

        // Outputs have no last-modified stamp here, so the last field is null.
        return new SaveData(dbItem.OutputId, dbItem.Code, dbItem.Created, null);
    }

    /// <summary>
    /// Same flow as SaveOutput. An update also stamps LastModified, and an insert records Created
    /// and AuditUserId. The returned LastModified is whatever the row holds, which an insert does
    /// not set here.
    /// </summary>
    public async Task<SaveData> SavePreset(Preset value)
    {
        if (string.IsNullOrEmpty(value.Code))
            value.Code = await GetNextPresetCode();

        using var db = GetDbContext(false);

        DataModel.Preset dbItem;

        if (value.PresetId != 0) // update
        {
            dbItem = await db.Preset.Where(x => x.PresetId == value.PresetId).SingleAsync();
            dbItem.LastModified = DateTimeOffset.UtcNow;
        }
        else // insert
        {
            dbItem = new DataModel.Preset
            {
                Created = DateTimeOffset.UtcNow,
                CreatedUserId = AuditUserId,
            };

            db.Preset.Add(dbItem);
        }

        // check for duplicate code
        if (await db.Preset.AnyAsync(x => x.Deleted == null && x.PresetId != value.PresetId && x.Code == value.Code))
            throw new DuplicateException("Duplicate code");

        Transform.PresetToDb(value, dbItem);

        await db.SaveChangesAsync();

        value.PresetId = dbItem.PresetId;

        return new SaveData(dbItem.PresetId, dbItem.Code, dbItem.Created, dbItem.LastModified);
    }

    #endregion

    #region Next Code

    /// <summary>
    /// Only live codes that start with PORT (case-sensitive) and end in an integer count. For
    /// example, PORT3, PORT10, PORTX and LIGHT2 give max 10 and the result PORT11. With no matching
    /// codes, max stays 0 and the result is PORT1.
    /// </summary>
    public async Task<string> GetNextOutputCode()
    {
        using var db = GetDbContext(true);

        var codes = await db.Output
            .Where(x => x.Deleted == null)
            .Select(x => x.Code)
            .ToListAsync();

        var max = 0;

        foreach (var code in codes)
        {
            // Substring(4) drops the four-letter prefix. Because int.TryParse allows a sign,
            // PORT-3 parses to -3 and never raises max.
            if (code.StartsWith("PORT") && int.TryParse(code.Substring(4), out int n))
            {
                if (n > max)
                    max = n;
            }
        }

        var newCode = $"PORT{max + 1}";

        return newCode;
    }

    /// <summary>
    /// Same scan as GetNextOutputCode with the TRIG prefix. For example, TRIG2 and TRIG5 give
    /// TRIG6.
    /// </summary>
    public async Task<string> GetNextInputTriggerCode()
    {
        using var db = GetDbContext(true);

        var codes = await db.InputTrigger
            .Where(x => x.Deleted == null)
            .Select(x => x.Code)
            .ToListAsync();

        var max = 0;

        foreach (var code in codes)
        {
            if (code.StartsWith("TRIG") && int.TryParse(code.Substring(4), out int n))
            {
                if (n > max)
                    max = n;
            }
        }

        var newCode = $"TRIG{max + 1}";

        return newCode;
    }

    /// <summary>
    /// Same scan with the OEVT prefix. For example, OEVT1 alone gives OEVT2.
    /// </summary>
    public async Task<string> GetNextOutputEventCode()
    {
        using var db = GetDbContext(true);

        var codes = await db.OutputEvent
            .Where(x => x.Deleted == null)
            .Select(x => x.Code)
            .ToListAsync();

        var max = 0;

        foreach (var code in codes)
        {
            if (code.StartsWith("OEVT") && int.TryParse(code.Substring(4), out int n))
            {
                if (n > max)
                    max = n;
            }
        }

        var newCode = $"OEVT{max + 1}";

        return newCode;
    }

    /// <summary>
    /// Same scan with the CVAL prefix. With no live values the result is CVAL1.
    /// </summary>
    public async Task<string> GetNextControlValueCode()
    {
        using var db = GetDbContext(true);

        var codes = await db.ControlValue
            .Where(x => x.Deleted == null)
            .Select(x => x.Code)
            .ToListAsync();

        var max = 0;

        foreach (var code in codes)
        {
            if (code.StartsWith("CVAL") && int.TryParse(code.Substring(4), out int n))
            {
                if (n > max)
                    max = n;
            }
        }

        var newCode = $"CVAL{max + 1}";

        return newCode;
    }

    /// <summary>
    /// Same scan with the SCHD prefix. For example, SCHD4 and SCHD9 give SCHD10.
    /// </summary>
    public async Task<string> GetNextScheduleCode()
    {
        using var db = GetDbContext(true);

        var codes = await db.Schedule
            .Where(x => x.Deleted == null)
            .Select(x => x.Code)
            .ToListAsync();

        var max = 0;

        foreach (var code in codes)
        {
            if (code.StartsWith("SCHD") && int.TryParse(code.Substring(4), out int n))
            {
                if (n > max)
                    max = n;
            }
        }

        var newCode = $"SCHD{max + 1}";

        return newCode;
    }

    /// <summary>
    /// The prefix is six letters, so Substring(6) skips it. For example, PRESET7 gives PRESET8.
    /// </summary>
    public async Task<string> GetNextPresetCode()
    {
        using var db = GetDbContext(true);

        var codes = await db.Preset
            .Where(x => x.Deleted == null)
            .Select(x => x.Code)
            .ToListAsync();

        var max = 0;

        foreach (var code in codes)
        {
            if (code.StartsWith("PRESET") && int.TryParse(code.Substring(6), out int n))
            {
                if (n > max)
                    max = n;
            }
        }

        var newCode = $"PRESET{max + 1}";

        return newCode;
    }

    /// <summary>
    /// Derives the first free copy name against a case-insensitive snapshot of
    /// the live codes. The basis for the <c>GetCopy*Code</c> copy suggestions.
    /// </summary>
    static async Task<string> DeriveCopyCode(IQueryable<string> liveCodes, string? sourceCode)
    {
        // The set ignores case, so a candidate that differs from a live code only in case counts
        // as taken. The query runs once here, and every later Contains check works on this
        // in-memory snapshot.
        var taken = new HashSet<string>(
            await liveCodes.ToListAsync(),
            StringComparer.OrdinalIgnoreCase);

        // The set's Contains method is passed as the test for whether a candidate name is already
        // used.
        return Common.CopyCodeHelper.Derive(sourceCode, taken.Contains);
    }

    /// <summary>
    /// Suggests a free code for a copy of a preset, checked against live presets only.
    /// </summary>
    public async Task<string> GetCopyPresetCode(string sourceCode)
    {
        using var db = GetDbContext(true);
        // Awaiting here keeps the context open until the query inside DeriveCopyCode has run.
        // Returning the task without awaiting would dispose db when the method exits.
        return await DeriveCopyCode(
            db.Preset.Where(x => x.Deleted == null).Select(x => x.Code),
            sourceCode);
    }

    /// <summary>
    /// Same as GetCopyPresetCode, against live cues.
    /// </summary>
    public async Task<string> GetCopyCueCode(string sourceCode)
    {
        using var db = GetDbContext(true);
        return await DeriveCopyCode(
            db.Cue.Where(x => x.Deleted == null).Select(x => x.Code),
            sourceCode);
    }

    /// <summary>
    /// Same as GetCopyPresetCode, against live sounds.
    /// </summary>
    public async Task<string> GetCopySoundCode(string sourceCode)
    {
        using var db = GetDbContext(true);
        return await DeriveCopyCode(
            db.Sound.Where(x => x.Deleted == null).Select(x => x.Code),
            sourceCode);
    }

    /// <summary>
    /// Same as GetCopyPresetCode, against live timelines.
    /// </summary>
    public async Task<string> GetCopyTimelineCode(string sourceCode)
    {
        using var db = GetDbContext(true);
        return await DeriveCopyCode(
            db.Timeline.Where(x => x.Deleted == null).Select(x => x.Code),
            sourceCode);
    }

    /// <summary>
    /// Same as GetCopyPresetCode, against live schedules.
    /// </summary>
    public async Task<string> GetCopyScheduleCode(string sourceCode)
    {
        using var db = GetDbContext(true);
        return await DeriveCopyCode(
            db.Schedule.Where(x => x.Deleted == null).Select(x => x.Code),
            sourceCode);
    }

    /// <summary>
    /// Same as GetCopyPresetCode, against live effects.
    /// </summary>
    public async Task<string> GetCopyEffectCode(string sourceCode)
    {
        using var db = GetDbContext(true);
        return await DeriveCopyCode(
            db.Effect.Where(x => x.Deleted == null).Select(x => x.Code),
            sourceCode);
    }

    /// <summary>
    /// Same as GetCopyPresetCode, against live fixture instances.
    /// </summary>
    public async Task<string> GetCopyFixtureInstanceCode(string sourceCode)
    {
        using var db = GetDbContext(true);
        return await DeriveCopyCode(
            db.FixtureInstance.Where(x => x.Deleted == null).Select(x => x.Code),
            sourceCode);
    }

    /// <summary>
    /// The prefix is three letters, so Substring(3) skips it. For example, CUE12 gives CUE13.
    /// </summary>
    public async Task<string> GetNextCueCode()
    {
        using var db = GetDbContext(true);

        var codes = await db.Cue
            .Where(x => x.Deleted == null)
            .Select(x => x.Code)
            .ToListAsync();

        var max = 0;

        foreach (var code in codes)
        {
            if (code.StartsWith("CUE") && int.TryParse(code.Substring(3), out int n))
            {
                if (n > max)
                    max = n;
            }
        }

        var newCode = $"CUE{max + 1}";

        return newCode;
    }

    /// <summary>
    /// Uses the five-letter SOUND prefix. For example, SOUND2 and SOUND20 give SOUND21.
    /// </summary>
    public async Task<string> GetNextSoundCode()
    {
        using var db = GetDbContext(true);

        var codes = await db.Sound
            .Where(x => x.Deleted == null)
            .Select(x => x.Code)
            .ToListAsync();

        var max = 0;

        foreach (var code in codes)
        {
            if (code.StartsWith("SOUND") && int.TryParse(code.Substring(5), out int n))
            {
                if (n > max)
                    max = n;
            }
        }

        var newCode = $"SOUND{max + 1}";

        return newCode;
    }

    /// <summary>
    /// The prefix is eight letters, so Substring(8) skips it. For example, TIMELINE1 gives
    /// TIMELINE2.
    /// </summary>
    public async Task<string> GetNextTimelineCode()
    {
        using var db = GetDbContext(true);

        var codes = await db.Timeline
            .Where(x => x.Deleted == null)
            .Select(x => x.Code)
            .ToListAsync();

        var max = 0;

        foreach (var code in codes)
        {
            if (code.StartsWith("TIMELINE") && int.TryParse(code.Substring(8), out int n))
            {
                if (n > max)
                    max = n;
            }
        }

        var newCode = $"TIMELINE{max + 1}";

        return newCode;
    }

    /// <summary>
    /// Same scan with the ZONE prefix. With no live zones the result is ZONE1.
    /// </summary>
    public async Task<string> GetNextZoneCode()
    {
        using var db = GetDbContext(true);

        var codes = await db.Zone
            .Where(x => x.Deleted == null)
            .Select(x => x.Code)
            .ToListAsync();

        var max = 0;

        foreach (var code in codes)
        {
            if (code.StartsWith("ZONE") && int.TryParse(code.Substring(4), out int n))
            {
                if (n > max)
                    max = n;
            }
        }

        var newCode = $"ZONE{max + 1}";

        return newCode;
    }

    /// <summary>
    /// Fixture instances use the LIGHT prefix. For example, LIGHT5 gives LIGHT6.
    /// </summary>
    public async Task<string> GetNextFixtureInstanceCode()
    {
        using var db = GetDbContext(true);

        var codes = await db.FixtureInstance
            .Where(x => x.Deleted == null)
            .Select(x => x.Code)
            .ToListAsync();

        var max = 0;

        foreach (var code in codes)
        {
            if (code.StartsWith("LIGHT") && int.TryParse(code.Substring(5), out int n))
            {
                if (n > max)
                    max = n;
            }
        }

        var newCode = $"LIGHT{max + 1}";

        return newCode;
    }

    #endregion

    /// <summary>
    /// Returns live schedules sorted by name, each loaded with its TriggerAction. Callers receive
    /// an empty list both when none exist and when loading fails.
    /// </summary>
    public async Task<IList<Schedule>> ListSchedules()
    {
        using var db = GetDbContext(true);

        try
        {
            var dbItems = await db.Schedule
                .Include(x => x.TriggerAction)
                .Where(x => x.Deleted == null)
                .OrderBy(x => x.Name)
                .ToListAsync();
            // The Transform mapping runs in memory on the loaded rows, after the query has
            // finished.
            return dbItems.Select(x => Transform.Schedule(x)).ToList();
        }
        catch (Exception ex)
        {
            // Logs the exception together with its message before the empty result is returned.
            log.LogError(ex, "Failed to load schedules: {Message}", ex.Message);
            return [];
        }
    }
}

/*
 * Reads and writes panels and looks up or soft-deletes show entities such as cues, sounds,
 * timelines, outputs and presets. Each public method opens its own context through GetDbContext,
 * read-only for queries and writable for changes, and disposes it when it returns. Panels are
 * matched by code regardless of case and are removed outright, while the other entities are only
 * stamped with a Deleted time. The by-code lookups for those entities skip stamped rows and turn
 * database rows into business objects through Transform.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using Panel = JalneTec.RalriTia.DataModel.Panel;
using JalneTec.RalriTia.Common;
using Microsoft.EntityFrameworkCore;

namespace JalneTec.RalriTia.DataAccess;

public partial class DataManager : IDataManager
{
    /// <inheritdoc />
    public async Task<IList<PanelData>> ListPanels()
    {
        // Ordering by PanelId keeps the list order stable between calls.
        using var db = GetDbContext(readOnly: true);
        var panelList = await db.Panel
            .OrderBy(x => x.PanelId)
            .ToListAsync();
        // The mapping runs in memory after the query, because ToPanelData is plain C# and is not
        // translated to SQL.
        return panelList.Select(ToPanelData).ToList();
    }

    /// <inheritdoc />
    public async Task<PanelData?> GetPanelByCode(string code)
    {
        using var db = GetDbContext(readOnly: true);
        // Both sides are upper-cased, so "abc" finds a panel stored as "ABC"; a null code throws
        // here before any query runs.
        var upper = code.ToUpperInvariant();
        var panel = await db.Panel.FirstOrDefaultAsync(x => x.Code.ToUpper() == upper);
        return panel is null ? null : ToPanelData(panel);
    }

    /// <inheritdoc />
    public async Task<SaveData> SavePanel(PanelData value)
    {
        // A null, empty or whitespace code is rejected before a context is opened.
        ArgumentException.ThrowIfNullOrWhiteSpace(value.Code);

        using var db = GetDbContext(readOnly: false);
        var upper = value.Code.ToUpperInvariant();
        // The panel's own id is excluded, so re-saving a panel, or changing only the case of its
        // code, is not a clash; a new panel (Id 0) clashes with any stored code that is equal once
        // upper-cased.
        var clash = await db.Panel.AnyAsync(x => x.PanelId != value.Id && x.Code.ToUpper() == upper);
        if (clash)
            throw new InvalidOperationException($"Another panel already uses the code '{value.Code}'.");

        var now = DateTimeOffset.UtcNow;
        // The satellite ids are put into their stored string form once and reused for both the
        // change check and the write.
        var satelliteUnitApiIds = PanelData.FormatSatelliteUnitApiIds(value.SatelliteUnitApiIds);
        // A null Value is hashed as an empty string, which matches the empty string stored for it
        // below.
        var hash = FileUtility.CalculateSHA256FromString(value.Value ?? string.Empty);

        Panel? row = null;
        // Id 0 means a new panel; a non-zero Id that matches no row also goes down the insert
        // branch below.
        if (value.Id != 0)
            row = await db.Panel.FirstOrDefaultAsync(x => x.PanelId == value.Id);

        if (row is null)
        {
            // Created and CreatedUserId are set only on insert, and LastModified stays unset for a
            // new row.
            row = new Panel { Created = now, CreatedUserId = value.CreatedUserId };
            db.Panel.Add(row);
        }
        else
        {
            // The stored satellite ids are parsed and formatted again before the comparison, so a
            // difference only in formatting does not count as a change; Code is compared here with
            // case, so a change of case alone is written.
            var unchanged = row.Value == value.Value
                            && row.Code == value.Code
                            && row.Name == value.Name
                            && row.Enabled == value.Enabled
                            && row.OnlyAdmin == value.OnlyAdmin
                            && row.AvailableToGuests == value.AvailableToGuests
                            && PanelData.FormatSatelliteUnitApiIds(PanelData.ParseSatelliteUnitApiIds(row.SatelliteUnitApiIds)) == satelliteUnitApiIds;
            // Nothing is saved for an unchanged panel, so LastModified and ContentHash keep their
            // earlier values.
            if (unchanged)
                return new SaveData { Id = row.PanelId, Code = row.Code, Created = row.Created, LastModified = row.LastModified };
            // LastModified moves only when an existing row really changes.
            row.LastModified = now;
        }

        row.Code = value.Code;
        row.Name = value.Name ?? string.Empty;
        row.Value = value.Value ?? string.Empty;
        row.Enabled = value.Enabled;
        row.OnlyAdmin = value.OnlyAdmin;
        row.AvailableToGuests = value.AvailableToGuests;
        row.SatelliteUnitApiIds = satelliteUnitApiIds;
        row.ContentHash = hash;

        // For an inserted row, EF Core fills in the generated PanelId during this save, so the
        // SaveData below carries the new key.
        await db.SaveChangesAsync();
        return new SaveData { Id = row.PanelId, Code = row.Code, Created = row.Created, LastModified = row.LastModified };
    }

    /// <inheritdoc />
    public async Task<bool> DeletePanel(int panelId)
    {
        using var db = GetDbContext(readOnly: false);
        // The delete is physical, and a missing id returns false instead of throwing.
        var existing = await db.Panel.FirstOrDefaultAsync(x => x.PanelId == panelId);
        if (existing is null)
            return false;
        db.Panel.Remove(existing);
        await db.SaveChangesAsync();
        return true;
    }

    /// <summary>
    /// Turns the stored satellite id string back into its parsed form for callers.
    /// </summary>
    private static PanelData ToPanelData(Panel row) => new()
    {
        Id = row.PanelId,
        Code = row.Code,
        Name = row.Name,
        Value = row.Value,
        Enabled = row.Enabled,
        OnlyAdmin = row.OnlyAdmin,
        AvailableToGuests = row.AvailableToGuests,
        SatelliteUnitApiIds = PanelData.ParseSatelliteUnitApiIds(row.SatelliteUnitApiIds),
        ContentHash = row.ContentHash,
        Created = row.Created,
        LastModified = row.LastModified,
        CreatedUserId = row.CreatedUserId
    };

    /// <summary>
    /// Overlays a pending key use held in memory onto the Api object: Item1 always replaces
    /// LastConnect, while Item2 fills FirstUsed only when it is empty, so an earlier first use is
    /// kept. The same instance is changed and returned.
    /// </summary>
    private JalneTec.RalriTia.BusinessObject.Api ApplyPendingUse(JalneTec.RalriTia.BusinessObject.Api api)
    {
        if (this.pendingApiKeyUses.TryGetValue(api.ApiId, out var pending))
        {
            api.LastConnect = pending.Item1;
            if (!api.FirstUsed.HasValue)
                api.FirstUsed = pending.Item2;
        }
        return api;
    }

    public async Task DeleteCue(int cueId)
    {
        using (var dbContext = GetDbContext(false))
        {
            // SingleAsync throws when no cue has this id, so deleting an unknown id fails instead
            // of doing nothing.
            var cue = await dbContext.Cue.Where(x => x.CueId == cueId).SingleAsync();
            // A second delete keeps the first deletion time.
            if (!cue.Deleted.HasValue)
                cue.Deleted = DateTime.UtcNow;

            await dbContext.SaveChangesAsync();
        }
    }

    public async Task DeleteSound(int soundId)
    {
        using (var dbContext = GetDbContext(false))
        {
            var sound = await dbContext.Sound.Where(x => x.SoundId == soundId).SingleAsync();
            if (!sound.Deleted.HasValue)
                sound.Deleted = DateTime.UtcNow;

            // Every cue that points at the sound is detached, soft-deleted cues included, so none
            // of them still refers to it.
            var cues = await dbContext.Cue.Where(x => x.SoundId == soundId).ToListAsync();
            foreach (var cue in cues)
            {
                cue.SoundId = null;
            }

            await dbContext.SaveChangesAsync();
        }
    }

    public async Task DeleteTimeline(int timelineId)
    {
        using (var dbContext = GetDbContext(false))
        {
            // Same soft delete as for cues: an unknown id throws and the first Deleted time is
            // kept.
            var timeline = await dbContext.Timeline.Where(x => x.TimelineId == timelineId).SingleAsync();
            if (!timeline.Deleted.HasValue)
                timeline.Deleted = DateTime.UtcNow;

            await dbContext.SaveChangesAsync();
        }
    }

    public async Task DeleteOutput(int outputId)
    {
        using (var dbContext = GetDbContext(false))
        {
            // Same soft delete pattern: an unknown id throws and the first Deleted time is kept.
            var output = await dbContext.Output.Where(x => x.OutputId == outputId).SingleAsync();
            if (!output.Deleted.HasValue)
                output.Deleted = DateTime.UtcNow;

            await dbContext.SaveChangesAsync();
        }
    }

    public async Task DeletePreset(int presetId)
    {
        using (var dbContext = GetDbContext(false))
        {
            // Same soft delete pattern: an unknown id throws and the first Deleted time is kept.
            var preset = await dbContext.Preset.Where(x => x.PresetId == presetId).SingleAsync();
            if (!preset.Deleted.HasValue)
                preset.Deleted = DateTime.UtcNow;

            await dbContext.SaveChangesAsync();
        }
    }

    public async Task<BusinessObject.Cue> GetCue(int cueId)
    {
        using (var dbContext = GetDbContext(true))
        {
            // The lookup by id does not filter on Deleted, so a soft-deleted cue is still
            // returned, and an unknown id throws.
            var dm = await dbContext.Cue.Where(x => x.CueId == cueId).SingleAsync();
            return Transform.Cue(dm);
        }
    }

    public async Task<BusinessObject.Output> GetOutput(int outputId)
    {
        using (var dbContext = GetDbContext(true))
        {
            var dm = await dbContext.Output.Where(x => x.OutputId == outputId).SingleAsync();
            return Transform.Output(dm);
        }
    }

    public async Task<BusinessObject.Output?> GetOutputByCode(string code)
    {
        using (var dbContext = GetDbContext(true))
        {
            // Soft-deleted rows are skipped, so a deleted output's code can appear again;
            // SingleOrDefaultAsync throws if two live outputs share the code.
            var dm = await dbContext.Output.Where(x => !x.Deleted.HasValue && x.Code == code).SingleOrDefaultAsync();
            if (dm == null)
                return null;

            return Transform.Output(dm);
        }
    }

    public async Task<BusinessObject.InputTrigger?> GetInputTriggerByCode(string code)
    {
        using (var dbContext = GetDbContext(true))
        {
            // TriggerAction is loaded eagerly because the context is disposed before the caller
            // could load it later.
            var dm = await dbContext.InputTrigger.Include(x => x.TriggerAction).Where(x => !x.Deleted.HasValue && x.Code == code).SingleOrDefaultAsync();
            if (dm == null)
                return null;

            return Transform.InputTrigger(dm);
        }
    }

    public async Task<BusinessObject.OutputEvent?> GetOutputEventByCode(string code)
    {
        using (var dbContext = GetDbContext(true))
        {
            var dm = await dbContext.OutputEvent.Where(x => !x.Deleted.HasValue && x.Code == code).SingleOrDefaultAsync();
            if (dm == null)
                return null;

            return Transform.OutputEvent(dm);
        }
    }

    public async Task<BusinessObject.ControlValue?> GetControlValueByCode(string code)
    {
        using (var dbContext = GetDbContext(true))
        {
            // Drives is included so that Transform receives the related rows along with the
            // control value.
            var dm = await dbContext.ControlValue.Include(x => x.Drives).Where(x => !x.Deleted.HasValue && x.Code == code).SingleOrDefaultAsync();
            if (dm == null)
                return null;

            return Transform.ControlValue(dm);
        }
    }

    public async Task<BusinessObject.Schedule?> GetScheduleByCode(string code)
    {
        using (var dbContext = GetDbContext(true))
        {
            var dm = await dbContext.Schedule.Include(x => x.TriggerAction).Where(x => !x.Deleted.HasValue && x.Code == code).SingleOrDefaultAsync();
            if (dm == null)
                return null;

            return Transform.Schedule(dm);
        }
    }

    public async Task<BusinessObject.Cue?> GetCueByCode(string code)
    {
        using (var dbContext = GetDbContext(true))
        {
            var dm = await dbContext.Cue.Where(x => !x.Deleted.HasValue && x.Code == code).SingleOrDefaultAsync();
            if (dm == null)
                return null;
            return Transform.Cue(dm);
        }
    }

    public async Task<BusinessObject.Timeline?> GetTimelineByCode(string code)
    {
        using (var dbContext = GetDbContext(true))
        {
            // Both Events and Tracks are loaded in the same query so the timeline can be built
            // whole.
            var dm = await dbContext.Timeline.Include(x => x.Events).Include(x => x.Tracks).Where(x => !x.Deleted.HasValue && x.Code == code).SingleOrDefaultAsync();
            if (dm == null)
                return null;
            return Transform.Timeline(dm);
        }
    }

    public async Task<BusinessObject.Preset?> GetPresetByCode(string code)
    {
        using (var dbContext = GetDbContext(true))
        {
            var dm = await dbContext.Preset.Where(x => !x.Deleted.HasValue && x.Code == code).SingleOrDefaultAsync();
            if (dm == null)
                return null;
            // Both lambdas capture dbContext and run one query for each id they resolve, returning
            // null for an unknown id, so they work only while this using block is still open.
            return Transform.Preset(
                dm,
                fixtureInstanceIdToCodeFunc: id => dbContext.FixtureInstance.FirstOrDefault(x => x.FixtureInstanceId == id)?.Code,
                zoneIdToCodeFunc: id => dbContext.Zone.FirstOrDefault(x => x.ZoneId == id)?.Code,
                includeContent: true);
        }
    }
}

/*
 * Reads and writes cues, timelines, outputs, presets and sounds through a context from
 * GetDbContext, which is read-only for queries and writable for saves. The list methods drop
 * soft-deleted rows (Deleted set), apply an optional name search and a caller predicate, and order
 * by Code where they sort at all. They then map each row to a business object through Transform.
 * The save methods share one sequence: fill an empty code, find the id from ExternalId where
 * supported, load or create the row with audit stamps, and reject a duplicate live code. After
 * that they copy the values in, save, and write the generated ids back into the object that was
 * passed.
 */
using System.Collections;
using System.Linq.Expressions;
using JalneTec.RalriTia.BusinessObject;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace JalneTec.RalriTia.DataAccess;

public partial class DataManager : IDataManager
{
    public async Task<Preset> GetPreset(int presetId)
    {
        using var db = GetDbContext(readOnly: true);

        var r = await db.Preset.Where(x => x.PresetId == presetId).SingleAsync();
        // The two lambdas turn fixture and zone ids into codes, and each call runs a query on db,
        // so Transform.Preset must finish before the using scope disposes the context.
        return Transform.Preset(r, id => db.FixtureInstance.FirstOrDefault(x => x.FixtureInstanceId == id)?.Code,
            id => db.Zone.FirstOrDefault(x => x.ZoneId == id)?.Code, null, true);
    }

    public async Task<IList<Cue>> ListCues(string? searchPattern, Expression<Func<DataModel.Cue, bool>>? predicate = null)
    {
        using var db = GetDbContext(readOnly: true);

        // Only live cues with Bytes above 100 are listed, so a cue of 100 bytes or fewer never
        // appears, whatever the search.
        var query = db.Cue.Where(x => x.Deleted == null && x.Bytes > 100);
        if (!string.IsNullOrEmpty(searchPattern))
        {
            // The search text is wrapped in % for a LIKE substring match, so % or _ typed by the
            // user keep their wildcard meaning.
            query = query.Where(x => EF.Functions.Like(x.Name, "%" + searchPattern + "%"));
        }

        if (predicate != null)
        {
            // The predicate is added to the IQueryable, so EF Core must be able to translate it to
            // SQL or the query fails when it runs.
            query = query.Where(predicate);
        }
        
        return (await query.OrderBy(x => x.Code).ToListAsync())
            .Select(x =>
            {
                // We don't want the content in the list
                return Transform.Cue(x, null);
            })
            .ToList();
    }

    public async Task<IList<Timeline>> ListTimelines(string? searchPattern,
        Expression<Func<DataModel.Timeline, bool>>? predicate = null)
    {
        using var db = GetDbContext(readOnly: true);

        // Events and Tracks are loaded with each timeline so that Transform.Timeline has them
        // after the query.
        var query = db.Timeline.Include(x => x.Events).Include(x => x.Tracks).Where(x => x.Deleted == null);
        if (!string.IsNullOrEmpty(searchPattern))
        {
            // Lowering both sides makes the substring match case-insensitive; cues use LIKE
            // instead.
            query = query.Where(x => x.Name.ToLower().Contains(searchPattern.ToLower()));
        }

        if (predicate != null)
        {
            query = query.Where(predicate);
        }

        return (await query.OrderBy(x => x.Code).ToListAsync())
            .Select(x => Transform.Timeline(x, null))
            .ToList();
    }

    public async Task<IList<Output>> ListOutputs()
    {
        using var db = GetDbContext(readOnly: true);

        // Outputs are not ordered, so they come back in whatever order the database returns.
        return (await db.Output.Where(x => x.Deleted == null).ToListAsync())
            .Select(x =>
            {
                return Transform.Output(x, null);
            })
            .ToList();
    }

    public async Task<bool> AnyOutputs()
    {
        using var db = GetDbContext(readOnly: true);

        // Soft-deleted outputs are counted here, so this can return true while ListOutputs returns
        // an empty list.
        return await db.Output.AnyAsync();
    }

    public async Task<IList<Preset>> ListPresets(string? searchPattern, bool includeContent = false)
    {
        using var db = GetDbContext(readOnly: true);

        var query = db.Preset.Where(x => x.Deleted == null);
        if (!string.IsNullOrEmpty(searchPattern))
        {
            query = query.Where(x => x.Name.ToLower().Contains(searchPattern.ToLower()));
        }

        var rows = await query.OrderBy(x => x.Code).ToListAsync();
        
        // These lookups capture db and run when the lazy Select below is enumerated. The ToList at
        // the end must therefore stay inside this method, before the context is disposed.
        var fixtureInstanceIdToCode =
            (int id) => db.FixtureInstance.FirstOrDefault(x => x.FixtureInstanceId == id)?.Code;
        var zoneIdToCode = (int id) => db.Zone.FirstOrDefault(x => x.ZoneId == id)?.Code;

        var presets = rows.Select(x => Transform.Preset(x, fixtureInstanceIdToCode, zoneIdToCode, null, includeContent));

        return presets.ToList();
    }

    public async Task UpdatePresetsWithFixtureCodes()
    {
        using var db = GetDbContext(readOnly: false);

        var presets = await db.Preset.Where(x => x.Deleted == null).ToListAsync();

        var fixtureInstanceIdToCode =
            (int id) => db.FixtureInstance.FirstOrDefault(x => x.FixtureInstanceId == id)?.Code;
        var zoneIdToCode = (int id) => db.Zone.FirstOrDefault(x => x.ZoneId == id)?.Code;

        // Every live preset is decoded, but only those with SerializationVersion 0 are encoded
        // back through PresetToDb. One SaveChangesAsync then writes all of them.
        foreach (var preset in presets)
        {
            bool changed = false;

            var obj = Transform.Preset(preset, fixtureInstanceIdToCode, zoneIdToCode, null, true);
            if (preset.SerializationVersion == 0)
            {
                changed = true;
            }

            if (changed)
                Transform.PresetToDb(obj, preset);
        }

        await db.SaveChangesAsync();
    }

    public async Task<SaveData> SaveCue(Cue value)
    {
        // A missing code is generated before the context opens, so the duplicate check below
        // always compares a real code.
        if (string.IsNullOrEmpty(value.Code))
            value.Code = await this.GetNextCueCode();

        using var db = GetDbContext(readOnly: false);

        // First, if there is no cue id but there is an external id, load the cue id.
        if (value.CueId == 0 && !string.IsNullOrEmpty(value.ExternalId))
        {
            // FirstOrDefaultAsync yields 0 when no live cue has this ExternalId, and the save then
            // falls through to creating a new cue.
            value.CueId = await db.Cue.Where(x => x.ExternalId == value.ExternalId && x.Deleted == null).Select(x => x.CueId)
                .FirstOrDefaultAsync();
        }

        DataModel.Cue dbItem;
        if (value.CueId != 0)
        {
            // Loading by id does not filter on Deleted, so a soft-deleted cue can be updated; an
            // unknown id makes SingleAsync throw.
            dbItem = await db.Cue.Where(x => x.CueId == value.CueId).SingleAsync();
            dbItem.LastModified = DateTimeOffset.UtcNow;
        }
        else
        {
            dbItem = new()
            {
                Created = DateTimeOffset.UtcNow,
                CreatedUserId = AuditUserId,
            };
            // The new row is only staged. If the duplicate check throws, the context is disposed
            // without saving and nothing is written.
            db.Cue.Add(dbItem);
        }

        // Check for duplicate codes, surface a friendly exception
        if (await db.Cue.AnyAsync(x => x.Deleted == null && x.CueId != value.CueId && x.Code == value.Code))
            throw new DuplicateException("Duplicate code");

        Transform.CueToDb(value, dbItem);

        await db.SaveChangesAsync();

        // Writing the id back makes a later save of the same object update this row instead of
        // inserting another.
        value.CueId = dbItem.CueId;

        return new SaveData(dbItem.CueId, dbItem.Code, dbItem.Created, dbItem.LastModified);
    }

    public async Task<SaveData> SaveSound(Sound value)
    {
        if (string.IsNullOrEmpty(value.Code))
            value.Code = await this.GetNextSoundCode();

        using var db = GetDbContext(readOnly: false);

        // Sounds follow the cue pattern but have no ExternalId lookup, so a zero SoundId always
        // inserts.
        DataModel.Sound dbItem;
        if (value.SoundId != 0)
        {
            dbItem = await db.Sound.Where(x => x.SoundId == value.SoundId).SingleAsync();
            dbItem.LastModified = DateTimeOffset.UtcNow;
        }
        else
        {
            dbItem = new DataModel.Sound
            {
                Created = DateTimeOffset.UtcNow,
                CreatedUserId = AuditUserId,
            };
            db.Sound.Add(dbItem);
        }

        // Check for duplicate codes, surface a friendly exception
        if (await db.Sound.AnyAsync(x => x.Deleted == null && x.SoundId != value.SoundId && x.Code == value.Code))
            throw new DuplicateException("Duplicate code");

        Transform.SoundToDb(value, dbItem);

        await db.SaveChangesAsync();

        value.SoundId = dbItem.SoundId;

        return new SaveData(dbItem.SoundId, dbItem.Code, dbItem.Created, dbItem.LastModified);
    }

    public async Task<SaveData> SaveTimeline(Timeline value)
    {
        if (string.IsNullOrEmpty(value.Code))
            value.Code = await this.GetNextTimelineCode();

        using var db = GetDbContext(readOnly: false);

        // If there is no timeline id but there is an external id, load the timeline id.
        if (value.TimelineId == 0 && !string.IsNullOrEmpty(value.ExternalId))
        {
            value.TimelineId = await db.Timeline.Where(x => x.ExternalId == value.ExternalId && x.Deleted == null)
                .Select(x => x.TimelineId).FirstOrDefaultAsync();
        }

        // Load or create the DB item
        DataModel.Timeline dbItem;
        if (value.TimelineId != 0)
        {
            // Existing events and tracks are loaded so that TimelineToDb can reconcile them
            // against the incoming ones.
            dbItem = await db.Timeline.Include(x => x.Events).Include(x => x.Tracks)
                .Where(x => x.TimelineId == value.TimelineId).SingleAsync();
            dbItem.LastModified = DateTimeOffset.UtcNow;
        }
        else
        {
            dbItem = new DataModel.Timeline
            {
                Created = DateTimeOffset.UtcNow,
                CreatedUserId = AuditUserId,
                Events = new List<DataModel.TimelineEvent>(),
                Tracks = new List<DataModel.TimelineTrack>()
            };
            db.Timeline.Add(dbItem);
        }

        // Check for duplicate codes, surface a friendly exception
        if (await db.Timeline.AnyAsync(x =>
                x.Deleted == null && x.TimelineId != value.TimelineId && x.Code == value.Code))
            throw new DuplicateException("Duplicate code");

        // Ensure all events have a track
        TimelineTracks.Ensure(value);

        // Apply the values
        var newTracks = new List<(BusinessObject.TimelineTrack inDomain, DataModel.TimelineTrack inDb)>();
        // TimelineToDb records each newly created track as a pair of domain and database track in
        // newTracks, because the database ids exist only after SaveChangesAsync.
        Transform.TimelineToDb(value, db, dbItem, newTracks);

        // Save
        await db.SaveChangesAsync();

        // If new IDs were created, update the domain events, keep the same ids
        value.TimelineId = dbItem.TimelineId;

        // Each new track and the events that referenced its temporary id are pointed at the stored
        // id. For example, a track saved with temporary id 7 that becomes 42 has itself and every
        // event with TimelineTrackId 7 set to 42.
        foreach (var (inDomain, inDb) in newTracks)
        {
            var tempId = inDomain.TimelineTrackId;
            inDomain.TimelineTrackId = inDb.TimelineTrackId;

            foreach (var e in value.Events.Where(x => x.TimelineTrackId == tempId))
            {
                e.TimelineTrackId = inDb.TimelineTrackId;
            }
        }

        // The timestamps come from the saved row, so LastModified stays null for a timeline
        // created in this call.
        return new SaveData(dbItem.TimelineId, dbItem.Code, dbItem.Created, dbItem.LastModified);
    }
}

/*
 * Saves a control value and lists sounds together with the cues that use them, both through a
 * database context from GetDbContext. Save fills in a missing code, loads or creates the database
 * row, rejects a code that another non-deleted row already uses, copies the fields across and then
 * hands the continuous-action child to UpsertChild before one SaveChangesAsync. ListSounds filters
 * the sounds, then runs a second query for the cues that reference them and attaches those cues as
 * links.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using JalneTec.WelvaLio.Contract;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.DataAccess;

public partial class DataManager:IDataManager
{
    public async Task<SaveData> Save(ControlValue value)
    {
        if (string.IsNullOrEmpty(value.Code))
        {
            value.Code = await GetNextControlValueCode();
        }
        using var dbContext = GetDbContext(false);
        DataModel.ControlValue? dbItem;

        if (value.ControlValueId != 0)
        {
            // Drives is included so that UpsertChild receives the stored child and can update or
            // remove it.
            dbItem =
                await dbContext.ControlValue
                    .Include (x=>x.Drives)
                    .SingleAsync(x => x.ControlValueId == value.ControlValueId);

            dbItem.LastModified = DateTimeOffset.UtcNow;
        }
        else
        {
            dbItem = new DataModel.ControlValue
            {
                Created = DateTimeOffset.UtcNow
                ,CreatedUserId = AuditUserId
            };
            dbContext.ControlValue.Add(dbItem);
        }

        // Runs before the new row is saved, so the check only sees stored rows. For a new value
        // the id is 0, which matches no stored row, so any live row with the same code counts as a
        // duplicate.
        if (await dbContext.ControlValue.AnyAsync(x =>
                !x.Deleted.HasValue && x.ControlValueId != value.ControlValueId &&
                x.Code== value.Code))
        {
            throw new DuplicateException("Duplicate code");
        }
        Transform.ControlValueToDb(value, dbItem);

        ContinuousAction? action;
        // When Drives is null, `null != None` is true, so action becomes null anyway. UpsertChild
        // then gets null, just as it does for other kinds.
        if (value.Kind == ControlValueKinds.ContinuousAction && value.Drives?.Target != ContinuousActionTarget.None)
        {
            action = value.Drives;
        }
        else
        {
            action = null;
        }
        // The callbacks let UpsertChild delete the stored action and clear the navigation when no
        // action is wanted.
        UpsertChild(dbContext,
            action
            , dbItem.Drives
            , Transform.ContinuousActionToDb
            ,i=>dbContext.ContinuousAction.Remove(i)
            ,()=>dbItem.Drives = null
        );
        await dbContext.SaveChangesAsync();
        // Writes the id back so the caller's object matches the saved row.
        value.ControlValueId = dbItem.ControlValueId;
        return new SaveData(dbItem.ControlValueId, dbItem.Code
            , dbItem.Created, dbItem.LastModified);
    }
    public async Task<IList<Sound>> ListSounds(string? searchPattern=null
        , System.Linq.Expressions.Expression<Func<DataModel.Sound, bool>>? predicate = null
    )
    {
        using var dbContext = GetDbContext(true);
        var query = dbContext.Sound.Where(
            x=>!x.Deleted.HasValue
               &&x.Bytes> 100
        );
        if (!string.IsNullOrEmpty(searchPattern))
        {
            // Both sides are lowercased, so "Bell" matches the pattern "bELL".
            var lowerPattern = searchPattern.ToLower();
            query=query.Where(x=>x.Name.ToLower().Contains(lowerPattern));
        }

        if (predicate != null)
        {
            query = query.Where(predicate);
        }

        var data = await query.OrderBy(x => x.Code).ToListAsync();
        var soundIds = new HashSet<int>(data.Select(x => x.SoundId));
            // One query for all listed sounds. Each sound id maps to the cues that reference it.
            var used = await dbContext.Cue.Where(
      x => x.SoundId.HasValue && soundIds.Contains(x.SoundId.Value))
      .Select(x => new
        {
            SoundId =x.SoundId.Value
           ,CueId =x.CueId
           ,Code =x.Code
           ,Name =x.Name
        })
      .GroupBy(x => x.SoundId)
      .ToDictionaryAsync(x => x.Key
                , x => x.Select(s => Transform.SoundLink(s.CueId,s.Code,s.Name)).ToList() );
      // Sounds that no cue uses get an empty list, never null.
      return data.Select(x => Transform.Sound(x,used.GetValueOrDefault(x.SoundId) ?? new List<SoundLink>())).ToList();
    }
}

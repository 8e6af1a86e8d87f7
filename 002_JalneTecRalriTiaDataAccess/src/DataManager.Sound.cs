/*
 * Reads sound clips without changing them: by number or by code, each returned with the cues that
 * point to it, plus a list of the cues using a clip. Each method opens its own context from
 * GetDbContext(true) and disposes it on return, so no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using Sound = JalneTec.RalriTia.BusinessObject.Sound;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.DataAccess;

public partial class DataManager
{
    #region Sound 

    /// <summary>
    /// Lookup by number: only clips whose Deleted is null count, so an unknown id or a deleted
    /// clip returns null.
    /// </summary>
    public async Task<Sound?> GetSound(int soundId)
    {
        using (var ctx = GetDbContext(true))
        {
            // SingleOrDefaultAsync throws, rather than picking one, if more than one row matches.
            var dbItem = await ctx.Sound
                .Where(x => x.Deleted == null && x.SoundId == soundId)
                .SingleOrDefaultAsync();
            if (dbItem is null)
            {
                return null;
            }

            // Runs only after the clip is found, and fetches just the cue's id, code and name.
            var withCues = await ctx.Cue.Where(x => x.SoundId == soundId)
                .Select(x => new { CueId = x.CueId, Code = x.Code, Name = x.Name })
                .ToListAsync();
            var item = Transform.Sound(dbItem,
                withCues.Select(x => Transform.SoundLink(x.CueId, x.Code, x.Name)))!;
            return item;
        }
    }

    /// <summary>
    /// Same as GetSound, keyed on code; two undeleted clips sharing a code make the lookup throw.
    /// </summary>
    public async Task<Sound?> GetSoundByCode(string code)
    {
        using (var ctx = GetDbContext(true))
        {
            var dbItem = await ctx.Sound
                .Where(x => x.Deleted == null && x.Code == code)
                .SingleOrDefaultAsync();
            if (dbItem is null)
            {
                return null;
            }

            // Uses the found row's SoundId, since only the code was given.
            var withCues = await ctx.Cue.Where(x => x.SoundId == dbItem.SoundId)
                .Select(x => new { CueId = x.CueId, Code = x.Code, Name = x.Name })
                .ToListAsync();
            var item = Transform.Sound(dbItem,
                withCues.Select(x => Transform.SoundLink(x.CueId, x.Code, x.Name)))!;
            return item;
        }
    }

    /// <summary>
    /// Does not check the clip itself, so a deleted or unknown id still returns its cues, or an
    /// empty list when none refer to it.
    /// </summary>
    public async Task<IList<SoundLink>> GetSoundUsage(int soundId)
    {
        using (var ctx = GetDbContext(true))
        {
            var result = await ctx.Cue.Where(x => x.SoundId == soundId)
                .Select(x => new {CueId = x.CueId, Name = x.Name, Code = x.Code})
                .ToListAsync();
            return result.Select(x => new SoundLink()
            {
                CueId = x.CueId,
                CueName = x.Name,
                CueCode = x.Code
            }).ToList();
        }
    }
    
    #endregion
}
